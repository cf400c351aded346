/*
 * Chooses a graphics level from 0 to 3 and applies it. Each level sets the texture mip limit,
 * swaps alpha textures, turns the shadow projector on or off, sets the camera far clip and scales
 * the screen resolution, which it announces through ChangeGraphics. The level comes from saved
 * preferences at Start, from the settings panel, or from auto mode. In auto mode, once the start
 * window closes and no auto-tune is saved, Update samples frame rate until CalculationTime, then
 * NewSettings maps the average to a level and saves it. Disabling or quitting restores full
 * textures and the captured native resolution.
 */
using UnityEngine;

public class GraphicSettings : MonoBehaviour {
    /// <summary>
    /// Set only by ActiveAvtoGraphic when no auto-tune result is saved. It gates frame-rate
    /// sampling in Update and is cleared once the auto level has been applied.
    /// </summary>
    private bool isActive;

    [Header("Auto Settings")]
    [SerializeField] private bool       Auto;
    [Header("Calculating time for AutoMode")]
    public float        CalculationTime;
    private float       amountFPS;

    [Header("Manual Settings")]
    [SerializeField] private bool       m_DisableFog;
    /// <summary>
    /// Current level 0–3. ApplyNewSettings also writes it to QualitySettings.masterTextureLimit, so
    /// level 3 drops three mip levels.
    /// </summary>
    private int         m_TexturesQualityCompression;
    [SerializeField] private bool       m_DisableShadow;
    public  float       m_DrawDistance = 150f;

    public Material[] alphaMaterial;
    public Texture[]  compressedAlphaTexture;
    public Texture[]  normalAlphaTexture;

    public bool isUseFpsLog;
    private GameObject shadow;

    public delegate void ChangeGraphicsEvent(float screenResoluton);
    /// <summary>
    /// Starts with an empty handler so ChangeResolution can invoke it with no null check, even when
    /// nothing has subscribed.
    /// </summary>
    public static event ChangeGraphicsEvent ChangeGraphics = delegate(float a) {};

    /// <summary>
    /// The x position is half the screen width read when the component is created; it does not
    /// follow later resolution changes.
    /// </summary>
    private Rect textArea = new Rect(Screen.width * 0.5f, 20f, 100.0f, 40.0f);

    /// <summary>
    /// Sum of per-frame frame-rate samples. Divided by frames, it gives the average used by OnGUI
    /// and NewSettings.
    /// </summary>
    private float accum;
    private float frames;
    private float timeleft;
    private float updateInterval = 0.5f;

    public Material tempMat;

    /// <summary>
    /// Native size captured at creation. Every scaled resolution is computed from these, so
    /// repeated level changes never compound, and NormalizeGraphics restores them.
    /// </summary>
    private int widthScreen    = Screen.width;
    private int heightScreen   = Screen.height;

    private void OnEnable() {
        Subscribe();
    }

    private void OnDisable() {
        NormalizeGraphics();
        UnSubscribe();
    }

    private void OnApplicationQuit() {
        NormalizeGraphics();
    }

    private void Subscribe() {
        SettingsPanelFR   .GraphicsSettingsChanged += _NewSettings;
        StartWindow       .CheckCloseStartWindow   += ActiveAvtoGraphic;
        FREERUN_GAME      .InstantiatePlayer       += Buffering;
    }

    private void UnSubscribe() {
        SettingsPanelFR   .GraphicsSettingsChanged -= _NewSettings;
        StartWindow       .CheckCloseStartWindow   -= ActiveAvtoGraphic;
        FREERUN_GAME      .InstantiatePlayer       -= Buffering;
    }

