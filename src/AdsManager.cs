/*
 * Drives interstitial and rewarded-video ads through the AMEvents ad layer, and limits how often
 * interstitials and the beggar panel may appear. OnEnable subscribes the ad callbacks and seeds
 * the state. Those callbacks refresh the adsReady and rewardReady flags and restart the
 * lastShowAdsTime clock, which CanBeggarShow compares with configSettings.period. ShowAds and
 * ShowReward store one-shot caller callbacks that the impression and close handlers invoke and
 * then clear. Each show also starts a timed waiting block through InternetManager. AdsOption holds
 * the timing and mode settings, which InitGcc may replace from a saved remote config.
 */
using System;
using System.Collections;
using UnityEngine;

public class AdsManager : GenericSingletonClass<AdsManager>
{
    public AdsOption configSettings;
    /// <summary>
    /// Seconds of real time that ShowBlock keeps the InternetManager waiting state on after each
    /// ShowAds or ShowReward.
    /// </summary>
    public float m_BlockTime;

    /// <summary>
    /// Time of the last show on the realtimeSinceStartup clock, in seconds. Setting it later, as
    /// AddTimeForAllBanner does, pushes the next allowed show further out.
    /// </summary>
    private float lastShowAdsTime;

    [SerializeField] private float TimerBeggar;
    private bool adsReady = false;
    private bool rewardReady = false;

    public delegate void RewardReadyDelegate();
    public static event RewardReadyDelegate RewardReadyEvent;

    public delegate void CrossDelegate();
    public static event CrossDelegate CrossEvent;

    public delegate void BeggarDelegate(bool value);
    public static event BeggarDelegate BeggarEvent;

    /// <summary>
    /// Shared entry for the beggar panel: true opens BeggarScreen as a cooperative panel, false
    /// closes it.
    /// </summary>
    public static void Beggar(bool value)
    {
        if (value)
        {
            PanelManager.instance.OpenCooperativePanel(PanelID.BeggarScreen);
        }
        else
        {
            PanelManager.instance.ClosePanel(PanelID.BeggarScreen);
        }
    }

    private Action OnRewardImpression;
    private Action OnRewardSuccess;
    private Action OnRewardFail;

    private Action OnAdsImpression;
    private Action OnAdsClosed;

    /// <summary>
    /// Static, so it is not tied to one instance. While it is true, UpdateAdsStatus keeps adsReady
    /// false and CanBeggarShow refuses, but rewarded-video readiness is still read.
    /// </summary>
    public static bool blockInterstitial = false;

    public bool Ads;
    public static AdsManager instance;
    /// <summary>
    /// Set by RewardedVideo_Success and read by RewardedVideo_Closed to choose between the success
    /// and fail callbacks.
    /// </summary>
    private bool success = false;
    private float currentTimeScale = 1.0f;

    private void OnEnable()
    {
        instance = this;

        Application.targetFrameRate = 60;

        DontDestroyOnLoad(gameObject);

        AMEvents.Ad.Interstitial.Ready += Interstitial_Ready;
        AMEvents.Ad.Interstitial.Impression += Interstitial_Impression;
        AMEvents.Ad.Interstitial.Closed += Interstitial_Closed;
        AMEvents.Ad.Interstitial.Unknown += Interstitial_Unknown;

        // InitCustomCode is handed to the plugin as a callback rather than called here directly.
        CustomCode.CustomResourcesManager.isInitPlugin(new Action(InitCustomCode));

        AMEvents.Ad.RewardedVideo.Ready += RewardedVideo_Ready;
        AMEvents.Ad.RewardedVideo.Impression += RewardedVideo_Impression;
        AMEvents.Ad.RewardedVideo.Closed += RewardedVideo_Closed;
        AMEvents.Ad.RewardedVideo.Unknown += RewardedVideo_Unknown;
        AMEvents.Ad.RewardedVideo.Success += RewardedVideo_Success;

        AMEvents.Ad.CrossClicked += CrossPurchase;

        // Starting the clock here means the first interstitial must wait a full period after
        // enabling, unless InitGcc later resets lastShowAdsTime.
        UpdateLastTimeShow();

        UpdateAdsStatus();
    }

    private void OnDisable()
    {
        AMEvents.Ad.Interstitial.Ready -= Interstitial_Ready;
        AMEvents.Ad.Interstitial.Impression -= Interstitial_Impression;
        AMEvents.Ad.Interstitial.Closed -= Interstitial_Closed;
        AMEvents.Ad.Interstitial.Unknown -= Interstitial_Unknown;

        AMEvents.Ad.RewardedVideo.Ready -= RewardedVideo_Ready;
        AMEvents.Ad.RewardedVideo.Impression -= RewardedVideo_Impression;
        AMEvents.Ad.RewardedVideo.Closed -= RewardedVideo_Closed;
        AMEvents.Ad.RewardedVideo.Unknown -= RewardedVideo_Unknown;
        AMEvents.Ad.RewardedVideo.Success -= RewardedVideo_Success;

        AMEvents.Ad.CrossClicked -= CrossPurchase;
    }

