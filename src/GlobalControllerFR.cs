/*
 * Runs the in-level game flow as one state machine: the private state property applies each
 * GlobalControllerFRState by switching UI panels, saving and restoring Time.timeScale, and raising
 * the static Controlable and ChangeState events. Escape presses from Update, UI button handlers,
 * window focus loss and settings-panel events all feed into that setter, and OnEscapeClick maps
 * the current state to the next one. Awake makes the first instance the shared Instance and wires
 * it to SettingsPanelFR and FREERUN_GAME events. Start then enters Normal and lays out the
 * on-screen controls from saved preferences. The class also drives the rate-us and reward windows,
 * scene loading through CustomLevelLoader, and the left-handed and stick-type control layouts.
 */
using UnityEngine;

public class GlobalControllerFR : MonoBehaviour
{
    /// <summary>
    /// Raised with true when play resumes in Normal and with false on entering Pause, Loss,
    /// Loading, Reward or Waiting; Win and Settings do not raise it. The empty default handler lets
    /// it be invoked with no subscribers.
    /// </summary>
    public delegate void ControlableEvent(bool controlable);
    public static event ControlableEvent Controlable = (bool a) => { };

    /// <summary>
    /// Set by the first instance to run Awake; any later instance removes its own component instead
    /// of replacing this reference.
    /// </summary>
    public static GlobalControllerFR Instance;

    public enum GlobalControllerFRState
    {
        Normal,
        Pause,
        Win,
        Loss,
        Loading,
        Reward,
        Waiting,
        Settings
    }

    /// <summary>
    /// Backing value for the state property; assigning st directly skips every side effect in the
    /// setter.
    /// </summary>
    GlobalControllerFRState st = GlobalControllerFRState.Normal;

    public bool DebugMode = false;

    public bool AutoResume = false;

    public GameObject winFR;
    public GameObject lossFR;

    public GameObject interfacePanel;
    public GameObject globalBackground;

    public GameObject pausePanel;
    public GameObject settingsPanel;

    /// <summary>
    /// Scene build index used by OnNextLevelButton_Click when NextLevelName is empty; Start sets it
    /// to the current index plus one when NMenu.AutoUnlock is on.
    /// </summary>
    int _nextLevel = 0;

    [Header("Rate us")]
    public GameObject rateUsWindow;
    public TweenAlphaCanvas[] rateUsStars;

    public GameObject openURLWindow;

    /// <summary>
    /// Filled only by _OpenURLWindow, so GoToURL opens whatever that call chose.
    /// </summary>
    private string marketUrl;

    public string URLGoogle;
    public string URLAmazon;
    public string URLIos;

    /// <summary>
    /// Control transforms mirrored by LeftRightChange and raised by UpControlForBigBanner;
    /// ActiveControl indexes rightControl[0] and [1], so rightControl needs at least two entries.
    /// </summary>
    [Header("LeftHanded")]
    public Transform[] leftControl;
    public Transform[] rightControl;

    #region Reward

    [Header("Reward")]
    [SerializeField]
    private GameObject rewardPanel;
    [SerializeField]
    private GameObject TimerLogo;
    [SerializeField]
    private GameObject LifeLogo;

    #endregion

    [Header("Other")]
   
    public GameObject whiteScreen;

    public GameObject pauseButton;

    [Header("Basic")]
    public bool UseKeyboardEvents = true;

    [Header("Parameters")]
    public float winTimeScale = .5f;
    public float lossTimeScale = .5f;

    [Header("Pause Events")]
    public bool EventAppPause = true;
    public bool UnityAppPause = true;
    public bool EditorPause = true;
    public bool BannerClickPause = true;
    public bool FullscreenShowPause = true;

    /// <summary>
    /// Time scale to return to when the state becomes Normal; starts at 1 and is overwritten on
    /// entering Pause (unless coming from Settings), on entering Reward, and on entering Waiting
    /// (unless coming from Pause or Settings).
    /// </summary>
    float cachedTimeScale = 1;

    string _nextLevelName = string.Empty;

    public string LevelMode = "Standard";

