/*
 * Drives a settings screen: on each enable it loads the stored sound, music, graphics,
 * sensitivity, handedness and control choices into its widgets, then listens to UserSettings music
 * and sound changes until it is disabled. Slider and button callbacks write choices back through
 * UserSettings and PlayerPrefsHelper. They also raise static events so other components can react
 * to handedness, control scheme, graphics level and closing. The graphics slider runs inverted
 * against the stored level, and a change is handled in two steps: GraphicsChange shows a spinner
 * and _GraphicsChange applies the level and hides it. Music and sound keep their on/off flag and
 * volume in step, restoring a remembered level when unmuted.
 */
using System;
using PELLATOR.CommonCache;
using UnityEngine;
using UnityEngine.UI;

public class SettingsPanelFR : MonoBehaviour
{
    public static SettingsPanelFR Instance;

    public delegate void CloseSettingsEvent();

    public delegate void ControlLeftRightEvent();

    public delegate void ControlEvent();

    public delegate void GraphicsSettingsEvent(int state);

    /// <summary>
    /// Each static event starts with an empty handler, so raising it with no subscribers does not
    /// throw a null reference.
    /// </summary>
    public static event ControlLeftRightEvent CheckLeftRightControl = () => { };

    public static event ControlEvent CheckControl = () => { };

    public static event CloseSettingsEvent CloseSettingsChanged = () => { };

    public static event GraphicsSettingsEvent GraphicsSettingsChanged = (a) => { };

    /// <summary>
    /// Volume restored when a muted channel is switched back on. One field serves both music and
    /// sound, so whichever channel was muted last supplies the level, and 0.5 is used before any
    /// mute.
    /// </summary>
    private float prevValue = 0.5f;

    /// <summary>
    /// Full white marks the chosen control button; the grey 120 tint below marks all the others.
    /// </summary>
    private Color colorActiveButton = new Color32(255, 255, 255, 255);
    private Color colorNotActiveButton = new Color32(120, 120, 120, 255);

    [Header("Panels")]
    public GameObject SoundPanel;
    public GameObject GraphycsPanel;
    public GameObject ControlPanel;

    [Header("Settings Buttons")]
    public Transform ButtonRestore;

    [Header("Music/Sound Buttons")]
    public Image soundButtonCanvas;
    public Sprite soundOn;
    public Sprite soundOff;

    public Image musicButtonCanvas;
    public Sprite musicOn;
    public Sprite musicOff;

    public Slider MusicSlider;
    public Slider SoundSlider;

    [Header("Graphics Settings")]
    public Slider graphicsSlider;

    [Header("Sensivity Settings")]
    public Slider SensivitySlider;

    [Header("Balancer Version")]
    public Text version;

    [Header("Spiner")]
    public GameObject spiner;
    /// <summary>
    /// Last whole-number graphics slider step, used by GraphicsChange to ignore moves that stay on
    /// the same step.
    /// </summary>
    int oldGraphicsValue;

    [Header("Control")] public GameObject markChangeLeftRight;
    public GameObject[] buttonControl;

    [Header("Background")]
    public GameObject background;

    [Header("Temp params")] 
    private int currentFPS = 0;
    public GameObject ObjectFPS;

    [Header("Cheat Button")]
    public GameObject cheatButton;


    void OnEnable()
    {
        // Widgets are refreshed from stored settings on every enable before subscribing.
        // oldGraphicsValue is read after MoveSliderGraphics, so the loaded level is not taken as a
        // change.
        StartPreferences();
        Subscribe();
        oldGraphicsValue = (int)graphicsSlider.value;
    }

    void OnDisable()
    {
        UnSubscribe();
    }

    /// <summary>
    /// Paired with UnSubscribe in OnDisable, so a hidden panel does not react to UserSettings
    /// events.
    /// </summary>
    void Subscribe()
    {
        UserSettings.MusicChanged += HandleMusicChanged;
        UserSettings.SoundChanged += HandleSoundChanged;
    }