    public void InitGcc()
    {
        // Reads the config saved under "gcc_configs". If it has no config.Ads node, the inspector
        // values of configSettings stay as they are.
        JSONObject configs = new JSONObject(PlayerPrefs.GetString("gcc_configs"), false);
        if (configs.GetField("config").GetField("Ads"))
        {
            configSettings.firstStart = configs.GetField("config").GetField("Ads").GetField("FirstStart").n;
            configSettings.period = configs.GetField("config").GetField("Ads").GetField("Period").n;
            configSettings.onlyCommercial = configs.GetField("config").GetField("Ads").GetField("OnlyCommercial").b;
        }
        // Backdating the clock makes the first show wait only firstStart seconds from startup.
        // With the defaults 30 and 90, lastShowAdsTime is -60, so CanBeggarShow's check now -
        // (-60) >= 90 first passes at now = 30. This replaces whatever OnEnable stored.
        lastShowAdsTime = configSettings.firstStart - configSettings.period;
    }

    private void CrossPurchase()
    {
        // The cross panel opens only when the config asks for it; CrossEvent listeners are raised
        // either way.
        if (configSettings.crossPanelAfterCrossClick)
        {
            PanelManager.instance.OpenCooperativePanel(PanelID.CrossScreen);
        }
        if (CrossEvent != null)
        {
            CrossEvent();
        }
    }

    /// <summary>
    /// удаляем крестик для IS из видимых площадей и удаляем баннер в левом нижнем экрана для сонев и нокий
    /// </summary>
    public void InitCustomCode()
    {
        AMEvents.Ad.EnableCross(false);

        int width = Screen.width;
        int height = Screen.height;
        // The banner is hidden only when the screen is at least twice as wide as tall. For
        // example, 2160x1080 gives 2160 >= 2160 and hides it, while 1920x1080 gives 1920 < 2160
        // and keeps it.
        if (width >= (2 * height))
        {
            AMEvents.Ad.Banner.SetBannerVisible(false);
        }
    }

    /// <summary>
    /// Called by the loading screen on each show: refreshes the readiness flags.
    /// </summary>
    public void Initialize()
    {
        UpdateAdsStatus();
    }