    //force pause
    float force_pause_time = 1.5f;

    /// <summary>
    /// Every state change goes through this setter: it keeps the previous state, stores the new
    /// one, then runs the matching case. Only Normal, Pause, Waiting and Settings raise
    /// ChangeState; Win, Loss, Loading and Reward do not.
    /// </summary>
    GlobalControllerFRState state
    {
        get
        {
            return st;
        }
        set
        {
            GlobalControllerFRState old = st;
            if (DebugMode)
                CDebug.Log("Change NGameMenu State to " + value + " (from " + st + ")");
            st = value;
            switch (st)
            {
                case GlobalControllerFRState.Normal: //выход из паузы
                    ChangeCursorVisible(false);

                    // Only the CancelInvoke depends on the previous state; the time scale on the
                    // next line is restored on every entry to Normal.
                    if (old == GlobalControllerFRState.Pause || old == GlobalControllerFRState.Waiting)
                        CancelInvoke("ForcePause");
                        UnityEngine.Time.timeScale = cachedTimeScale;

                    if (DebugMode)
                        CDebug.Log("TimeScale changed to " + Time.timeScale);

                    ShowNormal();
                    
                    Controlable(true);
                    ChangeState(GlobalControllerFRState.Normal);

                    break;
                case GlobalControllerFRState.Pause: //на паузу
                    ChangeCursorVisible(true);

                    // Coming back from Settings the scale is already 0, so the value saved before
                    // the first pause is kept: play at 1, Pause caches 1, open Settings, back to
                    // Pause still holds 1, and the next Normal restores 1. The scale is set to 0
                    // on every entry to Pause.
                    if (old != GlobalControllerFRState.Settings)
                        cachedTimeScale = Time.timeScale;
                        Time.timeScale = 0f;

                    if (DebugMode)
                        CDebug.Log("TimeScale changed to " + Time.timeScale);

                    ShowPause();

                    Controlable(false);
                    ChangeState(GlobalControllerFRState.Pause);

                    break;
                case GlobalControllerFRState.Win://уровень пройден
                    // Win only swaps panels; it neither changes the time scale nor raises
                    // Controlable or ChangeState.
                    ChangeCursorVisible(true);

                    ShowWin();

                    break;
                case GlobalControllerFRState.Loss://уровень провален


                    ChangeCursorVisible(true);

                    ShowLoss();

                    Controlable(false);

                    break;
                case GlobalControllerFRState.Loading://загрузка нового окна

                    // Loading freezes time but leaves cachedTimeScale as it was.
                    UnityEngine.Time.timeScale = 0;

                    ShowLoading();

                    Controlable(false);

                    break;
                case GlobalControllerFRState.Reward:
                    ChangeCursorVisible(true);

                    // Reward saves the current scale but does not zero it, so play keeps its speed
                    // behind the reward panel.
                    cachedTimeScale = Time.timeScale;
                    ShowReward();

                    Controlable(false);

                    break;
                case GlobalControllerFRState.Waiting://панелька ожидания

                    ChangeCursorVisible(true);

                    // Waiting caches and then zeros the scale. A later Normal restores the cached
                    // value. Coming from the paused menu, the scale is already 0, so the cache
                    // kept by Pause stays.
                    if (old != GlobalControllerFRState.Pause && old != GlobalControllerFRState.Settings)
                        cachedTimeScale = Time.timeScale;
                    UnityEngine.Time.timeScale = 0;

                    // Leaving Pause for Waiting also cancels a pending invoke of ForcePause.
                    if (old == GlobalControllerFRState.Pause)
                        CancelInvoke("ForcePause");

                    Controlable(false);

                    // Waiting only hides the in-game interface; no panel is shown in this case.
                    interfacePanel.SetActive(false);
                    
                    ChangeState(GlobalControllerFRState.Waiting);

                    break;
                case GlobalControllerFRState.Settings://панелька настроек
                    ChangeCursorVisible(true);

                    // Settings keeps the time scale as found, which is 0 when it is entered from
                    // Pause through OnSettingsPanel.
                    ChangeState(GlobalControllerFRState.Settings);

                    break;
                default:
                    break;
            }
        }
    }