    private void NormalizeGraphics() {
        QualitySettings.masterTextureLimit = 0;
        // Swaps back only when the first material is not already on its normal texture.
        // normalAlphaTexture needs at least as many entries as alphaMaterial.
        if (alphaMaterial.Length > 0)
            if (alphaMaterial[0].mainTexture != normalAlphaTexture[0])
                for (int i = 0; i < alphaMaterial.Length; i++)
                    alphaMaterial[i].mainTexture = normalAlphaTexture[i];
        Screen.SetResolution(widthScreen, heightScreen, true);
    }

    /// <summary>
    /// The transform argument is ignored. This runs at Start and on each player spawn to find the
    /// projector tagged LiveProjector. The result may be null, which ApplyNewSettings checks before
    /// toggling it.
    /// </summary>
    private void Buffering(Transform _transform) {
        shadow = GameObject.FindGameObjectWithTag("LiveProjector");
    }

    private void OnGUI() {
        // Shows the average over every sample since auto mode began. While frames is still 0, the
        // float division yields NaN, and that is what the label shows.
        if (isUseFpsLog)
            GUI.Label(textArea, "FPS = " + (accum / frames).ToString("f2"));
        else
            GUI.Label(textArea, string.Empty);
    }
    private void Awake() {
        timeleft = updateInterval;
    }

    void Start() {
        Buffering(null);

        // First run: stores level 0 as the default and reads it back into the level.
        if (!PlayerPrefsHelper.HasKey("SettingsSelectedGraphics")) {
            PlayerPrefsHelper.SetInt("SettingsSelectedGraphics", 0);
            m_TexturesQualityCompression = PlayerPrefsHelper.GetInt("SettingsSelectedGraphics", 0);
        }

        // Once an auto-tune has been saved, auto mode stays off and the saved level is used.
        if (PlayerPrefsHelper.HasKey("AutotuneGraphics")) {
            Auto = false;
            m_TexturesQualityCompression = PlayerPrefsHelper.GetInt("SettingsSelectedGraphics", 0);
        }
        // If auto mode is on and nothing is saved yet, the level stays 0 here, and the
        // full-quality level runs until sampling finishes.
        if (!PlayerPrefsHelper.HasKey("AutotuneGraphics") && !Auto)
            m_TexturesQualityCompression = PlayerPrefsHelper.GetInt("SettingsSelectedGraphics", 0);

        ApplyNewSettings();
    }

    //Применение графических настроек в ручном режиме
    private void ApplyManualGraphicSettings() {
        Camera.main.farClipPlane = m_DrawDistance;

        if (m_DisableShadow)
            shadow.SetActive(false);

        if (m_DisableFog)
            RenderSettings.fog = false;
    }

	private void Update () {
        if (isActive)
            CounterFPS();
	}

    /// <summary>
    /// Handler for the settings panel. It applies the level but does not save it; only NewSettings
    /// writes SettingsSelectedGraphics.
    /// </summary>
    public void _NewSettings(int quality) {
        m_TexturesQualityCompression = quality;
        ApplyNewSettings();
    }

    //Счетчик, вычисляющий FPS в авторежиме
    private void CounterFPS() {
        // Samples only while auto mode is on and the global controller is in Normal state, so
        // other states are left out of the average.
        if (Auto && GlobalControllerFR.Instance.State == GlobalControllerFR.GlobalControllerFRState.Normal) {
            timeleft      -= Time.deltaTime;
            if (Time.deltaTime > 0)
                accum     += Time.timeScale / Time.deltaTime;
            ++frames;

            // Compares against time since level load, not time since sampling began, so the window
            // includes any time before isActive was set.
            if (Time.timeSinceLevelLoad > CalculationTime) {
                // Saving this key stops ActiveAvtoGraphic from re-enabling sampling and makes
                // Start turn auto mode off on later runs.
                PlayerPrefsHelper.SetInt("AutotuneGraphics", 1);
                NewSettings();
                isActive = false;
                Debug.LogError("Применилась авотнастройка графики. Ура товарищи!");
            }
        }
    }

