/*
 * Drives the main menu canvas. A single instance walks the player from location choice to game
 * mode to character choice, switching panels, the title text and the back button, and remembers
 * the chosen location. It shows the coin balance read from PlayerPrefsHelper and handles the
 * no-ads purchase. It reacts to purchase, reward and network events from other components through
 * static events subscribed in OnEnable and removed in OnDisable. A cooldown stored in prefs as a
 * start time blocks the reward-ads offer; while it lasts, a coroutine counts down once per
 * real-time second, and at the end it clears the block and raises TimeIsUp, which re-runs
 * ReCalculate.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CanvasController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it holds the most recently awakened controller.
    /// </summary>
    public static CanvasController instance;

    /// <summary>
    /// Current step of the menu flow; Back only acts when it is Choosemode or ChooseCharacter.
    /// </summary>
    [Header("Menu State")]
    public State MenuState;

    public enum State
    {
        main,
        shop,
        achieves,
        settings,
        freerun,
        Chooselocation,
        Choosemode,
        ChooseCharacter
    }

    [Header("MenuHeader")]
    public Text PanelName;

    [Header("MainPanels")]
    public Transform PanelTop;
    public Transform PanelMain;
    public Transform PanelBottom;


    [Header("Freerun Locations")]
    public Transform PanelFreerunLocations;

    [Header("Freerun Location Constraction Modes")]
    public Transform PanelFreerunConstractionModes;
    public Transform PanelFreerunConstractionModes2;

    [Header("Shop")]
    public GameObject PanelShop;
    public GameObject buttonShop;

    [Header("Freerun characters")]
    public Transform PanelFreerunCharacters;


    [Header("Achieves")]
    public Transform PanelAchieves;

    [Header("Coins")]
    public Text Coins;


    [Header("Settings")]
    public Transform PanelSettings;

    [Header("Buttons")]
    public Transform ButtonBack;
    public Transform ButtonSettings;
    public Transform ButtonNoAds;

    [Header("HandlerText")]
    public Transform HandlerText;
    
    [Header("Colors for Control")]
    public Color activeControlColor;
    private Color inactiveControlColor = Color.white;
    private Color inactiveControlColorBlack = Color.black;

    [Header("RemoveADSPanel")] public GameObject removeADSPanel;

    [HideInInspector] public EnergyTimerControllerCanvas currentETCC;

    /// <summary>
    /// Kept from ShowFreerunConstraction so that going back from character choice can reopen the
    /// mode panel for the same location.
    /// </summary>
    private int LocationIndex;

    #region RewardADS Methods

    [Header("NoAds Block Preferences")] private bool isNoAdsBlocked;
    [Header("NoAds Message Object")] [SerializeField] private GameObject noAdsMessageObject;
    [Header("NoAds Timer Object")] [SerializeField] private GameObject noAdsTimerObject;
    [Header("NoAds Timer")] [SerializeField] private Text noAdsTimer;
    [Header("Get Coins Button")] [SerializeField] private GameObject getcoinsButton;

    /// <summary>
    /// Start of the no-ads block as read from prefs, and the moment of the last expiry check.
    /// </summary>
    private DateTime startDate,
        now;

    private TimeSpan elapsed,
        ActivationPeriodSpan;

    /// <summary>
    /// Block length in seconds: 86400 is 24 hours. It is replaced by CustomeBalance.NoADSTime when
    /// that balance object exists.
    /// </summary>
    private ProtectedInt ActivationPeriod = 86400;

    /// <summary>
    /// Whole seconds since the block start, as of the last expiry check.
    /// </summary>
    private long timeSeconds = 0;

    //Таймер
    private bool ticking = false;

    #endregion

    #region Delegates and events

    public delegate void BackToModeEvent();

    /// <summary>
    /// Every static event starts with an empty delegate, so raising it with no subscribers does not
    /// throw a NullReferenceException.
    /// </summary>
    public static event BackToModeEvent BackToModeCheck = delegate { };
        
    public delegate void CheatEvent();

    public static event CheatEvent CheckCheat = delegate { };
        
    public delegate void RestoreEvent(int id);

    public static event RestoreEvent Restore = delegate(int a) { };
        
    public delegate void ChangeStateEvent(State _state);

    public static event ChangeStateEvent ChangeState = delegate(State a) { };

    public delegate void TimeUpEvent();
    /// <summary>
    /// Raised by Timer when the block runs out; this controller listens to it itself through
    /// ReCalculate.
    /// </summary>
    public static event TimeUpEvent TimeIsUp = delegate { };
    #endregion


    #region MonoBehaviourMethods

    /// <summary>
    /// Each handler added here must be removed in UnSubscribe, because the events are static and
    /// would otherwise keep a reference to this controller.
    /// </summary>
    void Subscribe()
    {
        AdsManager.CrossEvent += RemoveAds;
        ChooseFRMode.PurchaseModeCheck += ViewCoins;
        ButtonInapp.BuyMoneyCheck += ViewCoins;
        RoulettePanel.SetScore += RefreshCoins;
        GetCoinsElement.RewardDone += RefreshCoinsDelay;
        // Lets the end of the countdown refresh the blocked flag and the visibility of the button
        // and the timer.
        TimeIsUp += ReCalculate;

        ButtonInapp.NoInetCheck += ShowNoNetPanel;
        
        CustomeIAP.SuccessPurchase += UnityIAPShopSecond_BuyInapp;
    }

    void UnSubscribe()
    {
        AdsManager.CrossEvent -= RemoveAds;
        ChooseFRMode.PurchaseModeCheck -= ViewCoins;
        ButtonInapp.BuyMoneyCheck -= ViewCoins;
        RoulettePanel.SetScore -= RefreshCoins;
        GetCoinsElement.RewardDone -= RefreshCoinsDelay;
        TimeIsUp -= ReCalculate;
        
        ButtonInapp.NoInetCheck -= ShowNoNetPanel;
        
        CustomeIAP.SuccessPurchase -= UnityIAPShopSecond_BuyInapp;

    }


    /// <summary>
    /// The restore check is polled every second, the first time after half a second, for as long as
    /// the object is enabled.
    /// </summary>
    void OnEnable()
    {
        Subscribe();
        
        InvokeRepeating("CheckRestore", 0.5f, 1f);
    }
    void OnDisable()
    {
        UnSubscribe();
        
        if (IsInvoking("CheckRestore"))
        {
            CancelInvoke("CheckRestore");
        }

    }

    /// <summary>
    /// Runs before Start, so the panels and the no-ads state are set up before Initialization shows
    /// the coins.
    /// </summary>
    private void Awake()
    {

        instance = this;
        StartPreferences();
    }

    void Start()
    {
        Initialization();
        // Polls the no-ads purchase flag every two seconds, starting at once, so the layout
        // follows the flag whenever it turns to 1.
        InvokeRepeating("CheckInappBought", 0.0f, 2f);
    }

    private void InitRewardButtonElements() //вызов функций отвечающих за блокировку рекламы, таймер и кнопку
    {
        // When no balance object exists, the 86400 default stays.
        if (CustomeBalance.instance)
        {
            ActivationPeriod = CustomeBalance.NoADSTime;
        }

        // Must be set before ReCalculate, because Timer subtracts the elapsed time from this span.
        ActivationPeriodSpan = TimeSpan.FromSeconds(ActivationPeriod);

        ReCalculate();
    }

    /// <summary>
    /// Order matters: the blocked flag must be recomputed before CheckNoAdsButton and Init_Timer
    /// read it.
    /// </summary>
    public void ReCalculate()
    {
        Init_BlockedByTimer(); //проверка были ли выходы на банер
        CheckNoAdsButton();
        Init_Timer(); // запуск таймера
    }

    private void Init_BlockedByTimer() //проверка статуса блокировки баннера
    {
        if (PlayerPrefsHelper.HasKey("NoAdsBlockStartTime")) //когда то выходили на банер из этого меню если было такое тглавно
        {
            // Convert.ToDateTime parses the stored string with the current culture's date format.
            startDate = Convert.ToDateTime(
                PlayerPrefsHelper.GetString("NoAdsBlockStartTime", String.Empty)); //смотрим во столько выхвал был открыт


            // Expired blocks are cleared here, so a stale start time does not survive a check.
            if (isActivationPeriodOver()) //если уже были вне меню
            {
                isNoAdsBlocked = false; // необходимо вернуть банер

                Clear();
            }
            else //если еще в игре
            {
                isNoAdsBlocked = true; //не трогать банер 
            }
        }
        else //если не было выходов, то разрешить  банер
        {
            isNoAdsBlocked = false;
        }
    }

    private void Clear() // возвращаем все к исходному состоянию, когда время блокировки ушло 
    {
        PlayerPrefsHelper.DeleteKey("NoAdsBlockStartTime"); //убираем время при котором ходили
        AdsManager.blockInterstitial = false; //снимаем ограничения с банера 
        PlayerPrefsHelper.SetInt("ADSRewardCount", 0); //убираем счетчик когда сажали на банер
    }

    /// <summary>
    /// The test is strictly greater: with a period of 86400, exactly 86400 elapsed seconds still
    /// count as blocked, while 86401 do not.
    /// </summary>
    private bool isActivationPeriodOver() //апдейтит время кол-во секунд, которые проходят, затем кладем в елполс
    {
        now = DateTime.Now;
        elapsed = now.Subtract(startDate);
        timeSeconds = (long) DateTime.Now.Subtract(startDate).TotalSeconds;
        if (timeSeconds > ActivationPeriod) //если время проверки уже вышло, то ложим время
            return true;
        return false;
    }

    private void Init_Timer() //считаем сколько итаков нужно для запуска таймера и запуск
    {
        // ticking stays true across all the chained Timer coroutines, so a second ReCalculate call
        // does not start a parallel countdown.
        if (ticking) //если котирока уже запущенна, то отменяем другие корутины
            return;

        if (isNoAdsBlocked) //если у нас есть блокировка баннера у игрока нет доступа к нечму пока не истечет блокировка 
        {
            noAdsTimerObject.SetActive(true);
            StartCoroutine(Timer()); //запускаем корутину
        }
        else
        {
            noAdsTimerObject.SetActive(false);
        }
    }

    /// <summary>
    /// Each pass shows the remaining time, waits one real-time second and starts a fresh Timer
    /// coroutine. WaitForSecondsRealtime keeps counting even when Time.timeScale is zero.
    /// </summary>
    IEnumerator Timer()
    {
        ticking = true;

        timeSeconds++;

        elapsed = DateTime.Now.Subtract(startDate);
        TimeSpan toAdd = TimeSpan.FromSeconds(1);

        elapsed.Add(-toAdd);

        // Remaining time is the period minus the time since the start. For example, a period of
        // 86400 with 23 hours elapsed leaves 1 hour, shown as 01:00:00.
        elapsed = ActivationPeriodSpan.Subtract(elapsed);

        // Only the hours, minutes and seconds are formatted; a Days part would not appear.
        string formatString = string.Format("{0:D2}:{1:D2}:{2:D2}", elapsed.Hours, elapsed.Minutes, elapsed.Seconds);

        noAdsTimer.text = string.Empty + formatString;

        if (elapsed.TotalSeconds > 0) //если все еще есть блокировка
        {
            yield return new WaitForSecondsRealtime(1f);
            StartCoroutine(Timer());
        }
        else
        {
            // Order: Clear deletes the start time, then TimeIsUp runs ReCalculate, which finds no
            // key, unblocks and shows the message. Init_Timer returns early there, because ticking
            // is only reset afterwards.
            Clear();
            TimeIsUp();
            StopCoroutine(Timer());
            ticking = false;
         
            noAdsTimerObject.SetActive(false);
            yield return true;
        }
    }

    /// <summary>
    /// The timer and the message are shown one at a time: the countdown while blocked, the offer
    /// message otherwise.
    /// </summary>
    public void CheckNoAdsButton()
    {
        if (isNoAdsBlocked) //если заблокирована реклама показать таймер и скрыть кнопку 
        {
            noAdsTimerObject.SetActive(true);
            noAdsMessageObject.SetActive(false);
        }
        else //иначе наоборот 
        {
            noAdsTimerObject.SetActive(false);
            noAdsMessageObject.SetActive(true); 
        }
    }

    #endregion


    #region Methods

    private void StartPreferences()
    {
        // The menu always opens on location choice, whatever state was set in the Inspector.
        MenuState = State.Chooselocation;
        PanelName.text = Localizator.Localize("[parkour_23]");
        //Показ панелей
        PanelTop.gameObject.SetActive(true);
        PanelMain.gameObject.SetActive(true);
        PanelBottom.gameObject.SetActive(true);
        PanelAchieves.gameObject.SetActive(false);
        PanelSettings.gameObject.SetActive(false);
        PanelShop.SetActive(false);
        ButtonSettings.gameObject.SetActive(true);
        // In the "pro" payment build, the free-coins button and the shop button are hidden.
        if (AMConfigsParser.AMBuildParamsInside.payment == "pro")
        {
            getcoinsButton.SetActive(false);
            buttonShop.SetActive(false);
        }
        ShowFreeRun(); //показ окна выбора локаций
        InitRewardButtonElements();
    }

    private void Initialization()
    {
        Coins.text = string.Empty + PlayerPrefsHelper.GetInt("PayScores", 0);
    }

    /// <summary>
    /// The reward amount is ignored; the balance is re-read from prefs one second later.
    /// </summary>
    private void RefreshCoinsDelay(int empty)
    {
        Invoke("RefreshCoins", 1f);
    }

    private void RefreshCoins()
    {
        Coins.text = string.Empty + PlayerPrefsHelper.GetInt("PayScores", 0);
    }
    
    /// <summary>
    /// Reads PayScores, subtracts the cost, writes it back and then shows the stored value.
    /// </summary>
    public void CoinsDecrement(int cost)
    {
        PlayerPrefsHelper.SetInt("PayScores", PlayerPrefsHelper.GetInt("PayScores", 0) - cost);
        Coins.text = string.Empty + PlayerPrefsHelper.GetInt("PayScores", 0);
    }

    public void ViewCoins()
    {
        Coins.text = string.Empty + PlayerPrefsHelper.GetInt("PayScores", 0);
    }

    /// <summary>
    /// Once NoAds is 1, hides the no-ads button and moves the shop button and the handler text to
    /// fixed local positions. Repeating this every two seconds has no further effect.
    /// </summary>
    void CheckInappBought()
    {
        if (PlayerPrefsHelper.GetInt("NoAds",0) == 1) //если куплен ноадс
        {
            ButtonNoAds.gameObject.SetActive(false); //убрать кнопку ноадс
            buttonShop.GetComponent<RectTransform>().localPosition = new Vector3(390, 4, 0);
            HandlerText.GetComponent<RectTransform>().localPosition = new Vector3(120, 4, 0);
        }
    }

    public void ShowNoNetPanel()
    {
        PanelManager.instance.OpenCooperativePanel(PanelID.NoInternetScreen);
    }
    public void CloseNoNetPanel()
    {
        PanelManager.instance.ClosePanel(PanelID.NoInternetScreen);
    }

    public void ShowSettings()
    {
        CheckCheat();
        PanelSettings.gameObject.SetActive(true);
        Analytics.Menu_Settings();
    }

    public void CloseSettings()
    {
        PanelSettings.gameObject.SetActive(false);
    }

    public void ShowFreeRun()
    {
        LevelSelect.GameMode = "FreeRun"; //устанавливаем мод игры - бег на время
        MenuState = State.Chooselocation; //обновляем переменную позиции в меню
        PanelName.text = Localizator.Localize("[select_location]"); //обновляем заголовок
        PanelFreerunCharacters.gameObject.SetActive(false);
        PanelFreerunConstractionModes.gameObject.SetActive(false);
        PanelFreerunConstractionModes2.gameObject.SetActive(false);
        PanelFreerunLocations.gameObject.SetActive(true);
        ButtonBack.gameObject.SetActive(false);
    }

    public void ShowFreerunConstraction(int locationIndex) //показать режимы бега, вызывается когда выбрали локацию
    {
        MenuState = State.Choosemode;
        PanelName.text = Localizator.Localize("[Game Mode]");
        BackToModeCheck();
        LocationIndex = locationIndex;
        PlayerPrefsHelper.SetInt("ChosenLocation", locationIndex);
        // Locations 0, 1 and 2 all open the same mode panel. Any other index still updates the
        // title, state, saved location and back button, but leaves the panels as they were.
        switch (locationIndex)
        {
            case 0:
                PanelFreerunConstractionModes.gameObject.SetActive(true);
                PanelFreerunLocations.gameObject.SetActive(false);
                break;
            case 1:
                PanelFreerunConstractionModes.gameObject.SetActive(true);
                PanelFreerunLocations.gameObject.SetActive(false);
                break;
            case 2:
                PanelFreerunConstractionModes.gameObject.SetActive(true);
                PanelFreerunLocations.gameObject.SetActive(false);
                break;
        }
        ButtonBack.gameObject.SetActive(true);
    }

    public void ShowFreerunCharacters() //показать выбор персонажей, вызывается когда выбрали режим бега
    {
        MenuState = State.ChooseCharacter;
        PanelName.text = Localizator.Localize("[selectcharacter]");
        BackToModeCheck();
        PanelFreerunCharacters.gameObject.SetActive(true);
        PanelFreerunConstractionModes.gameObject.SetActive(false);
        PanelFreerunConstractionModes2.gameObject.SetActive(false);

        ButtonBack.gameObject.SetActive(true);

        // Only this step raises ChangeState; the other menu moves do not.
        ChangeState(State.ChooseCharacter);
    }

    private void ReturnToChooseModes() //кнопка назад на выбор персонажей
    {
        PanelName.text = Localizator.Localize("[Game Mode]");
        BackToModeCheck();
        PanelFreerunCharacters.gameObject.SetActive(false);
        // Reopens the mode panel for the stored location, which sets the title and state again and
        // re-saves ChosenLocation.
        ShowFreerunConstraction(LocationIndex); //вернули на выбор режима игры

        ButtonBack.gameObject.SetActive(true);
    }

    private void ReturnToChooseLocations() //кнопка назад на выбор режима игры
    {
        ShowFreeRun();
    }
    
    /// <summary>
    /// Other states do nothing; ShowFreeRun also hides the back button on location choice.
    /// </summary>
    public void Back()
    {
        if (MenuState == State.Choosemode)
        {
            ReturnToChooseLocations();
        }

        else if (MenuState == State.ChooseCharacter)
        {
            ReturnToChooseModes();
        }
    }
    private void UnityIAPShopSecond_BuyInapp(int id, bool isConsumable)
    {
        // Only a non-consumable with id 0 counts as the no-ads purchase here.
        if (!isConsumable && id == 0)
        {
            RemoveAdsComplete();
        }
    }
    
    public void RestorePurchasing()
    {
        // Any other reachability, including NotReachable, opens the no-internet panel instead.
        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork ||
            Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            CustomeIAP.instance.RestorePurchasing();
        }
        else
        {
            ShowNoNetPanel();
        }
    }

    /// <summary>
    /// Handler for AdsManager.CrossEvent. It checks the connection first: Success then requests
    /// purchase 8 as a non-consumable tagged "Cross", and Fail opens the no-internet panel.
    /// </summary>
    public void RemoveAds()
    {
        InternetManager.instance.InternetRequest(Success, Fail);
    }

    void Success()
    {
        CustomeIAP.instance.BuyRequest(8,false, "Cross");
                
    }
    void Fail()
    {
        ShowNoNetPanel();
    }
        
    /// <summary>
    /// This overload stores NoAds = 1 and disables the banner, so the CheckInappBought call at its
    /// end also moves the handler text.
    /// </summary>
    public void RemoveAdsComplete(PELLATORItemBase temp)
    {
        SoundPlayer.Instance.Play("menu_buy", 1f);
        PlayerPrefsHelper.SetInt("NoAds", 1);
        AMEvents.Ad.Banner.DisableAd();
        ButtonNoAds.gameObject.SetActive(false);
        buttonShop.GetComponent<RectTransform>().localPosition = new Vector3(390, 4, 0);
        CheckInappBought();
    }

    /// <summary>
    /// Unlike the other overload, this one does not write NoAds, so CheckInappBought only moves the
    /// handler text if the flag is already 1.
    /// </summary>
    public void RemoveAdsComplete()
    {
        SoundPlayer.Instance.Play("menu_buy", 1f);
        ButtonNoAds.gameObject.SetActive(false);
        buttonShop.GetComponent<RectTransform>().localPosition = new Vector3(390, 4, 0);
        if (removeADSPanel.activeSelf)
        {
            removeADSPanel.SetActive(false);
        }

        CheckInappBought();
    }


    public void BuyFail(PELLATORItemBase temp)
    {
        AdsManager.instance.ShowUsualAds();
    }
        
        

    /// <summary>
    /// Called every second while the object is enabled; does nothing when no purchase instance
    /// exists.
    /// </summary>
    void CheckRestore()
    {
        if (CustomeIAP.instance)
        {
            CustomeIAP.instance.RestorePurchasingPrefs();
        }
    }
    #endregion

    #region RewardAds

    public void OpenRewardADSPanel()
    {
        // The offer panel opens only outside the cooldown.
        if (!isNoAdsBlocked) 
        {
            removeADSPanel.SetActive(true);
        }
    }

    #endregion

    private void MusicOff()
    {
        if (MusicPlayer.Instance != null)
        {
            MusicPlayer.Instance.Volume = 0;
            if (MusicPlayer.Instance.GetComponentInChildren<AudioSource>() != null)
            {
                MusicPlayer.Instance.GetComponentInChildren<AudioSource>().volume = 0;
            }
        }
    }

    /// <summary>
    /// Music plays at 0.7 of the user volume; for example, MusicVolume 0.5 gives an AudioSource
    /// volume of 0.35.
    /// </summary>
    private void MusicOn()
    {
        if (MusicPlayer.Instance != null)
        {
            MusicPlayer.Instance.Volume = 0.7f;
            if (MusicPlayer.Instance.GetComponentInChildren<AudioSource>() != null)
            {
                MusicPlayer.Instance.GetComponentInChildren<AudioSource>().Play();
                MusicPlayer.Instance.GetComponentInChildren<AudioSource>().volume = UserSettings.MusicVolume * MusicPlayer.Instance.Volume;
            }
        }
    }

    public void OpenShop()
    {
        // The click sound is optional; the shop still opens and is logged without a SoundPlayer.
        if (SoundPlayer.Instance != null)
        {
            SoundPlayer.Instance.PlayClick();
        }
        PanelShop.SetActive(true);
        Analytics.Menu_Shop();
    }

    public void OpenAchievement()
    {
        Analytics.Menu_Achive();
    }

    public void OpenSettings()
    {
        Analytics.Menu_Settings();
    }

    public void OpenNoAds()
    {
        Analytics.Menu_NoAds();
    }

    public void OpenFreeCoins()
    {
        Analytics.Menu_FreeCoins();
    }

    public void Open_NoAds_BuyForMoney()
    {
        Analytics.Menu_NoAds_BuyForMoney();
    }

    public void Open_Upgrade()
    {
        Analytics.Menu_Choose_Character("Upgrade");
    }

    public void Open_CharSwitch()
    {
        Analytics.Menu_Choose_Character("CharSwitch");
    }

    public void Open_Choose_Character_BuyForMoney()
    {
        Analytics.Menu_Choose_Character_BuyForMoney();
    }
}