    public delegate void ChangeStateEvent(GlobalControllerFRState _state);
    /// <summary>
    /// Raised with the new state by the setter cases listed on the state property; the empty
    /// default handler lets it fire without listeners.
    /// </summary>
    public static event ChangeStateEvent ChangeState = (GlobalControllerFRState _state) => { };

    /// <summary>
    /// Sets the time scale to 0 without touching state or cachedTimeScale.
    /// </summary>
    void ToPause()
    {
        UnityEngine.Time.timeScale = 0;
    }



    /// <summary>
    /// Read-only view; other code changes the state through the public button and event handlers.
    /// </summary>
    public GlobalControllerFRState State
    {
        get { return state; }
    }

    /// <summary>
    /// The setter stores only indices that CanStreamedLevelBeLoaded accepts; otherwise it logs an
    /// error and keeps the previous value.
    /// </summary>
    public int NextLevel
    {
        get { return _nextLevel; }
        set
        {
            if (Application.CanStreamedLevelBeLoaded(value))
                _nextLevel = value;
            else
                CDebug.LogError(string.Format("Level {0} not found!", value));
        }
    }

    public string NextLevelName {
        get { return _nextLevelName; }
        set
        {
            // An empty string always clears the name, which makes OnNextLevelButton_Click fall
            // back to NextLevel; a non-empty name is stored only if loadable, else the old name
            // stays.
            if (value != string.Empty)
            {
                if (Application.CanStreamedLevelBeLoaded(value))
                    _nextLevelName = value;
                else
                    CDebug.LogError(string.Format("Level {0} not found!", value));
            }
            else
                _nextLevelName = string.Empty;
        }
    }

    /// <summary>
    /// True only in the Windows or macOS editor or player; every other platform gives false.
    /// </summary>
    public bool IsStandalone
    {
        get
        {
            bool r =
                Application.platform == RuntimePlatform.WindowsEditor ||
                Application.platform == RuntimePlatform.WindowsPlayer ||
                Application.platform == RuntimePlatform.OSXEditor ||
                Application.platform == RuntimePlatform.OSXPlayer;
            return r;
        }
    }


    //late creation

    void OnEnable()
    {
        SubscribeOnEnable();
    }

    void OnDisable()
    {
        UnsubscribeOnDisable();
    }

    void SubscribeOnEnable()
    {
        
    }

    void UnsubscribeOnDisable()
    {
        
    }

    //awake creation

    void Awake()
    {
        // Only the first instance subscribes and checks the loader's banner flags; a later one
        // destroys this component, not its GameObject, and still runs the lines after the if.
        if (Instance == null)
        {
            Instance = this;
            Subscribe();


            CheckBannerFromLoading();
        }
        else
        {
            Destroy(this);
        }

		whiteScreen.SetActive(true);

        // On tablets with NoAds unset (0), the controls are shifted up to leave room for a larger
        // banner.
        if (PlayerPrefsHelper.GetInt("NoAds", 0) == 0 && DeviceInfo.IsTablet)
        {
            UpControlForBigBanner();
        }
    }

    void UpControlForBigBanner()
    {
        // Adds 60 to the world y of every left and right control; a control at y 100 moves to 160.
        for (int i = 0; i < leftControl.Length; i++)
        {
            leftControl[i].position = new Vector3(leftControl[i].position.x, leftControl[i].position.y + 60, leftControl[i].position.z);
        }

        for (int g = 0; g < rightControl.Length; g++)
        {
            rightControl[g].position = new Vector3(rightControl[g].position.x, rightControl[g].position.y + 60, rightControl[g].position.z);
        }
    }

    void OnDestroy()
    {
        // Runs for every instance; removing a handler that was never added leaves a C# event
        // unchanged.
        Unsubscribe();
    }