    //Применение графических настроек в Авторежиме
    public void NewSettings() {
        // Thresholds: 25 or more gives 0, above 20 gives 1, above 15 gives 2, anything else gives
        // 3. Example: an average of 22 gives 1; exactly 20 gives 2.
        float fps = accum / frames;

        if (fps >= 25)
            m_TexturesQualityCompression = 0;
        else if (fps > 20)
            m_TexturesQualityCompression = 1;
        else if (fps > 15)
            m_TexturesQualityCompression = 2;
        else
            m_TexturesQualityCompression = 3;

        PlayerPrefsHelper.SetInt("SettingsSelectedGraphics", m_TexturesQualityCompression);
        ApplyNewSettings();
    }

    //Применение графических настроек: разрешения экрана, кол-ва текстур. Общее применение.
    private void ApplyNewSettings() {
        // Far clip by level is 250, 200, 150 and 150. Resolution scale is 1, 0.8, 0.7 and 0.6.
        // Shadows stay on for levels 0–1 and go off for 2–3. A value outside 0–3 matches no case
        // but is still written to masterTextureLimit.
        switch (m_TexturesQualityCompression) {
            case 0:
                if (alphaMaterial.Length > 0)
                    if (alphaMaterial[0].mainTexture != normalAlphaTexture[0])
                        for (int i = 0; i < alphaMaterial.Length; i++)
                            alphaMaterial[i].mainTexture = normalAlphaTexture[i];
                if (shadow)
                    shadow.SetActive(true);
                Camera.main.farClipPlane = 250f;

                ChangeResolution(1f);
                break;
            case 1:
                if (alphaMaterial.Length > 0)
                    if (alphaMaterial[0].mainTexture != normalAlphaTexture[0])
                        for (int i = 0; i < alphaMaterial.Length; i++)
                            alphaMaterial[i].mainTexture = normalAlphaTexture[i];
                if (shadow)
                    shadow.SetActive(true);
                Camera.main.farClipPlane = 200f;

                ChangeResolution(0.8f);
                break;
            case 2:
                if (alphaMaterial.Length > 0)
                    if (alphaMaterial[0].mainTexture != normalAlphaTexture[0])
                        for (int i = 0; i < alphaMaterial.Length; i++)
                            alphaMaterial[i].mainTexture = normalAlphaTexture[i];
                if (shadow)
                    shadow.SetActive(false);
                Camera.main.farClipPlane = 150f;

                ChangeResolution(0.7f);
                break;
            case 3:
                // Swaps to compressed textures without the first-material check.
                // compressedAlphaTexture needs at least as many entries as alphaMaterial.
                if (alphaMaterial.Length > 0)
                    for (int i = 0; i < alphaMaterial.Length; i++)
                        alphaMaterial[i].mainTexture = compressedAlphaTexture[i];
                if (shadow)
                    shadow.SetActive(false);
                Camera.main.farClipPlane = 150f;
                // Fog is set only at this level: on unless m_DisableFog is set.
                RenderSettings.fog = m_DisableFog ? false : true;

                ChangeResolution(0.6f);
                break;
        }
        QualitySettings.masterTextureLimit = m_TexturesQualityCompression;
    }

    private void ChangeResolution(float screenResolutonCompressionPercent) {
        // Always fullscreen. Example: native 1920×1080 at 0.7 gives 1344×756, with casts
        // truncating. The factor is then passed to subscribers such as the joystick.
        Screen.SetResolution((int)(widthScreen  * screenResolutonCompressionPercent), (int)(heightScreen * screenResolutonCompressionPercent), true);

        ChangeGraphics(screenResolutonCompressionPercent);
    }

    //Активирует Авторежим только в том случае, если пользователь его не проходил
    private void ActiveAvtoGraphic() {
        // Called when the start window closes. Sampling starts only if no auto-tune has been
        // saved.
        if (PlayerPrefsHelper.GetInt("AutotuneGraphics", 0) == 0) {
            isActive = true;
        }
    }
}