    void UnSubscribe()
    {
        UserSettings.MusicChanged -= HandleMusicChanged;
        UserSettings.SoundChanged -= HandleSoundChanged;
    }

    void Awake()
    {
        Instance = this;
        // The background is shown only when a menu instance exists.
        if((NMenu.Instance != null) && (background != null))
        {
            background.SetActive(true);
        }
    }

    void StartPreferences()
    {
        BalancerVersion();
        CheckRestoreButton();
        CheckSoundButton();
        ShiftkLeftRightMark();
        MoveSliderGraphics();
        HandleSensivityChanged();
        // The stored control option must be a valid index into buttonControl.
        ActiveButtonControl(PlayerPrefsHelper.GetInt("ControlOption"));
    }

    private void ActiveButtonControl(int i)
    {
        // Every button is dimmed first, so only button i is left highlighted.
        for (int k = 0; k < buttonControl.Length; k++)
        {
            buttonControl[k].GetComponent<Image>().color = colorNotActiveButton;
        }
        
        buttonControl[i].GetComponent<Image>().color = colorActiveButton;
    }

    public void GraphicsChange()
    {
        // Example: moving the slider from 1.0 to 1.4 truncates to 1 both times, so nothing
        // happens. Moving it to 2 stores 2 and restarts the spinner's rotation tween from its
        // beginning.
        if (oldGraphicsValue != (int)graphicsSlider.value)
        {
            oldGraphicsValue = (int)graphicsSlider.value;
            spiner.SetActive(true);
            spiner.GetComponent<TweenRotation>().enabled = true;
            spiner.GetComponent<TweenRotation>().ResetToBeginning();
        }
    }

    //реальный метод для обновления графики
    public void _GraphicsChange()
    {
        // Slider position v is stored as level 3 - v, and the event receives that same level:
        // slider 0 gives level 3, and slider 3 gives level 0. Any other position changes nothing
        // but still hides the spinner.
        if ((int) graphicsSlider.value == 0)
        {
            GraphicsSettingsChanged(3);
            PlayerPrefsHelper.SetInt("SettingsSelectedGraphics", 3);
        }
        else if((int)graphicsSlider.value == 1)
        {
            GraphicsSettingsChanged(2);
            PlayerPrefsHelper.SetInt("SettingsSelectedGraphics", 2);
        }
        else if((int)graphicsSlider.value == 2)
        {
            GraphicsSettingsChanged(1);
            PlayerPrefsHelper.SetInt("SettingsSelectedGraphics", 1);
        }
        else if((int)graphicsSlider.value == 3)
        {
            GraphicsSettingsChanged(0);
            PlayerPrefsHelper.SetInt("SettingsSelectedGraphics", 0);
        }

        spiner.SetActive(false);
    }

    private void BalancerVersion()
    {
        // ConfigVersion is read only when a CustomeBalance instance exists.
        if (CustomeBalance.instance)
        {
            version.text = "" + CustomeBalance.ConfigVersion;
        }
        else
        {
            version.text = "not loaded";
        }
    }

    private void CheckRestoreButton()
    {
        // The restore button is hidden on every enable, whatever the state.
        ButtonRestore.gameObject.SetActive(false);
    }

    private void CheckSoundButton()
    {
        // A disabled channel shows its off sprite and a zero slider. Its stored volume is not
        // changed here.
        if (UserSettings.SoundEnabled)
        {
            soundButtonCanvas.sprite = soundOn;
            SoundSlider.value = UserSettings.SoundVolume;
        }
        else
        {
            soundButtonCanvas.sprite = soundOff;
            SoundSlider.value = 0;
        }

        if (UserSettings.MusicEnabled)
        {
            musicButtonCanvas.sprite = musicOn;
            MusicSlider.value = UserSettings.MusicVolume;
        }
        else
        {
            musicButtonCanvas.sprite = musicOff;
            MusicSlider.value = 0;
        }
    }