    void OnApplicationFocus(bool status)
    {
        if (!status)
        {
            // Reacts only to losing focus, and the pause is skipped while the BeggarScreen,
            // NoInternetScreen or NextRoundScreen panel is open.
            if (UnityAppPause || (Application.isEditor && EditorPause))
            {
    
                if (!PanelManager.instance.containPanelID(PanelID.BeggarScreen) && !PanelManager.instance.containPanelID(PanelID.NoInternetScreen) && !PanelManager.instance.containPanelID(PanelID.NextRoundScreen))
                {
                    ForcePause();                    
                }
            }
        }
    }

    public delegate void LeftRightChangeEvent();
    public static event LeftRightChangeEvent ChangeLeftRightControl = () => { };

    public delegate void ControlTypeEvent();
    public static event ControlTypeEvent CheckControlType = () => { };

    /// <summary>
    /// Raised by CloseRateUs and LaterRateUs before the rate-us window is hidden.
    /// </summary>
    public delegate void WinLoseEvent();
    public static event WinLoseEvent CloseRateUsCheck = () => { };

    public delegate void PlayRewardEvent();
    public static event PlayRewardEvent PlayRewardCheck = () => { };

    /// <summary>
    /// Raised by CloseRewardWindow, which OnReward calls whenever the reward panel is not to be
    /// opened.
    /// </summary>
    public delegate void CloseRewardWindowEvent();
    public static event CloseRewardWindowEvent CloseRewardWindowCheck = () => { };

    /// <summary>
    /// Closing settings returns to the pause menu, left/right and control-type changes re-lay the
    /// controls, and a rate-us request opens its window.
    /// </summary>
    void Subscribe()
    {
        SettingsPanelFR.CloseSettingsChanged += OffSettingsPanel;
        SettingsPanelFR.CheckLeftRightControl += ChangeLeftHanded;
        SettingsPanelFR.CheckControl += ChangeControl;

        FREERUN_GAME.RateUsCheck += OpenRateUsWindow;
    }

    void Unsubscribe()
    {
        SettingsPanelFR.CloseSettingsChanged -= OffSettingsPanel;
        SettingsPanelFR.CheckLeftRightControl -= ChangeLeftHanded;
        SettingsPanelFR.CheckControl -= ChangeControl;

        FREERUN_GAME.RateUsCheck -= OpenRateUsWindow;
    }

    void ChangeCursorVisible(bool active)
    {
    }


    /// <summary>
    /// Swaps the pause panel for settings; the time scale stays 0 because the Settings case leaves
    /// it alone.
    /// </summary>
    public void OnSettingsPanel()
    {
        pausePanel.SetActive(false);
        settingsPanel.SetActive(true);

        state = GlobalControllerFRState.Settings;
    }

    /// <summary>
    /// Reached from the settings close event and from Escape; since the previous state is Settings,
    /// the Pause case keeps cachedTimeScale.
    /// </summary>
    public void OffSettingsPanel()
    {
        pausePanel.SetActive(true);
        settingsPanel.SetActive(false);

        state = GlobalControllerFRState.Pause;
    }

    //force pause
    bool force_pause = false;
    /// <summary>
    /// Seconds counted by UpdateForcePause since ForcePause set the flag.
    /// </summary>
    float force_pause_timer = .0f;

    void HandlePauseEvent()
    {
        if (DebugMode)
        {
            CDebug.Log("Handle Pause Event");
        }
    }

    /// <summary>
    /// Undoes only a pause that ForcePause started; a pause the player chose stays in place.
    /// </summary>
    void HandleResumeEvent()
    {
        if (DebugMode)
        {
            CDebug.Log("Handle Resume Event");
        }
        if (force_pause)
            ForceResume();
    }

    //banner
    bool app_pause = false;

    /// <summary>
    /// Copies the loader's AppPause flag and, when the loader asked for a pause, clears NeedPause
    /// through HandleBannerFromLoading so it is handled once.
    /// </summary>
    void CheckBannerFromLoading()
    {
        app_pause = CustomLevelLoader.AppPause;

        if (CustomLevelLoader.NeedPause)
        {
            HandleBannerFromLoading();
        }
    }

    void HandleBannerFromLoading()
    {
        CustomLevelLoader.NeedPause = false;
        if (DebugMode)
        {
            CDebug.Log("HandleBannerFromLoading");
        }
    }