    private void UpdateAdsStatus()
    {
        // When Ads is false both flags are false. Otherwise adsReady is false while
        // blockInterstitial is set, and in other cases comes from IsCommercialReady or IsReady,
        // depending on onlyCommercial.
        if (Ads)
        {
            if (!blockInterstitial)
            {
                if (!configSettings.onlyCommercial)
                {
                    adsReady = AMEvents.Ad.Interstitial.IsReady();
                }
                else
                {
                    adsReady = AMEvents.Ad.Interstitial.IsCommercialReady();
                }
            }
            else
            {
                adsReady = false;
            }


            // Reward readiness ignores blockInterstitial and onlyCommercial.
            rewardReady = AMEvents.Ad.RewardedVideo.IsReady();
        }
        else
        {
            adsReady = false;
            rewardReady = false;
        }
    }
    public string PlayerOrTester()
    {
        AMConfigsParser.AMBuildParams parsConfig = AMConfigsParser.AMParseJsonConfig.GetAMBuildParams();
        string typeStatus = string.Empty;
        if (parsConfig != null)
        {
            typeStatus = parsConfig.build_type;
        }

        // With no build params typeStatus stays empty, so the result is "test". The match is a
        // case-sensitive substring check.
        if (typeStatus.Contains("release"))
        {
            return "real";
        }
        else
        {
            return "test";
        }
    }
    public string deviceType()
    {
        AMConfigsParser.AMBuildParams deviceType = AMConfigsParser.AMParseJsonConfig.GetAMBuildParams();
        string marketType = string.Empty;
        if (deviceType != null)
        {
            marketType = deviceType.innerID;
        }
        // Checks run in this order and the first match wins, so an innerID containing both
        // "amazon" and "google" yields "amazon". Missing params give "unknown".
        if (marketType.Contains("amazon"))
        {
            return "amazon";
        }
        else if (marketType.Contains("ios"))
        {
            return "ios";
        }
        else if (marketType.Contains("google"))
        {
            return "google play";
        }
        else
        {
            return "unknown";
        }
    }
    /// <summary>
    /// All must pass: an interstitial ready and not blocked, ads not disabled, and the period elapsed since
    /// the last show.
    /// </summary>
    public bool CanBeggarShow()
    {
        // Checks run cheapest first. With period 90 and a show at 100 seconds, the time check
        // fails until realtimeSinceStartup reaches 190.
        if (!IsAdsReady() || blockInterstitial)
        {
            return false;
        }
        if (IsAdDisabled())
        {
            return false;
        }
        if (Time.realtimeSinceStartup - lastShowAdsTime < configSettings.period)
        {
            return false;
        }
        return true;
    }
    public bool IsAdsReady()
    {
        return adsReady;
    }
    /// <summary>
    /// Returns the same flag as IsAdsReady, which already reflects the onlyCommercial choice made
    /// in UpdateAdsStatus.
    /// </summary>
    public bool isCommercialReady()
    {
        return IsAdsReady();
    }
    public bool IsRewardReady()
    {
        return rewardReady;
    }
    public bool IsAdDisabled()
    {
        // Any one of the three sources is enough to count ads as disabled.
        return AMEvents.Ad.Banner.IsAdDisabled() || !Ads || PlayerPrefsHelper.GetInt("NoAds", 0) == 1;
    }
    public void DisableAd()
    {
        // The NoAds preference persists, so IsAdDisabled stays true in later sessions. The banner
        // layer is told as well.
        PlayerPrefsHelper.SetInt("NoAds", 1);
        AMEvents.Ad.Banner.DisableAd();
    }
    void UpdateLastTimeShow()
    {
        lastShowAdsTime = Time.realtimeSinceStartup;
    }
    /// <summary>
    /// Bought ad-free time: the next ad waits the given seconds on top of the period.
    /// </summary>
    public void AddTimeForAllBanner(float time)
    {
        UpdateLastTimeShow();
        // With period 90 and time 300, the next show becomes allowed 390 seconds from now.
        lastShowAdsTime += time;
    }
    public void ShowUsualBeggar()
    {
        if (CanBeggarShow())
        {
            ShowBeggar();
        }
    }
    public void ShowBeggar()
    {
        // When onlyCommercial is on, InternetManager picks the callback. The first callback shows
        // the panel only if a commercial interstitial is ready; the second shows it
        // unconditionally. When onlyCommercial is off, the second is called directly.
        if (configSettings.onlyCommercial)
        {
            InternetManager.instance.InternetRequest(CallBeggarWithInternet, CallBeggarWithoutInternet);
        }
        else
        {
            CallBeggarWithoutInternet();
        }
    }
    private void CallBeggarWithInternet()
    {
        if (AMEvents.Ad.Interstitial.IsCommercialReady())
        {
            Beggar(true);
            Analytics.Ads_BeggarShow();
        }
    }
    private void CallBeggarWithoutInternet()
    {
        Beggar(true);
        Analytics.Ads_BeggarShow();
    }
    public void CloseBeggar()
    {
        Beggar(false);
    }
    public void ShowAds(Action Impression = null, Action Closed = null)
    {
        // Overwrites any callbacks still pending from an earlier show, so only the latest caller
        // is notified.
        OnAdsImpression = Impression;
        OnAdsClosed = Closed;
        if (configSettings.onlyCommercial)
        {
            InternetManager.instance.InternetRequest(CallAdsWithInternet, CallAdsWithoutInternet);
        }
        else
        {
            CallAdsWithoutInternet();
        }
        // Logging, the clock reset and the waiting block happen whichever path InternetManager
        // chooses, including when CallAdsWithInternet shows nothing.
        Analytics.Ads_Show();
        UpdateLastTimeShow();
        ActivateBlockTimed();
    }
    private void CallAdsWithInternet()
    {
        if (AMEvents.Ad.Interstitial.IsCommercialReady())
        {
            AMEvents.Ad.Interstitial.Show();
        }
    }
    private void CallAdsWithoutInternet()
    {
        AMEvents.Ad.Interstitial.Show();
    }
    public void ShowReward(Action Impression = null, Action Success = null, Action Fail = null)
    {
        OnRewardSuccess = Success;
        OnRewardImpression = Impression;
        OnRewardFail = Fail;

        AMEvents.Ad.RewardedVideo.Show();
        UpdateLastTimeShow();
        ActivateBlockTimed();
    }
    public void ShowReward(string place, Action Impression = null, Action Success = null, Action Fail = null)
    {
        ShowReward(Impression, Success, Fail);
    }
    public void ShowUsualAds()
    {
        // No interstitial starts while a store purchase is in progress. Otherwise the usual period
        // and readiness gate applies.
        if (!UnityIAPShop.m_PurchaseInProgress)
        {
            if (CanBeggarShow())
            {
                ShowAds();
            }
        }
    }