    public void SoundHandleDown()
    {
    }

    public void MusicHandleDown()
    {
    }

    public void SwitchSoundButtonCanvas()
    {
        // Flips the flag, then redraws the sprite and slider from the new state.
        UserSettings.SetSoundEnabled(!UserSettings.SoundEnabled);
        CheckSoundButton();
    }

    public void SwitchMusicButtonCanvas()
    {
        UserSettings.SetMusicEnabled(!UserSettings.MusicEnabled);
        CheckSoundButton();
    }

    public void OnMusicValueChange()
    {
        // The volume is stored first, so the enabled flag then follows the slider: dragging to 0
        // switches music off, and dragging above 0 while it is off switches it back on. Example:
        // with music on, dragging to 0 stores volume 0 and disables music.
        UserSettings.SetMusicVolume(MusicSlider.value);
        if (UserSettings.MusicEnabled)
        {
            if (MusicSlider.value == 0)
            {
                UserSettings.SetMusicEnabled(false);
            }
        }
        else
        {
            if (MusicSlider.value > 0)
            {
                UserSettings.SetMusicEnabled(true);
            }
        }
        CheckSoundButton();
    }

    public void OnSoundValueChange()
    {
        // Follows the same rule as OnMusicValueChange, applied to the sound channel.
        UserSettings.SetSoundVolume(SoundSlider.value);
        if (UserSettings.SoundEnabled)
        {
            if (SoundSlider.value == 0)
            {
                UserSettings.SetSoundEnabled(false);
            }
        }
        else
        {
            if (SoundSlider.value > 0)
            {
                UserSettings.SetSoundEnabled(true);
            }
        }
        CheckSoundButton();
    }

    public void OnSensivityValueChange()
    {
        UserSettings.SetSensivityVolume(SensivitySlider.value);
    }

    void HandleMusicChanged()
    {
        // Runs on UserSettings.MusicChanged. Enabling with a zero slider restores prevValue;
        // disabling with a raised slider saves that value and zeroes the volume. Example: slider
        // at 0.8, music turned off, so prevValue becomes 0.8 and the volume 0; turned back on, the
        // volume and slider return to 0.8.
        if (UserSettings.MusicEnabled)
        {
            if (MusicSlider.value == 0)
            {
                UserSettings.SetMusicVolume(prevValue);
                MusicSlider.value = UserSettings.MusicVolume;
            }
        }
        else
        {
            if (MusicSlider.value > 0)
            {
                prevValue = MusicSlider.value;
                UserSettings.SetMusicVolume(0);
                MusicSlider.value = UserSettings.MusicVolume;
            }
        }
    }

    void HandleSoundChanged()
    {
        // Same save-and-restore of prevValue as HandleMusicChanged, for sound.
        if (UserSettings.SoundEnabled)
        {
            if (SoundSlider.value == 0)
            {
                UserSettings.SetSoundVolume(prevValue);
                SoundSlider.value = UserSettings.SoundVolume;
            }
        }
        else
        {
            if (SoundSlider.value > 0)
            {
                prevValue = SoundSlider.value;
                UserSettings.SetSoundVolume(0);
                SoundSlider.value = UserSettings.SoundVolume;
            }
        }
    }

    void HandleSensivityChanged()
    {
        // Passes 0.5 as the default sensitivity for when none is stored.
        SensivitySlider.value = PlayerPrefsHelper.GetFloat("sensivity_vol", 0.5f);
    }

    public void CloseSettings()
    {
        // Listeners are told of closing before the panel is hidden. Without a menu instance the
        // panel stays active.
        CloseSettingsChanged();
        PlayClick();

        if (NMenu.Instance != null)
        {
            this.gameObject.SetActive(false);
        }
    }

    public void PlayClick()
    {
        if (SoundPlayer.Instance)
        {
            SoundPlayer.Instance.PlayClick();
        }
    }