    void HandleBannerClick()
    {
        if (DebugMode)
        {
            CDebug.Log("HandleBannerClick");
        }
    }

    void HandleInterstitialImpression()
    {
        if (DebugMode)
        {
            CDebug.Log("HandleInterstitialImpression");
        }
    }

    /// <summary>
    /// Acts only from Normal and only while the flag is clear; it sets the flag, resets its timer
    /// and pauses through OnEscapeClick, which maps Normal to Pause.
    /// </summary>
    void ForcePause()
    {
        if (DebugMode)
        {
            CDebug.Log("ForcePause try call");
        }
        if (state == GlobalControllerFRState.Normal && !force_pause)
        {
            if (DebugMode)
            {
                CDebug.Log("ForcePause called");
            }
            force_pause = true;
            force_pause_timer = .0f;
            OnEscapeClick();
        }
    }

    /// <summary>
    /// Needs both Pause and the force flag; OnEscapeClick then maps Pause to Normal, which restores
    /// the cached time scale.
    /// </summary>
    void ForceResume()
    {
        if (DebugMode)
        {
            CDebug.Log("ForceResume try call");
        }
        if (state == GlobalControllerFRState.Pause && force_pause)
        {
            if (DebugMode)
            {
                CDebug.Log("ForceResume called");
            }
            app_pause = false;
            force_pause = false;
            force_pause_timer = .0f;
            OnEscapeClick();
        }
    }

    //start
    void Start()
    {
        // Keeps the screen from dimming during play.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // Sets the index directly, bypassing the loadability check in the NextLevel setter.
        if (NMenu.AutoUnlock)
            _nextLevel = Application.loadedLevel + 1;

        // Entering Normal here restores timeScale from cachedTimeScale (1 at this point), shows
        // the play interface and raises Controlable(true).
        state = GlobalControllerFRState.Normal;

        ActiveControl();

        // Controls start at their scene positions, so one mirroring pass applies the saved
        // left-handed flag.
        if (PlayerPrefsHelper.GetBool("isLeftHanded"))
        {
            LeftRightChange();
        }
    }

    void SetWidgets()
    {
        
    }

    //логика

    void Update()
    {
        // The force-pause timer runs before Escape is read; CheckMusic has no body.
        UpdateForcePause();
        CheckEscape();
        CheckMusic();
    }

    /// <summary>
    /// After force_pause_time (1.5) seconds the flag and app_pause are cleared. Time.deltaTime is
    /// scaled, so while Pause holds the scale at 0 the timer does not advance and the flag stays
    /// until ForceResume clears it.
    /// </summary>
    void UpdateForcePause()
    {
        if (force_pause)
        {
            if (force_pause_timer < force_pause_time)
            {
                force_pause_timer += Time.deltaTime;
            }
            else
            {
                app_pause = false;
                force_pause = false;
            }
        }
    }

    void CheckMusic()
    {
    }

    void CheckEscape()
    {
        // While hidden, Escape is ignored; Hide and HideAll set this flag and Show and ShowAll
        // clear it.
        if (hidden)
            return;
        if (UseKeyboardEvents && Input.GetKeyDown(KeyCode.Escape))
        {
            Debug.LogError("state = " + state);
            OnEscapeClick();
        }
    }

    /// <summary>
    /// Normal goes to Pause, Win or Loss loads the menu, Pause and Waiting resume, Settings returns
    /// to Pause; Loading and Reward ignore Escape.
    /// </summary>
    void OnEscapeClick()
    {
        if (state == GlobalControllerFRState.Normal)
            state = GlobalControllerFRState.Pause;
        else if (state == GlobalControllerFRState.Loss || state == GlobalControllerFRState.Win)
            OnMenuButton_Click();
        else if (state == GlobalControllerFRState.Pause)
            OnPlayBackButton_Click();
        else if (state == GlobalControllerFRState.Waiting)
            OnPlayBackButton_Click();
        else if (state == GlobalControllerFRState.Settings)
        {
            OffSettingsPanel();
            settingsPanel.SetActive(false);
        }
    }

