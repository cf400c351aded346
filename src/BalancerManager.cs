/*
 * Loads a remote balancing config and applies it to the ad, in-app, reward, pricing and control
 * settings used elsewhere in the game. Initialize asks InternetManager whether a connection is
 * available. On success LoadConfig calls the config handler and then InitGCC. On failure the JSON
 * cached in PlayerPrefs under gcc_configs is used, seeded from a bundled StreamingAssets file the
 * first time. InitGCC parses balancer.config from that cached string and passes each section to a
 * parser that only overwrites settings whose keys are present, so missing keys keep their
 * defaults. The class also opens the seasonal or beggar offer panel and computes star percentages,
 * try-character game counts and experience curves.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

public class BalancerManager : GenericSingletonClass<BalancerManager>
{
    /// <summary>
    /// Set by LoadConfig; LoadConfigRepeat keeps looping while it is false.
    /// </summary>
    public bool configIsLoaded;

    /// <summary>
    /// Version string taken from GCCconfigsHandler after a load over the network; it stays null
    /// when only the cached or bundled config was applied.
    /// </summary>
    string configVersion;

    /// <summary>Регулирует появление старт оффера </summary>
    public StartOfferOption startOfferOption = new StartOfferOption();

    /// <summary>Регулирует появление Try Character </summary>
    public TryCharacterOption tryCharacterOption = new TryCharacterOption();

    /// <summary>Регулирует настройки рекламы </summary>
    public AdsOption adsSettings = new AdsOption();

    public InAppOption inAppSettings = new InAppOption();

    public RespectForGameOption respectForGameOption = new RespectForGameOption();

    /// <summary>Настройки управления </summary>
    public ControllerParametrs controllerParametrs = new ControllerParametrs();

    /// <summary>
    /// With the field defaults the end date comes before the start date, so ReadyXmasEvent returns
    /// false until Ads.XmasOffer supplies both dates.
    /// </summary>
    public GameEvent xmasEvent = new GameEvent();

    /// <summary>
    /// Inverted after every OpenOffer call.
    /// </summary>
    bool offer = true;

    public DateTime GameTimeEventToDateTime(GameTimeEvent gameTimeEvent)
    {
        // The DateTime constructor throws ArgumentOutOfRangeException for an impossible date, such
        // as month 13 or day 31 in a 30-day month.
        return new DateTime(gameTimeEvent.year, gameTimeEvent.month, gameTimeEvent.day);
    }

    public DateTime StartXmasToDateTime()
    {
        return GameTimeEventToDateTime(xmasEvent.startGameEvent);
    }

    public DateTime EndXmasToDateTime()
    {
        return GameTimeEventToDateTime(xmasEvent.endGameEvent);
    }

    public bool ReadyXmasEvent()
    {
        // True only strictly between the two bounds. Both bounds are midnight in local time, so
        // the event begins just after the start day opens and ends as soon as the end day begins.
        if (EndXmasToDateTime().CompareTo(DateTime.Now) > 0)
        {
            if (StartXmasToDateTime().CompareTo(DateTime.Now) < 0)
            {
                return true;
            }
        }

        return false;
    }

    public string GetConfig()
    {
        return configVersion;
    }

    public void Initialize()
    {
        Debug.Log("Init");
        // Both callbacks end in InitGCC, either through LoadConfig or through the cached or
        // bundled JSON.
        InternetManager.Instance.InternetRequest(() => InternetSuccess(), () => InternetFail());
    }

    private void InternetSuccess()
    {
        LoadConfig();
    }

    private void InternetFail()
    {
        // PlayerPrefs.GetString returns an empty string for a missing key, so this branch covers a
        // first run with no cached config.
        if (PlayerPrefs.GetString("gcc_configs") == string.Empty)
        {
            StartCoroutine(CacheBundledConfig());
            return;
        }

        InitGCC();
    }

    private IEnumerator CacheBundledConfig()
    {
        string jsonpath = Path.Combine(Application.streamingAssetsPath, "gcc_config.json");
        string jsonstring;
        // File.ReadAllText needs a plain file path; where StreamingAssets sit inside a compressed
        // package the path is a URL and is read through UnityWebRequest instead.
        if (jsonpath.Contains("://"))
        {
            using (UnityWebRequest request = UnityWebRequest.Get(jsonpath))
            {
                yield return request.SendWebRequest();
                jsonstring = request.downloadHandler.text;
            }
        }
        else
        {
            jsonstring = File.ReadAllText(jsonpath);
        }
        // Cached so that later offline starts skip the bundled file and use the last stored
        // config.
        PlayerPrefs.SetString("gcc_configs", jsonstring);

        InitGCC();
    }

    private void LoadConfig()
    {
        GCCconfigsHandler.GCCConfigs();

        // The version is the only value this method takes from the handler directly; InitGCC reads
        // the PlayerPrefs string.
        configVersion = GCCconfigsHandler.version_balancer_config;

        if(configVersion != string.Empty)
        {
            configIsLoaded = true;
        }else
        {
            configIsLoaded = true;
        }

        InitGCC();
    }

    IEnumerator LoadConfigRepeat()
    {
        // Retries every 30 seconds of unscaled time while configIsLoaded is false; each attempt
        // also reapplies the config through InitGCC.
        while (!configIsLoaded)
        {
            LoadConfig();

            yield return new WaitForSecondsRealtime(30f);
        }

        yield return null;
    }

    private void InitGCC()
    {
        // Requires the stored JSON to contain balancer.config: if balancer is absent, the chained
        // GetField runs on null and throws before any section is applied.
        JSONObject commonJson = new JSONObject(PlayerPrefs.GetString("gcc_configs"));
        // The config object is serialized and parsed again so each section parser gets a
        // standalone JSONObject.
        JSONObject balancerJson = new JSONObject(commonJson.GetField("balancer").GetField("config").ToString());

        InitAdsGcc(balancerJson);
        // InitAdsGcc must run first so the settings handed to AdsManager already hold the parsed
        // values.
        AdsManager.Instance.configSettings = adsSettings;
        // Backdates the last show, as AdsManager.InitGcc does: the first ad is allowed firstStart seconds from now.
        AdsManager.Instance.AddTimeForAllBanner(adsSettings.firstStart - adsSettings.period);
        AdsManager.Instance.InitCustomCode();
        InitInAppGcc(balancerJson);
        InitRespectForGameGcc(balancerJson);
        InitTryCharacterGcc(balancerJson);
        InitMissionsPriceGcc(balancerJson);
        InitCharactersPriceGcc(balancerJson);
        OnInitConsole(balancerJson);
        InitControllersGCC(balancerJson);
    }

    private void InitAdsGcc(JSONObject commonJson)
    {
        // The ?. yields null when the Ads section is absent; the truth test below decides whether
        // any field is read.
        JSONObject adsJson = new JSONObject(commonJson.GetField("Ads")?.ToString());

        // JSONObject converts to bool, so each if below asks whether that object or field exists.
        if (adsJson)
        {
            if (adsJson.GetField("FirstStart"))
            {
                // .n holds the numeric value as a float and .b the boolean value.
                adsSettings.firstStart = adsJson.GetField("FirstStart").n;
            }

            if (adsJson.GetField("Period"))
            {
                adsSettings.period = adsJson.GetField("Period").n;
            }

            if (adsJson.GetField("OnlyCommercial"))
            {
                adsSettings.onlyCommercial = adsJson.GetField("OnlyCommercial").b;
            }

            if (adsJson.GetField("CrossAfterStoreInit"))
            {
                adsSettings.crossAfterStoreInit = adsJson.GetField("CrossAfterStoreInit").b;
            }

            if (adsJson.GetField("CallOffer"))
            {
                adsSettings.callOffer = adsJson.GetField("CallOffer").b;
            }

            if (adsJson.GetField("commercial_only_disable_time"))
            {
                adsSettings.commercialOnlyDisableTime = adsJson.GetField("commercial_only_disable_time").n;
            }

            if (adsJson.GetField("CrossClickForClose"))
            {
                // The int cast truncates toward zero, so 2.9 becomes 2.
                adsSettings.crossClickForClose = (int)adsJson.GetField("CrossClickForClose").n;
            }

            if (adsJson.GetField("TimeForCloseBannerAfterCrossClick"))
            {
                adsSettings.timeForCloseBannerAfterCrossClick = adsJson.GetField("TimeForCloseBannerAfterCrossClick").n;
            }

            if (adsJson.GetField("CrossPanelAfterCrossClick"))
            {
                adsSettings.crossPanelAfterCrossClick = adsJson.GetField("CrossPanelAfterCrossClick").b;
            }

            if (adsJson.GetField("AdsRespectPrice"))
            {
                adsSettings.adsRespectPrice = (int)adsJson.GetField("AdsRespectPrice").n;
            }

            if (adsJson.GetField("AdsTimeFromBought"))
            {
                adsSettings.adsTimeFromBought = adsJson.GetField("AdsTimeFromBought").n;
            }

            if (adsJson.GetField("AutoInAppCall"))
            {
                adsSettings.autoInappCall = adsJson.GetField("AutoInAppCall").b;
            }

            if (adsJson.GetField("RewardAfterPurchaseAds"))
            {
                adsSettings.rewardAfterPurchaseAds = adsJson.GetField("RewardAfterPurchaseAds").b;
            }

            if (adsJson.GetField("BlackFridayOffer"))
            {
                adsSettings.blackFridayOffer = adsJson.GetField("BlackFridayOffer").b;
            }

            // Each date part is read on its own, so a bound that gives only Day keeps the current
            // month and year for that bound.
            if (adsJson.GetField("XmasOffer"))
            {
                if (adsJson.GetField("XmasOffer").GetField("StartDate"))
                {
                    if (adsJson.GetField("XmasOffer").GetField("StartDate").GetField("Day"))
                    {
                        xmasEvent.startGameEvent.day = (int)adsJson.GetField("XmasOffer").GetField("StartDate").GetField("Day").n;
                    }

                    if (adsJson.GetField("XmasOffer").GetField("StartDate").GetField("Month"))
                    {
                        xmasEvent.startGameEvent.month = (int)adsJson.GetField("XmasOffer").GetField("StartDate").GetField("Month").n;
                    }

                    if (adsJson.GetField("XmasOffer").GetField("StartDate").GetField("Year"))
                    {
                        xmasEvent.startGameEvent.year = (int)adsJson.GetField("XmasOffer").GetField("StartDate").GetField("Year").n;
                    }
                }

                if (adsJson.GetField("XmasOffer").GetField("EndDate"))
                {
                    if (adsJson.GetField("XmasOffer").GetField("EndDate").GetField("Day"))
                    {
                        xmasEvent.endGameEvent.day = (int)adsJson.GetField("XmasOffer").GetField("EndDate").GetField("Day").n;
                    }

                    if (adsJson.GetField("XmasOffer").GetField("EndDate").GetField("Month"))
                    {
                        xmasEvent.endGameEvent.month = (int)adsJson.GetField("XmasOffer").GetField("EndDate").GetField("Month").n;
                    }

                    if (adsJson.GetField("XmasOffer").GetField("EndDate").GetField("Year"))
                    {
                        xmasEvent.endGameEvent.year = (int)adsJson.GetField("XmasOffer").GetField("EndDate").GetField("Year").n;
                    }
                }
            }

            if (adsJson.GetField("PriceOnOffers") != null)
            {
                adsSettings.priceOnOffers = adsJson.GetField("PriceOnOffers").b;
            }

            if (adsJson.GetField("NumberOfScreenForBlackFridayOffer"))
            {
                adsSettings.numberOfScreenForBlackFridayOffer = (int)adsJson.GetField("NumberOfScreenForBlackFridayOffer").n;
            }
        }

        // Started whether or not the Ads section exists. After commercialOnlyDisableTime seconds
        // of real time it turns onlyCommercial off, even if the config set it true. Each InitGCC
        // call starts another timer.
        StartCoroutine(DisableOnlyCommercial());
    }

    private void OnInitConsole(JSONObject commonJson)
    {
    }

    public void OpenOffer()
    {
        OfferWithInternet();
    }

    private void OfferWithInternet()
    {
        OpenCooperativeOffer();
        offer = !offer;
    }

    private void OpenCooperativeOffer()
    {
        // Priority order: an active Xmas window wins, then the black Friday flag, then the new
        // beggar flag, and otherwise the old beggar screen; each call opens exactly one panel.
        if (ReadyXmasEvent())
        {
            PanelManager.instance.OpenCooperativePanel(PanelID.XmasOfferScreen);
        }
        else if (adsSettings.blackFridayOffer)
        {
            // A true first-show flag opens the full black Friday offer; otherwise the start
            // variant opens.
            PanelManager.instance.OpenCooperativePanel(GameStats.GetFirstShowOfferOfBlackFriday() ? PanelID.OfferBlackFriday : PanelID.StartOfferBlackFriday);
        }
        else if (GameStats.GetNewBeggar())
        {
            PanelManager.instance.OpenCooperativePanel(PanelID.BeggarScreen);
        }
        else
        {
            PanelManager.instance.OpenCooperativePanel(PanelID.OldBeggarScreen);
        }

        // Runs whichever panel was opened.
        GameStats.SetFirstBeggar(false);
    }

    private void InitTryCharacterGcc(JSONObject commonJson)
    {
        JSONObject tryCharacterJson = new JSONObject(commonJson.GetField("TryCharacter")?.ToString());

        // Both bounds must be present; otherwise the current range stays.
        if (tryCharacterJson && tryCharacterJson.GetField("NumbersOfGameMin") && tryCharacterJson.GetField("NumbersOfGameMax"))
        {
            tryCharacterOption.numbersOfGame = new Vector2Int((int)tryCharacterJson.GetField("NumbersOfGameMin").n, (int)tryCharacterJson.GetField("NumbersOfGameMax").n);
        }
    }

    private void InitStartOfferGcc()
    {
    }

    private void InitControllersGCC(JSONObject commonJson)
    {
        JSONObject controlJson = new JSONObject(commonJson.GetField("ControllerParametrs")?.ToString());

        if (controlJson && controlJson.GetField("LeftJoystick"))
        {
            // Only replaced when the key is present; otherwise the default of true stays.
            controllerParametrs.leftJoystick = controlJson.GetField("LeftJoystick").b;
        }
    }

    public int currentNumberOfGame()
    {
        // The try-character counter is added to the minimum and the sum is clamped into the range:
        // with the default (4, 10), a count of 3 gives 7 and a count of 8 gives 10.
        return (Mathf.Clamp(tryCharacterOption.numbersOfGame.x + GameStats.GetShowTryCharacter(), tryCharacterOption.numbersOfGame.x, tryCharacterOption.numbersOfGame.y));
    }

    IEnumerator DisableOnlyCommercial()
    {
        // A realtime wait, so a paused or slowed Time.timeScale does not delay it.
        yield return new WaitForSecondsRealtime(adsSettings.commercialOnlyDisableTime);

        adsSettings.onlyCommercial = false;
    }

    private void InitInAppGcc(JSONObject commonJson)
    {
        JSONObject inAppJson = new JSONObject(commonJson.GetField("InApp")?.ToString());
        
        if (inAppJson)
        {
            // Each pack value is truncated to int and overwritten only when its key exists.
            if (inAppJson.GetField("SmallPack"))
            {
                inAppSettings.smallPackValue = (int)inAppJson.GetField("SmallPack").n;
            }

            if (inAppJson.GetField("MediumPack"))
            {
                inAppSettings.mediumPackValue = (int)inAppJson.GetField("MediumPack").n;
            }

            if (inAppJson.GetField("LargePack"))
            {
                inAppSettings.largePackValue = (int)inAppJson.GetField("LargePack").n;
            }
        }
    }

    private void InitRespectForGameGcc(JSONObject commonJson)
    {
        JSONObject respectJson = new JSONObject(commonJson.GetField("RespectForGame")?.ToString());

        if (respectJson)
        {
            // Cleared only when the section exists; otherwise the previous list is kept.
            respectForGameOption.starToPercent.Clear();
            
            // Keys must run Star0, Star1 and so on without gaps, because the loop stops at the
            // section's field count: {Star0, Star2} reads only Star0. {Star0:{Percent:50},
            // Star1:{Percent:80}} gives [50, 80].
            for (int i = 0; i < respectJson.Count; i++)
            {
                if (respectJson.GetField("Star" + i) && respectJson.GetField("Star" + i).GetField("Percent"))
                {
                    respectForGameOption.starToPercent.Add((int)respectJson.GetField("Star" + i).GetField("Percent").n);
                }
            }
        }
    }

    private void InitGameSettingsGcc()
    {
    }

    private void InitMissionsPriceGcc(JSONObject commonJson)
    {
        JSONObject missionsPriceJson = new JSONObject(commonJson.GetField("MissionsPrice")?.ToString());
        
        if (missionsPriceJson)
        {
            // Location i and Mission j index straight into GameInfoParser's location array and its
            // stageInfo, so the config must list entries in the same order as the game data; each
            // location's field count bounds its inner loop.
            for (int i = 0; i < missionsPriceJson.Count; i++)
            {
                JSONObject currentLocationJson = missionsPriceJson.GetField("Location" + i);
            
                for (int j = 0; j < currentLocationJson.Count; j++)
                {
                    JSONObject currentMissionJson = currentLocationJson.GetField("Mission" + j);
            
                    if (currentMissionJson.GetField("Respect"))
                    {
                        GameInfoParser.instance.GetLocation()[i].stageInfo[j].respectPrice = (int)currentMissionJson.GetField("Respect").n;
                    }
                }
            }
        }
    }

    private void InitCharactersPriceGcc(JSONObject commonJson)
    {
        JSONObject respectForPersonalityJson = new JSONObject(commonJson.GetField("CharactersPrice")?.ToString());

        if (respectForPersonalityJson)
        {
            // Character i and Skin j are cast straight to the Characters and Skins enums, so
            // config order must match their declared values.
            for (int i = 0; i < respectForPersonalityJson.Count; i++)
            {
                JSONObject currentPersonalityJson = respectForPersonalityJson.GetField("Character" + i);

                for (int j = 0; j < currentPersonalityJson.Count; j++)
                {
                    JSONObject currentSkinJson = currentPersonalityJson.GetField("Skin" + j);

                    if (currentSkinJson.GetField("Respect"))
                    {
                        GameInfoParser.instance.SetSkinPrice((Characters)i, (Skins)j, (int)currentSkinJson.GetField("Respect").n);
                    }
                }
            }
        }
    }

    public float StarPercent(int star)
    {
        // A star inside the list returns its percent as a fraction, for example 80 becomes 0.8; a
        // star past the list returns 100.
        if (star < respectForGameOption.starToPercent.Count)
        {
            return (float)respectForGameOption.starToPercent[star] / 100f;
        }

        return 100f;
    }

    public int GainExperience(int level)
    {
        int min_exp = 100;
        int growth = 25;

        // Linear in level: level 1 gives 100 and level 5 gives 200.
        return min_exp + growth * (level - 1);
    }

    public int TotalExperience(int level)
    {
        int min_exp = 100;
        int growth = 240;

        // Level 1 gives 100 and level 3 gives 580.
        return min_exp + growth * (level - 1);
    }
}

[Serializable]
public class InAppOption
{
    public int smallPackValue;
    public int mediumPackValue;
    public int largePackValue;
}

[Serializable]
public class RespectForGameOption
{
    /// <summary>
    /// Percent for each star index, filled by InitRespectForGameGcc and read by StarPercent.
    /// </summary>
    public System.Collections.Generic.List<int> starToPercent = new System.Collections.Generic.List<int>();
}

[Serializable]
public class ExpForGame
{
    public int coef;
    public int shift;
}

[Serializable]
public class TryCharacterOption
{
    /// <summary>
    /// Minimum and maximum used by currentNumberOfGame; replaced only when both config keys exist.
    /// </summary>
    public Vector2Int numbersOfGame = new Vector2Int(4, 10);
}

[Serializable]
public class StartOfferOption
{
    public OfferTimerOption duration = new OfferTimerOption() {hour = 0f, minute = 5f, second = 0f };
    public OfferTimerOption coolDown = new OfferTimerOption() {hour = 1f, minute = 0f, second = 0f };

    public float GetDuration()
    {
        // Converts to seconds: the default duration of 5 minutes gives 300.
        return duration.hour * 3600f + duration.minute * 60f + duration.second;
    }

    public float GetCoolDown()
    {
        // The default cooldown of 1 hour gives 3600 seconds.
        return coolDown.hour * 3600f + coolDown.minute * 60f + coolDown.second;
    }
}

[Serializable]
public class OfferTimerOption
{
    public float hour;
    public float minute;
    public float second;
}

[Serializable]
public class ControllerParametrs
{
    public bool leftJoystick = true;
}

[Serializable]
public class GameEvent
{
    public GameTimeEvent startGameEvent = new GameTimeEvent() {year = 2019, month = 1, day = 9 };
    public GameTimeEvent endGameEvent = new GameTimeEvent() {year = 2018, month = 12, day = 24 };
}

[Serializable]
public class GameTimeEvent
{
    public int year = 2018;
    public int month = 12;
    public int day = 24;
}