    void ActivateBlockTimed()
    {
        StartCoroutine(ShowBlock());
    }

    IEnumerator ShowBlock()
    {
        ActivateBlockBeforeAds(true);
        // Uses real time, so the wait still ends when Time.timeScale is 0.
        yield return new WaitForSecondsRealtime(m_BlockTime);
        ActivateBlockBeforeAds(false);
        yield return null;
    }

    void ActivateBlockBeforeAds(bool value)
    {
        // While a purchase or an internet request is running, only turning waiting on is passed
        // through. Turning it off is suppressed so the other operation's waiting state is not
        // cleared.
        if (UnityIAPShop.m_PurchaseInProgress || InternetManager.instance.progress)
        {
            if (value)
            {
                InternetManager.Waiting(value);
            }
        }
        else
        {
            InternetManager.Waiting(value);
        }
    }

    /// <summary>
    /// The argument is not read; only the fact that success fired is recorded.
    /// </summary>
    private void RewardedVideo_Success(int obj)
    {
        success = true;
    }

    private void Interstitial_Ready()
    {
        adsReady = true;
    }

    private void Interstitial_Impression()
    {
        UpdateLastTimeShow();
        UpdateAdsStatus();
        // Game audio is paused while the ad is on screen and resumed in Interstitial_Closed.
        AudioListener.pause = true;
        Analytics.Ads_Imp();
        if (OnAdsImpression != null)
        {
            OnAdsImpression();
            // Cleared after the call, so each ShowAds callback runs at most once.
            OnAdsImpression = null;
        }
    }
    private void Interstitial_Closed()
    {
        UpdateLastTimeShow();
        UpdateAdsStatus();
        AudioListener.pause = false;
        if (OnAdsClosed != null)
        {
            OnAdsClosed();
            OnAdsClosed = null;
        }
        // Ends the waiting state at close, possibly before ShowBlock's timer runs out; ShowBlock's
        // later false call then repeats it.
        ActivateBlockBeforeAds(false);
        Analytics.Ads_Close();
    }

    private void AdsEvent()
    {
        ShowAds();
    }

    private void Interstitial_Unknown()
    {
        UpdateLastTimeShow();
        UpdateAdsStatus();
    }
    private void RewardedVideo_Ready()
    {
        rewardReady = true;

        // Lets listeners react as soon as a rewarded video becomes available.
        if (RewardReadyEvent != null)
        {
            RewardReadyEvent();
        }
    }
    private void RewardedVideo_Impression()
    {
        UpdateLastTimeShow();
        UpdateAdsStatus();
        AudioListener.pause = true;
        Analytics.Reward_Imp();
        if (OnRewardImpression != null)
        {
            OnRewardImpression();
            OnRewardImpression = null;
        }
    }
    private void RewardedVideo_Closed()
    {
        UpdateLastTimeShow();
        UpdateAdsStatus();
        AudioListener.pause = false;
        // Only one of the success and fail callbacks runs. The other stays stored until the next
        // ShowReward overwrites it.
        if (success)
        {
            // Resets the flag to false so the next rewarded video starts undecided.
            success = !success;
            if (OnRewardSuccess != null)
            {
                OnRewardSuccess();
                OnRewardSuccess = null;
            }
        }
        else
        {
            if (OnRewardFail != null)
            {
                OnRewardFail();
                OnRewardFail = null;
            }
        }
        ActivateBlockBeforeAds(false);
        Analytics.Reward_Close();
    }
    private void RewardedVideo_Unknown()
    {
        UpdateLastTimeShow();
        UpdateAdsStatus();
    }
}

/// <summary>
/// Serializable so Unity shows and saves it as the configSettings inspector field. firstStart and
/// period are seconds on the realtimeSinceStartup clock.
/// </summary>
[Serializable]
public class AdsOption
{
    public float firstStart = 30f;
    public float period = 90f;
    public bool onlyCommercial = true;
    public bool crossAfterStoreInit;
    public bool callOffer;
    public float commercialOnlyDisableTime;
    public int crossClickForClose;
    public float timeForCloseBannerAfterCrossClick;
    public bool crossPanelAfterCrossClick;
    public int adsRespectPrice;
    public float adsTimeFromBought;
    public bool autoInappCall;
    public bool rewardAfterPurchaseAds;
    public bool blackFridayOffer;
    public bool priceOnOffers;
    public int numberOfScreenForBlackFridayOffer;
}