    #region Show

    /// <summary>
    /// Hides the reward, background, pause, win and loss panels and shows the in-game interface;
    /// the settings panel is not touched here.
    /// </summary>
    void ShowNormal()
    {
        Screen.lockCursor = true;
        
        rewardPanel.SetActive(false);
        globalBackground.SetActive(false);
        pausePanel.SetActive(false);
        winFR.SetActive(false);
        lossFR.SetActive(false);
        interfacePanel.SetActive(true);
    }

    void ShowPause()
    {
        Screen.lockCursor = false;
        
        globalBackground.SetActive(true);
        pausePanel.SetActive(true);
        interfacePanel.SetActive(false);
        rewardPanel.SetActive(false);
    }

    void ShowReward()
    {
        Screen.lockCursor = false;

        interfacePanel.SetActive(false);
        globalBackground.SetActive(true);

        rewardPanel.SetActive(true);
    }

    void ShowWin()//показывает панельки выигрыша
    {
        Screen.lockCursor = false;

        interfacePanel.SetActive(false);
        globalBackground.SetActive(false);
        winFR.SetActive(true);
    }

    void ShowLoss()
    {
        Screen.lockCursor = false;

        interfacePanel.SetActive(false);
        globalBackground.SetActive(false);
        lossFR.SetActive(true);
        rewardPanel.SetActive(false);
    }

    void ShowLoading()
    {

    }

    void DisableAllControls(bool enabled = true)
    {
    }

    #endregion

    void LoadNewLevel(string levelName)
    {
        CustomLevelLoader.LoadLevel(levelName);
    }

    /// <summary>
    /// Freezes time and drops control through Loading before asking CustomLevelLoader for the
    /// scene.
    /// </summary>
    public void LoadNextLevel(string levelName)
    {
        state = GlobalControllerFRState.Loading;
        LoadNewLevel(levelName);
    }

    public void OnPauseButton_Click()
    {
        state = GlobalControllerFRState.Pause;
    }

    /// <summary>
    /// The reward panel opens only when CustomeBalance.rewardContinue is set, a rewarded ad is
    /// ready and ChosenMode is not 2; every other case raises CloseRewardWindowCheck instead.
    /// </summary>
    public void OnReward()
    {
        if (CustomeBalance.rewardContinue)
        {
            if (AdsManager.instance.IsRewardReady())
            {
                if (PlayerPrefsHelper.GetInt("ChosenMode", 0) != 2)
                {
                    state = GlobalControllerFRState.Reward;
                }
                else
                {
        
                    CloseRewardWindow();
                }
            }
            else
            {
                
                CloseRewardWindow();
            }
        }
        else
        {
            
            CloseRewardWindow();
        }
    }

    /// <summary>
    /// Unlocks the cursor before the Waiting case runs.
    /// </summary>
    public void OnWaiting()
    {
        Screen.lockCursor = false;
        state = GlobalControllerFRState.Waiting;
    }

    public void OnMenuButton_Click()
    {
        state = GlobalControllerFRState.Loading;
        LoadNewLevel("menu");
    }

    /// <summary>
    /// Reloads the current scene by its name through the same loader.
    /// </summary>
    public void OnRestartButton_Click()
    {
        state = GlobalControllerFRState.Loading;
        CustomLevelLoader.LoadLevel(Application.loadedLevelName);
    }

    public void OnPlayBackButton_Click()
    {
        state = GlobalControllerFRState.Normal;
    }

    public void RepeatMusicOn()
    {
        if (MusicPlayer.Instance.gameObject.GetComponentInChildren<AudioSource>() != null)
        {
            MusicPlayer.Instance.gameObject.GetComponentInChildren<AudioSource>().Play();
        }
    }

    /// <summary>
    /// A non-empty NextLevelName takes priority over the NextLevel index.
    /// </summary>
    public void OnNextLevelButton_Click()
    {
        state = GlobalControllerFRState.Loading;
        if (NextLevelName != string.Empty)
        {
            CustomLevelLoader.LoadLevel(NextLevelName);
        }
        else
        {
            CustomLevelLoader.LoadLevel(NextLevel);
        }
    }

