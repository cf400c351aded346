/*
 * DesktopSettings fills its video dropdowns and its volume and camera sliders from the current
 * screen, PlayerPrefsHelper and UserSettings on Start. Its public handlers write UI changes back
 * and raise the static events VideoChanged, CameraSensChanged and CameraInvertChanged.
 * ManagerMenuDesktop drives the main menu through two state properties: a top-level MenuState and
 * a SubMenuState for choosing mode, location and character. Each setter tweens the matching
 * UITweener panels in or out, raises a static change event, plays a click and records the previous
 * state. MyButton events reach the setters through SetState and SetSubState, and Escape steps back
 * through the states.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

#region Desktop Settings

public class DesktopSettings : MonoBehaviour
{
    [Header("Video")]
    public Dropdown DropResolution;
    public Dropdown DropQuality;
    public Dropdown DropFullScreen;

    int width;
    int height;
    int frameRate;
    int quality;
    bool fullScreen;

    /// <summary>
    /// These are parallel lists: label i in the resolution dropdown describes resolution[i], which
    /// SetResolution reads back by DropResolution.value.
    /// </summary>
    List<Resolution> resolution = new List<Resolution>();
    List<string> resolutionString = new List<string>();

    [Header("Audio")]
    public Slider MainVolume;
    public Slider SoundVolume;
    public Slider MusicVolume;

    [Header("Control")]
    public Slider MouseSens;
    public Slider MouseInvert;

    [Header("Camera")]
    public Slider CameraSens;
    public Slider CameraInvert;
    /// <summary>
    /// Static, so they are shared by every instance and readable without a reference; Init loads
    /// them and the change handlers update them.
    /// </summary>
    public static float cameraSens;
    public static int cameraInvert;

    void Start()
    {
        Init();
    }

    /// <summary>
    /// InitFullscreenDropDown runs first and fills fullScreen, which SetResolution later passes to
    /// Screen.SetResolution; without it the field would keep its default of false.
    /// </summary>
    void Init()
    {
        InitFullscreenDropDown();
        InitResolutionDropDown();
        InitQualityDropDown();
        InitSoundVolumeSlider();
        InitMusicVolumeSlider();
        InitCameraSensSlider();
        InitCameraInvertSlider();
    }

    /// <summary>
    /// Static first-run reset: master texture limit 0 (full-size textures), stored quality index 0
    /// so the dropdown later shows the first option, and both volumes at half.
    /// </summary>
    public static void FirstStartSettingsParameters()
    {
        QualitySettings.masterTextureLimit = 0;
        PlayerPrefsHelper.SetInt("settings_video_quality", 0);
        UserSettings.SetSoundVolume(0.5f);
        UserSettings.SetMusicVolume(0.5f);
    }

    //RESOLUTION
    #region Resolution
    void GetResolutions()
    {
        // Appends every entry of Screen.resolutions in order, so list index i matches
        // Screen.resolutions index i and dropdown option i.
        Screen.resolutions.ToList().ForEach(new System.Action<Resolution>(res => resolution.Add(res)));

        for (int i = 0; i < resolution.Count; i++)
        {
            // Labels look like "1920x1080"; the refresh rate is left out, so modes that differ
            // only by refresh rate get identical labels.
            resolutionString.Add(string.Empty + resolution[i].width + "x" + resolution[i].height);
        }
    }

    void InitResolutionDropDown()
    {
        GetResolutions();
        DrawResolution();
    }

    void DrawResolution()
    {
        // The selection loop below matches on the window's pixel size; when several modes share
        // that size, the last one in the array wins.
        DropResolution.AddOptions(resolutionString);

        Resolution[] resolutions = Screen.resolutions;
        Resolution curResolution = Screen.currentResolution;

        foreach (var resol in resolutions)
        {
            if (resol.width == Screen.width && resol.height == Screen.height)
            {
                curResolution = resol;
                Debug.LogError("RESOLUTION: " + curResolution);
            }
        }

        DropResolution.value = Screen.resolutions.ToList().IndexOf(curResolution);
    }

    /// <summary>
    /// Reads the chosen mode by dropdown index from the parallel list, keeps that entry's refresh
    /// rate and the current fullScreen field, then raises VideoChanged with the new width and
    /// height.
    /// </summary>
    public void SetResolution()
    {
        width = resolution[DropResolution.value].width;
        height = resolution[DropResolution.value].height;
        frameRate = resolution[DropResolution.value].refreshRate;
        Screen.SetResolution(width, height, fullScreen, frameRate);
        Debug.LogError("DesktopSettings: width = " + width + " height = " + height + " fullscreen = " + fullScreen);

        Debug.LogError("DesktopSettings: SetResolution");
        VideoChanged(width, height);
    }
    #endregion Resolution


    //FULLSCREEN
    #region Fullscreen
    void GetFullscreen()
    {
        fullScreen = Screen.fullScreen;
    }

    void InitFullscreenDropDown()
    {
        GetFullscreen();
        DrawFullscreen();
    }

    void DrawFullscreen()
    {
        DropFullScreen.value = (fullScreen) ? 1 : 0;
    }

    public void SetFullscreen()
    {
        // 0 means windowed and any other index means fullscreen, which matches the 1/0 mapping in
        // DrawFullscreen.
        fullScreen = (DropFullScreen.value < 0.5f) ? false : true;
        Screen.fullScreen = fullScreen;
    }
    #endregion Fullscreen

    public delegate void ChangeVideoSettingsEvent(int width, int height);

    /// <summary>
    /// Starts with an empty lambda, so raising the event needs no null check even with no
    /// subscribers; the other static events here use the same pattern.
    /// </summary>
    public static event ChangeVideoSettingsEvent VideoChanged = (width, height) => { };

    //QUALITY
    #region Quality
    void GetQuality()
    {
        // A missing key is stored as 0 so later reads find it; quality is both the dropdown index
        // and the texture limit applied in SetQuality.
        if (!PlayerPrefsHelper.HasKey("settings_video_quality"))
        {
            PlayerPrefsHelper.SetInt("settings_video_quality", 0);
            quality = 0;
        }
        else
        {
            quality = PlayerPrefsHelper.GetInt("settings_video_quality", 0);
        }
    }

    void InitQualityDropDown()
    {
        GetQuality();
        DrawQuality();
    }

    void DrawQuality()
    {
        DropQuality.value = quality;
    }

    public void SetQuality()
    {
        quality = DropQuality.value;
        // The dropdown index becomes the master texture limit directly: 0 gives full-size
        // textures, 1 half size, 2 quarter size, so the option order must follow that scale.
        QualitySettings.masterTextureLimit = quality;
        PlayerPrefsHelper.SetInt("settings_video_quality", quality);
    }
    #endregion Quality

    //SOUND VOLUME
    #region Sound
    void InitSoundVolumeSlider()
    {
        DrawSoundVolume();
    }

    void DrawSoundVolume()
    {
        SoundVolume.value = UserSettings.SoundVolume;
    }

    /// <summary>
    /// The volume is stored first; the enabled flag changes only when the value crosses zero.
    /// Dragging to 0 disables sound, and any value above 0 re-enables it if it was off; other moves
    /// leave the flag alone.
    /// </summary>
    public void OnSoundValueChange()
    {
        UserSettings.SetSoundVolume(SoundVolume.value);

        if (UserSettings.SoundEnabled)
        {
            if (SoundVolume.value == 0) UserSettings.SetSoundEnabled(false);
        }
        else if (SoundVolume.value > 0)
        {
            UserSettings.SetSoundEnabled(true);
        }
    }
    #endregion Sound

    //MUSIC VOLUME
    #region Music
    void InitMusicVolumeSlider()
    {
        DrawMusicVolume();
    }

    void DrawMusicVolume()
    {
        MusicVolume.value = UserSettings.MusicVolume;
    }

    /// <summary>
    /// Same rule as sound: music is disabled at exactly 0 and re-enabled by any value above 0.
    /// </summary>
    public void OnMusicValueChange()
    {
        UserSettings.SetMusicVolume(MusicVolume.value);

        if (UserSettings.MusicEnabled)
        {
            if (MusicVolume.value == 0) UserSettings.SetMusicEnabled(false);
        }
        else if (MusicVolume.value > 0)
        {
            UserSettings.SetMusicEnabled(true);
        }
    }
    #endregion Music

    //CAMERA SENS
    #region CameraSens
    public delegate void ChangeSettingsEvent();

    /// <summary>
    /// With no saved key, 1 is stored and returned, so the default sensitivity is 1; after that the
    /// stored value is returned.
    /// </summary>
    public static float GetSavedCameraSens()
    {
        if (PlayerPrefsHelper.HasKey("settings_camera_sens"))
        {
            return PlayerPrefsHelper.GetFloat("settings_camera_sens", 0f);
        }
        else
        {
            PlayerPrefsHelper.SetFloat("settings_camera_sens", 1f);
            return 1f;
        }
    }

    void GetCameraSens()
    {
        cameraSens = GetSavedCameraSens();
    }

    void InitCameraSensSlider()
    {
        GetCameraSens();
        DrawCameraSens();
    }

    void DrawCameraSens()
    {
        // The slider shows sensitivity minus 0.2 and OnCameraSensChange adds 0.2 back; for
        // example, a saved 1.0 shows 0.8, and a slider value of 0 means a sensitivity of 0.2.
        CameraSens.value = cameraSens - 0.2f;
    }

    void SaveCameraSens()
    {
        PlayerPrefsHelper.SetFloat("settings_camera_sens", cameraSens);
    }

    public void OnCameraSensChange()
    {
        cameraSens = CameraSens.value + 0.2f;
        // The event fires after the static field is updated, so listeners reading cameraSens see
        // the new value; saving comes last.
        CameraSensChanged();
        SaveCameraSens();
    }

    public static event ChangeSettingsEvent CameraSensChanged = () => { };
    #endregion CameraSens

    //CAMERA INVERT
    #region CameraInvert
    public static int GetSavedCameraInvert()
    {
        if (PlayerPrefsHelper.HasKey("settings_camera_invert"))
        {
            return PlayerPrefsHelper.GetInt("settings_camera_invert", 0);
        }
        else
        {
            PlayerPrefsHelper.SetInt("settings_camera_invert", 1);
            return 1;
        }
    }

    void GetCameraInvert()
    {
        if (PlayerPrefsHelper.HasKey("settings_camera_invert"))
        {
            cameraInvert = PlayerPrefsHelper.GetInt("settings_camera_invert", 0);
        }
        else
        {
            PlayerPrefsHelper.SetInt("settings_camera_invert", 1);
            cameraInvert = 1;
        }
    }

    void InitCameraInvertSlider()
    {
        GetCameraInvert();
        DrawCameraInvert();
    }

    void DrawCameraInvert()
    {
        // A stored positive value (the default 1) shows slider 0; 0 or -1 shows slider 1.
        CameraInvert.value = (cameraInvert > 0) ? 0 : 1;
    }

    void SaveCameraInvert()
    {
        PlayerPrefsHelper.SetInt("settings_camera_invert", cameraInvert);
    }

    public void OnCameraInvertChange()
    {
        // The slider value is truncated to int before the comparison, so only values of 1 or more
        // give -1; for example, 0.7 becomes 0 and gives 1.
        cameraInvert = ((int)CameraInvert.value > 0.5f) ? (-1) : (1);
        CameraInvertChanged();
        SaveCameraInvert();
        Debug.Log("Settings: CameraInvertChanged"); ;
    }

    public static event ChangeSettingsEvent CameraInvertChanged = () => { };
    #endregion CameraInvert
}
#endregion Desktop Settings


#region ManagerMenu

public class ManagerMenuDesktop : MonoBehaviour
{
    public static ManagerMenuDesktop Instance;

    #region VARIABLE
    #region STATE
    /// <summary>
    /// Holds the state from before the latest setter call; the setter reads it to pick which panels
    /// to hide, then overwrites it at the end.
    /// </summary>
    [HideInInspector] public MenuState _oldstate;
    private MenuState _state;

    public enum MenuState
    {
        Freerun,
        Settings,
        Loading,
        Exit,
        None
    }

    [HideInInspector] public SubMenuState _oldsubstate;
    private SubMenuState _substate;

    public enum SubMenuState
    {
        ChooseMode,
        ChooseLocation,
        ChooseCharacter,
        Loading,
        None
    }
    #endregion STATE

    #region PANEL
    [Space(15)]
    public UITweener GameModePanel;
    public UITweener LocationsPanel;
    public UITweener CharacterPanel;
    public UITweener SettingsPanel;
    public UITweener RealyExitPanel;
    public Text PayScores;

    [Space(15)]
    public UITweener VignetteFullscreen;
    public UITweener VignetteUpper;
    #endregion PANEL

    /// <summary>
    /// Both flags start false and are passed as the tween flag for hiding, so the first hides snap
    /// panels to their start value; after the first change they are true and panels animate.
    /// </summary>
    bool firstStateLaunch;
    bool firstSubStateLaunch;
    #endregion VARIABLE

    #region FUNCTION
    #region STATE
    /// <summary>
    /// Resets Time.timeScale to 1 before any panel tween, then shows or hides panels based on the
    /// new state and on _oldstate.
    /// </summary>
    private MenuState state
    {
        get { return _state; }
        set
        {
            Time.timeScale = 1f;

            _state = value;
            switch (_state)
            {
                case MenuState.Freerun:
                    // None occurs only after StartStateSettings: Settings and Exit panels are
                    // hidden and, on that first call, snapped. Leaving Exit also tweens the mode
                    // panel back in.
                    if (_oldstate == MenuState.None)
                    {
                        PanelSetActive(SettingsPanel, false, firstStateLaunch);
                        PanelSetActive(RealyExitPanel, false, firstStateLaunch);
                    }
                    else if (_oldstate == MenuState.Settings)
                    {
                        PanelSetActive(SettingsPanel, false, firstStateLaunch);
                    }
                    else if (_oldstate == MenuState.Exit)
                    {
                        PanelSetActive(RealyExitPanel, false, firstStateLaunch);
                        PanelSetActive(GameModePanel, true, true);
                    }
                    break;
                case MenuState.Settings:
                    PanelSetActive(SettingsPanel, true, true);
                    break;
                case MenuState.Loading:
                    break;
                case MenuState.Exit:
                    PanelSetActive(RealyExitPanel, true, true);
                    PanelSetActive(GameModePanel, false, true);
                    break;
            }

            // The event and click come after the panel changes; then the flags are updated so the
            // next call treats this state as the old one.
            ChangeMenuState(_state);
            SoundPlayer.Instance.PlayClick();

            firstStateLaunch = true;
            _oldstate = _state;
            Debug.Log("ManagerMenuDesktop: MenuState is " + _state);
        }
    }

    public MenuState State { get { return state; } }

    public delegate void ChangeStateEvent(MenuState _state);

    public static event ChangeStateEvent ChangeMenuState = (_state) => { };

    /// <summary>
    /// The new sub-panel is tweened in first; the vignettes swap only when moving directly between
    /// location and character choice.
    /// </summary>
    private SubMenuState substate
    {
        get { return _substate; }
        set
        {
            Time.timeScale = 1f;
            _substate = value;

            switch (_substate)
            {
                case SubMenuState.ChooseMode:

                    PanelSetActive(GameModePanel, true, true);

                    break;
                case SubMenuState.ChooseLocation:

                    PanelSetActive(LocationsPanel, true, true);

                    if (_oldsubstate == SubMenuState.ChooseCharacter)
                    {
                        PanelSetActive(VignetteFullscreen, true, true);
                        PanelSetActive(VignetteUpper, false, true);
                    }

                    break;
                case SubMenuState.ChooseCharacter:

                    PanelSetActive(CharacterPanel, true, true);

                    if (_oldsubstate == SubMenuState.ChooseLocation)
                    {
                        PanelSetActive(VignetteFullscreen, false, true);
                        PanelSetActive(VignetteUpper, true, true);
                    }

                    break;
                case SubMenuState.Loading:

                    // ChosenLocation 0 loads FREERUN_GAME, 1 loads hangar_location, and any other
                    // value loads nothing.
                    switch (PlayerPrefsHelper.GetInt("ChosenLocation", 0))
                    {
                        case 0:
                            CustomLevelLoader.LoadLevel("FREERUN_GAME"); break;
                        case 1:
                            CustomLevelLoader.LoadLevel("hangar_location"); break;
                    }

                    break;
            }

            // The panel of the previous substate is hidden after the new one is shown; SetSubState
            // skips a request for the current substate, which would hide the panel just shown.
            switch (_oldsubstate)
            {
                case SubMenuState.ChooseMode:

                    PanelSetActive(GameModePanel, false, firstSubStateLaunch);

                    break;
                case SubMenuState.ChooseLocation:

                    PanelSetActive(LocationsPanel, false, firstSubStateLaunch);

                    break;
                case SubMenuState.ChooseCharacter:

                    PanelSetActive(CharacterPanel, false, firstSubStateLaunch);

                    break;
                case SubMenuState.Loading:
                    break;
            }

            ChangeSubMenuState(_substate);
            SoundPlayer.Instance.PlayClick();

            firstSubStateLaunch = true;
            _oldsubstate = _substate;
            Debug.Log("ManagerMenuDesktop: SubMenuState is " + _substate);
        }
    }

    public SubMenuState SubState { get { return substate; } }

    public delegate void ChangeSubMenuStateEvent(SubMenuState _state);

    public static event ChangeSubMenuStateEvent ChangeSubMenuState = (_state) => { };

    #endregion STATE

    #region CORE
    /// <summary>
    /// Every panel is switched active before any state setter tweens it; the singleton is set in
    /// the same call.
    /// </summary>
    void Awake()
    {
        StartPanelSettings();
        InitInstance();
    }

    void Start()
    {
    }

    void OnEnable()
    {
        Subscribe();
        // StartStateSettings runs 0.1 s later through Invoke, once for each time the object is
        // enabled.
        Invoke("StartStateSettings", 0.1f);
    }

    void OnDisable()
    {
        UnSubscribe();
    }

    void Subscribe()
    {
        MyButton.SetState += SetState;
        MyButton.SetSubState += SetSubState;
    }

    void UnSubscribe()
    {
        MyButton.SetState -= SetState;
        MyButton.SetSubState -= SetSubState;
    }

    void Update()
    {
        PressEscapeButton();
    }
    #endregion CORE


    /// <summary>
    /// A second instance destroys only this component, not its GameObject.
    /// </summary>
    void InitInstance()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(this);
        }
    }

    /// <summary>
    /// _oldstate is set to None so the Freerun branch hides both the settings and exit panels;
    /// _oldsubstate None means no earlier sub-panel is hidden.
    /// </summary>
    void StartStateSettings()
    {
        CheckFirstStart();

        _oldstate = MenuState.None;
        state = MenuState.Freerun;

        _oldsubstate = SubMenuState.None;
        substate = SubMenuState.ChooseMode;
    }

    void CheckFirstStart()
    {
        // On the first run (notFirst2 still 0) this sets the flag, stores ChosenMode 3 and
        // requests FREERUN_GAME; the state setup after this call still runs.
        if (PlayerPrefsHelper.GetInt("notFirst2", 0) == 0)
        {
            PlayerPrefsHelper.SetInt("notFirst2", 1);
            PlayerPrefsHelper.SetInt("ChosenMode", 3);
            CustomLevelLoader.LoadLevel("FREERUN_GAME");
        }
    }

    void StartPanelSettings()
    {
        PayScores.text = string.Empty + PlayerPrefsHelper.GetInt("PayScores", 0);

        GameModePanel.gameObject.SetActive(true);
        LocationsPanel.gameObject.SetActive(true);
        CharacterPanel.gameObject.SetActive(true);
        SettingsPanel.gameObject.SetActive(true);
        RealyExitPanel.gameObject.SetActive(true);
    }
    #endregion FUNCTION

    void SetState(MenuState newState)
    {
        // Compared with _oldstate, so requesting the current state again does nothing; substates
        // have the same check.
        if (newState != _oldstate)
        {
            state = newState;
        }
    }

    void SetSubState(SubMenuState newSubState)
    {
        if (newSubState != _oldsubstate)
        {
            substate = newSubState;
        }
    }

    /// <summary>
    /// With _lerp, the first Play call sets the direction, ResetToBeginning rewinds to that
    /// direction's start, and the second Play replays the whole tween even if one was midway;
    /// without _lerp the panel jumps straight to its end or start value.
    /// </summary>
    void PanelSetActive(UITweener _PanelTween, bool _active, bool _lerp)
    {
        if (_active)
        {
            if (_lerp)
            {
                _PanelTween.PlayForward();
                _PanelTween.enabled = false;
                _PanelTween.ResetToBeginning();
                _PanelTween.PlayForward();
            }
            else
            {
                _PanelTween.SetCurrentValueToEnd();
            }
        }
        else
        {
            if (_lerp)
            {
                _PanelTween.PlayReverse();
                _PanelTween.enabled = false;
                _PanelTween.ResetToBeginning();
                _PanelTween.PlayReverse();
            }
            else
            {
                _PanelTween.SetCurrentValueToStart();
            }
        }
    }

    /// <summary>
    /// Escape from Settings or Exit returns to Freerun. In Freerun it steps the sub-menu back one
    /// level, or opens Exit from ChooseMode, and does nothing during Loading. It calls the setters
    /// directly and skips SetState's repeat check.
    /// </summary>
    void PressEscapeButton()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            //----------SETTINGS-----------
            if (state == MenuState.Settings)
            {
                state = MenuState.Freerun;
            }

            //----------MODESELECTOR------------
            else if (state == MenuState.Freerun)
            {
                switch (substate)
                {
                    case SubMenuState.ChooseMode: state = MenuState.Exit; break;
                    case SubMenuState.ChooseLocation: substate = SubMenuState.ChooseMode; break;
                    case SubMenuState.ChooseCharacter: substate = SubMenuState.ChooseLocation; break;
                }
            }

            //---------EXIT---------
            else if (state == MenuState.Exit)
            {
                state = MenuState.Freerun;
            }
        }
    }

    #region BUTTONS_FUNCTION

    public void RealyExit_Exit()
    {
        Application.Quit();
    }

    /// <summary>
    /// Has the same effect as pressing Escape in the Exit state.
    /// </summary>
    public void RealyExit_Back()
    {
        state = MenuState.Freerun;
    }
    #endregion BUTTONS_FUNCTION
}

#endregion ManagerMenu