    public void OpenSoundPanel()
    {
        SoundPanel.SetActive(true);
    }

    public void CloseSoundPanel()
    {
        SoundPanel.SetActive(false);
    }

    public void OpenGraphycsPanel()
    {
        GraphycsPanel.SetActive(true);
    }

    public void CloseGraphycsPanel()
    {
        GraphycsPanel.SetActive(false);
    }

    public void OpenControlPanel()
    {
        ControlPanel.SetActive(true);
    }

    public void CloseControlPanel()
    {
        ControlPanel.SetActive(false);
    }

    public void ChangeLeftRightControl()
    {
        SoundPlayer.Instance.Play("click");
        // Flips the stored handedness before reporting, raising CheckLeftRightControl and moving
        // the mark, so all of them see the new side.
        PlayerPrefsHelper.SetBool("isLeftHanded", !PlayerPrefsHelper.GetBool("isLeftHanded"));
        Analytics.Menu_Settings_Side(PlayerPrefsHelper.GetBool("isLeftHanded") ? "Left" : "Right");
        CheckLeftRightControl();
        ShiftkLeftRightMark();
    }

    public void ShiftkLeftRightMark()
    {
        if (PlayerPrefsHelper.GetBool("isLeftHanded"))
        {
            markChangeLeftRight.SetActive(true);
        }
        else
        {
            markChangeLeftRight.SetActive(false);
        }
    }

    void MoveSliderGraphics()
    {
        // Inverse of _GraphicsChange: stored level L puts the slider at 3 - L. Any other stored
        // value leaves the slider where it is.
        if(PlayerPrefsHelper.GetInt("SettingsSelectedGraphics") == 0)
        {
            graphicsSlider.value = 3;
        }
        else if(PlayerPrefsHelper.GetInt("SettingsSelectedGraphics") == 1)
        {
            graphicsSlider.value = 2;
        }
        else if(PlayerPrefsHelper.GetInt("SettingsSelectedGraphics") == 2)
        {
            graphicsSlider.value = 1;
        }
        else if(PlayerPrefsHelper.GetInt("SettingsSelectedGraphics") == 3)
        {
            graphicsSlider.value = 0;
        }
    }

    /// <summary>
    /// The button index i is highlighted, stored and reported.
    /// </summary>
    public void ChangeControl(int i)
    {
        SoundPlayer.Instance.Play("click");
        PlayerPrefsHelper.SetInt("ControlOption", i);
        // Restarts the pressed button's scale tween from its beginning.
        buttonControl[i].GetComponent<TweenScale>().enabled = true;
        buttonControl[i].GetComponent<TweenScale>().ResetToBeginning();
		ActiveButtonControl(i);
        Analytics.Menu_Settings_Controls(i.ToString());
        // Raised after the option is stored, so listeners that read ControlOption get the new
        // index.
        CheckControl();
    }

    public void ActiveBlur()
    {
       
    }

    public void ActiveFPS()
    {
        // Calls 1 and 2 only count. Call 3, when ObjectFPS is set, shows it, stores PayScores,
        // turns on CheatMode and shows the cheat button. Call 4 resets the count to 0, hides them
        // and turns CheatMode off.
        if(currentFPS < 3)
        {
            currentFPS++;
            if((currentFPS == 3) && (ObjectFPS != null))
            {
                ObjectFPS.SetActive(true);

                PlayerPrefsHelper.SetInt("PayScores", 999999);
                PlayerPrefsHelper.SetInt("CheatMode", 1);
                if (cheatButton)
                {
                    cheatButton.SetActive(true);
                }
            }
        }
        else
        {
            currentFPS = 0;
            ObjectFPS.SetActive(false);
            PlayerPrefsHelper.SetInt("CheatMode", 0);
            if (cheatButton)
            {
                cheatButton.SetActive(false);
            }
        }
    }
}