    public void OnWon()
    {
        state = GlobalControllerFRState.Win;
    }

    public void OnLost()
    {
        state = GlobalControllerFRState.Loss;
    }

    bool hidden = false;

    /// <summary>
    /// Hide and HideAll only set the flag that makes CheckEscape ignore Escape.
    /// </summary>
    public void Hide()
    {
        hidden = true;
    }

    public void HideAll()
    {
        hidden = true;
    }

    public void Show()
    {
        hidden = false;
    }

    public void ShowAll()
    {
        hidden = false;
    }

    public void OnClickSound()
    {
        if (SoundPlayer.Instance != null)
        {
            SoundPlayer.Instance.PlayClick();
        }
    }

    public void OpenRateUsWindow()
    {
        if (rateUsWindow)
        {
            rateUsWindow.SetActive(true);
        }
    }

    /// <summary>
    /// Restores the time scale to 1, hides the window and stores RateUs = 1; LaterRateUs does the
    /// same without storing the flag.
    /// </summary>
    void CloseRateUs()
    {
        CloseRateUsCheck();

        UnityEngine.Time.timeScale = 1f;

        if (rateUsWindow)
        {
            rateUsWindow.SetActive(false);
        }

        PlayerPrefsHelper.SetInt("RateUs", 1);
    }

    /// <summary>
    /// Lights the first i stars (i = 3 enables indices 0, 1 and 2), so i must not exceed
    /// rateUsStars.Length, and opens the URL window half a second later.
    /// </summary>
    public void OpenURLWindow(int i)
    {
        Invoke("_OpenURLWindow", .5f);

        for (int r = 1; r < i + 1; r++)
        {
            rateUsStars[r - 1].enabled = true;
        }
    }

    public void _OpenURLWindow()
    {
        openURLWindow.SetActive(true);

        // An app id of 18 selects the Amazon store URL; any other id selects the Google one.
        if (GCCStaticData.CustomeAppID() == 18)
        {
            marketUrl = URLAmazon;
        }
        else
        {
            marketUrl = URLGoogle;
        }
    }

    /// <summary>
    /// Relies on _OpenURLWindow having set marketUrl; stores RateUs = 1 before opening it.
    /// </summary>
    public void GoToURL()
    {
        PlayerPrefsHelper.SetInt("RateUs", 1);

        Application.OpenURL(marketUrl);

        if (rateUsWindow)
        {
            rateUsWindow.SetActive(false);
        }
    }

    public void LaterRateUs()
    {
        CloseRateUsCheck();

        UnityEngine.Time.timeScale = 1f;

        if (rateUsWindow)
        {
            rateUsWindow.SetActive(false);
        }
    }

    

    /// <summary>
    /// A positive i lights i stars and closes the window after half a second; zero or less closes
    /// it at once.
    /// </summary>
    public void NoLongerOpenRateUs(int i)
    {
        if (i > 0)
        {
            Invoke("CloseRateUs", .5f);

            for (int r = 1; r < i + 1; r++)
            {
                rateUsStars[r - 1].enabled = true;
            }
        }
        else
        {
            CloseRateUs();
        }
    }

    void CheckLeftHanded()
    {
    }

    public void ChangeLeftHanded()
    {
        LeftRightChange();
    }

    /// <summary>
    /// Mirrors each control's x across the screen width, so it toggles sides rather than setting
    /// them: with width 1920 an x of 200 becomes 1720, and a second call returns it to 200.
    /// Listeners are told through ChangeLeftRightControl afterwards.
    /// </summary>
    void LeftRightChange()
    {
        if (PlayerPrefsHelper.GetBool("isLeftHanded"))
        {
            for (int i = 0; i < leftControl.Length; i++)
            {
                leftControl[i].position = new Vector3(Screen.width - leftControl[i].position.x, leftControl[i].position.y, leftControl[i].position.z);
            }

            for (int g = 0; g < rightControl.Length; g++)
            {
                rightControl[g].position = new Vector3(Screen.width - rightControl[g].position.x, rightControl[g].position.y, rightControl[g].position.z);
            }
        }
        else
        {
            for (int i = 0; i < leftControl.Length; i++)
            {
                leftControl[i].position = new Vector3(Screen.width - leftControl[i].position.x, leftControl[i].position.y, leftControl[i].position.z);
            }

            for (int g = 0; g < rightControl.Length; g++)
            {
                rightControl[g].position = new Vector3(Screen.width - rightControl[g].position.x, rightControl[g].position.y, rightControl[g].position.z);
            }
        }

        ChangeLeftRightControl();
    }

    /// <summary>
    /// Listeners hear CheckControlType before the stick layout is re-applied.
    /// </summary>
    public void ChangeControl()
    {
        CheckControlType();

        ActiveControl();
    }

    /// <summary>
    /// ControlOption 0 or 1 shows rightControl[0] and hides [1], 2 does the reverse, and any other
    /// value leaves both as they are; ChangeLeftRightControl is raised in every case.
    /// </summary>
    void ActiveControl()
    {
        if (PlayerPrefsHelper.GetInt("ControlOption", 0) == 0)
        {
            ActiveOneStickControl();
        }
        else if (PlayerPrefsHelper.GetInt("ControlOption", 0) == 1)
        {
            _ActiveOneStickControl();
        }
        else if (PlayerPrefsHelper.GetInt("ControlOption", 0) == 2)
        {
            ActiveTwoStickControl();
        }

        ChangeLeftRightControl();
    }

    void ActiveTwoStickControl()
    {
        rightControl[0].gameObject.SetActive(false);
        rightControl[1].gameObject.SetActive(true);
    }

    void _ActiveOneStickControl()
    {
        rightControl[0].gameObject.SetActive(true);
        rightControl[1].gameObject.SetActive(false);
    }

    void ActiveOneStickControl()
    {
        rightControl[0].gameObject.SetActive(true);
        rightControl[1].gameObject.SetActive(false);
    }

    /// <summary>
    /// Zeroes both the player's Volume and its child AudioSource volume; does nothing when no
    /// MusicPlayer exists.
    /// </summary>
    void MusicOff()
    {
        if (MusicPlayer.Instance != null)
        {
            MusicPlayer.Instance.Volume = 0;

            if (MusicPlayer.Instance.gameObject.GetComponentInChildren<AudioSource>() != null)
            {
                MusicPlayer.Instance.gameObject.GetComponentInChildren<AudioSource>().volume = 0;
            }
        }

        
    }

    /// <summary>
    /// Restarts the source at UserSettings.MusicVolume times 0.7; a setting of 0.5 gives 0.35.
    /// </summary>
    void MusicOn()
    {
        if (MusicPlayer.Instance != null)
        {
            MusicPlayer.Instance.Volume = 0.7f;

            if (MusicPlayer.Instance.gameObject.GetComponentInChildren<AudioSource>() != null)
            {
                MusicPlayer.Instance.gameObject.GetComponentInChildren<AudioSource>().Play();
                MusicPlayer.Instance.gameObject.GetComponentInChildren<AudioSource>().volume = UserSettings.MusicVolume * MusicPlayer.Instance.Volume;
            }
        }
    }

    /// <summary>
    /// A positive time shows the life logo, zero or a negative time the timer logo; 12.5 shows
    /// LifeLogo and 0 shows TimerLogo. OnReward then decides whether the panel opens.
    /// </summary>
    public void InitActualRewardWindow(float _currentTime)
    {
        

        if (_currentTime > 0)
        {
            LifeLogo.SetActive(true);
            TimerLogo.SetActive(false);
        }
        else
        {
            LifeLogo.SetActive(false);
            TimerLogo.SetActive(true);
        }

        OnReward();
    }

    /// <summary>
    /// Only brings the music back through MusicOn.
    /// </summary>
    void CloseReward()
    {
        MusicOn();
    }

    /// <summary>
    /// Raises CloseRewardWindowCheck; the reward panel itself is not hidden here.
    /// </summary>
    public void CloseRewardWindow()
    {
        CloseRewardWindowCheck();
    }
}
