/*
 * Exercises the free-run mode shop, character unlocks, roulette, both settings panels, the IAP
 * layers and the balance config, each in freshly built scenes. MakeStore and MakeServices create
 * the services these components look up. MakeServices is internal static, so FreeRunMenuPartsTests
 * reuses it with its own dataPath. Billing stays unpaid unless
 * UnityPurchasing.TestCompleteNextPurchase is armed before a request, so purchase tests cover both
 * the failed and the paid path. Results are read back through PlayerPrefsHelper, static fields and
 * component fields after frames or simulated seconds.
 */
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class FreeRunMenuTests : EngineTest
{
    /// <summary>The free-run store scene: shop, CustomeIAP and the managers it calls.</summary>
    static CustomeIAP MakeStore()
    {
        CustomeIAP iap = null;
        EngineHost.Build(() =>
        {
            Make<UnityIAPShop>().onProductPurchased = new UnityIAPShop.UnityPurchaseEvent();
            Make<AdsManager>().configSettings = new AdsOption();
            Make<PanelManager>();
            iap = Make<CustomeIAP>();
        });
        // One frame lets the store components start before the test's first request.
        EngineHost.Frame();
        return iap;
    }


    /// <summary>
    /// Returns the object rather than the component, for fields typed as GameObject.
    /// </summary>
    static GameObject With<T>(string name = "x") where T : Component
    {
        var go = new GameObject(name);
        go.AddComponent<T>();
        return go;
    }

    /// <summary>Ads (rewarded videos ready), internet check against a local file, sounds and panels.</summary>
    internal static void MakeServices(string dataPath)
    {
        string page = Path.Combine(dataPath, "check.html");
        File.WriteAllText(page, "ok");
        var ads = Make<AdsManager>();
        ads.configSettings = new AdsOption();
        // Ads on, so rewarded-video requests are served.
        ads.Ads = true;
        Make<InternetManager>().jalroLiaURL = "file://" + page;
        Make<SoundPlayer>();
        Make<PanelManager>();
    }

    [Fact]
    public void ModeIsBoughtWithCoinsOnlyWhenTheyCoverThePrice()
    {
        ChooseFRMode mode = null;
        EngineHost.Build(() =>
        {
            MakeServices(dataPath);
            mode = Make<ChooseFRMode>("1");
            mode.gameObject.AddComponent<TweenColorCanvas>();
            mode.lockedObject = With<Image>();
            mode.priceText = Make<Text>();
            mode.tweenScaleLockIcon = Make<TweenScale>();
            mode.tweenScaleLockIcon.gameObject.AddComponent<TweenColorCanvas>();
            mode.tweenScaleLockIcon.gameObject.AddComponent<Image>();
            Set(mode, "price", 100);
        });
        // Before any purchase the mode's lock object is active.
        EngineHost.Frame();
        Assert.True(mode.lockedObject.activeSelf);
        // 60 coins against a price of 100: ChooseMode must change nothing, neither the unlock key
        // nor the balance.
        PlayerPrefsHelper.SetInt("PayScores", 60);
        mode.ChooseMode();
        Assert.False(PlayerPrefsHelper.GetBool("ChosenLocation_0_ChosenMode_1_UnLocked"));
        Assert.Equal(60, PlayerPrefsHelper.GetInt("PayScores", 0));

        // 150 covers 100: the unlock key for location 0, mode 1 is set, and 150 − 100 = 50 coins
        // remain.
        PlayerPrefsHelper.SetInt("PayScores", 150);
        mode.ChooseMode();
        Assert.True(PlayerPrefsHelper.GetBool("ChosenLocation_0_ChosenMode_1_UnLocked"));
        Assert.Equal(50, PlayerPrefsHelper.GetInt("PayScores", 0));
    }

    CharacterChoose MakeCharacter()
    {
        // Character "1" can be opened either as product 3 or after 2 rewarded videos, so the build
        // holds both the ad services and the store.
        CharacterChoose ch = null;
        EngineHost.Build(() =>
        {
            MakeServices(dataPath);
            Make<UnityIAPShop>().onProductPurchased = new UnityIAPShop.UnityPurchaseEvent();
            Make<CustomeIAP>();
            ch = Make<CharacterChoose>("1");
            Set(ch, "buttonsGroupForOpenChar", new GameObject("open"));
            Set(ch, "buttonsGroupForCloseChar", new GameObject("closed"));
            foreach (var b in new[] { "buttonReward", "buttonInapp" })
            {
                var go = With<Image>(b);
                go.AddComponent<TweenScale>();
                Set(ch, b, go);
            }
            Set(ch, "inappId", 3);
            Set(ch, "rewardCount", 2);
            Set(ch, "rewardCountLabel", Make<Text>());
            Set(ch, "hintObject", new GameObject("hint"));
            Set(ch, "hintText", Make<Text>());
            Set(ch, "levelPanel", new GameObject("level"));
            Set(ch, "levelFill", Make<Image>());
            Set(ch, "levelText", Make<Text>());
        });
        EngineHost.Frame();
        return ch;
    }

    /// <summary>
    /// A character counts as open when its open-character button group is active.
    /// </summary>
    static bool Open(CharacterChoose ch) =>
        Get<GameObject>(ch, "buttonsGroupForOpenChar").activeSelf;

    [Fact]
    public void LockedCharacterIsBoughtThenStartsTheFreeRun()
    {
        var ch = MakeCharacter();
        Assert.False(Open(ch));
        // Without armed billing the request fails and the character stays closed.
        ch.BuyInapp();
        EngineHost.RunFrames(5);
        Assert.False(Open(ch));

        // Armed, the paid purchase of product 3 opens character 1 and stores Character1Bought.
        UnityPurchasing.TestCompleteNextPurchase();
        ch.BuyInapp();
        EngineHost.RunFrames(5);
        Assert.True(Open(ch));
        Assert.Equal(1, PlayerPrefsHelper.GetInt("Character1Bought", 0));

        EngineHost.RegisterScene("FREERUN_GAME", () => { });
        // Once the character is open, the big button saves the choice and loads FREERUN_GAME,
        // registered empty above.
        ch.BigButtonClick();
        EngineHost.Frame();
        Assert.Equal(1, PlayerPrefsHelper.GetInt("ChosenCharacter", 0));
        Assert.Equal("FREERUN_GAME", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void CharacterOpensAfterEnoughRewardedVideos()
    {
        var ch = MakeCharacter();
        // rewardCount is 2: the first click plays one video and leaves the character closed, the
        // second opens it, and both are counted in Character1RewardWatched.
        ch.BigButtonClick();
        EngineHost.Frame();
        Assert.False(Open(ch));
        ch.BigButtonClick();
        EngineHost.Frame();
        Assert.True(Open(ch));
        Assert.Equal(2, PlayerPrefsHelper.GetInt("Character1RewardWatched", 0));
    }

    [Fact]
    public void RouletteSpinAfterARewardedVideoPaysScoreTimesMultiplier()
    {
        RoulettePanel panel = null;
        EngineHost.Build(() =>
        {
            MakeServices(dataPath);
            panel = Make<RoulettePanel>();
            panel.winframe = Make<TweenScale>();
            panel.winScoreWindow = Make<TweenScale>();
            panel.scoreText = Make<Text>();
            panel.header = Make<Text>();
            panel.header.gameObject.AddComponent<TweenScale>();
            panel.buttonSpin = new GameObject("spin");
            panel.buttonClose = new GameObject("close");
            int id = 0;
            // The first wheel holds scores, the second holds multipliers 1 to 5. A win is any
            // score times any multiplier, which is the set checked below.
            foreach (var scores in new[] { new[] { 500, 600, 750, 900, 1200, 1500 }, new[] { 1, 2, 3, 4, 5 } })
            {
                var r = Make<Roulette>("roulette", panel.gameObject);
                r.type = id == 0 ? Roulette.rouletteType.Scores : Roulette.rouletteType.Multiply;
                r.id = id++;
                r.stepSmooth = 600f;
                r.fullCircles = 1;
                r.cursor = new GameObject("cursor").transform;
                r.cursor.SetParent(r.transform, false);
                for (int i = 0; i < scores.Length; i++)
                {
                    var e = new GameObject("e", typeof(RectTransform));
                    e.transform.SetParent(r.transform, false);
                    // Elements are spaced 120 apart from x = −433 (−433, −313, −193, …), and the
                    // cursor stays at the wheel's local origin.
                    e.transform.localPosition = new Vector3(-433f + 120f * i, 0f, 0f);
                    e.AddComponent<SpinElement>().Score = scores[i];
                }
            }
        });
        EngineHost.Frame();
        panel.StartSpinButton();
        Assert.False(panel.buttonSpin.activeSelf);
        // RunUntil reports false when no payout has reached PayScores within the limit of 20000
        // passed to it.
        Assert.True(EngineHost.RunUntil(() => PlayerPrefsHelper.GetInt("PayScores", 0) > 0, 20000));
        int won = PlayerPrefsHelper.GetInt("PayScores", 0);
        Assert.Contains(won, new[] { 500, 600, 750, 900, 1200, 1500 }.SelectMany(a => new[] { a, 2 * a, 3 * a, 4 * a, 5 * a }));
        // After 2.1 more seconds the score label must show exactly the amount won.
        EngineHost.RunSeconds(2.1f);
        Assert.Equal(won.ToString(), panel.scoreText.text);
    }

    [Fact]
    public void SettingsPanelSavesGraphicsLevelAndSwitchesMusicOffAtZero()
    {
        SettingsPanelFR settings = null;
        int applied = -1;
        // Captures the level the graphics event reports. The handler is removed in finally because
        // the event is static and would outlive this test.
        SettingsPanelFR.GraphicsSettingsEvent onGraphics = q => applied = q;
        EngineHost.Build(() =>
        {
            settings = Make<SettingsPanelFR>();
            settings.ButtonRestore = new GameObject("restore").transform;
            settings.soundButtonCanvas = Make<Image>();
            settings.musicButtonCanvas = Make<Image>();
            settings.MusicSlider = Make<Slider>();
            settings.SoundSlider = Make<Slider>();
            settings.graphicsSlider = Make<Slider>();
            settings.SensivitySlider = Make<Slider>();
            settings.version = Make<Text>();
            settings.spiner = With<TweenRotation>();
            settings.markChangeLeftRight = new GameObject("mark");
            settings.buttonControl = new[] { With<Image>(), With<Image>(), With<Image>() };
            foreach (var b in settings.buttonControl) b.AddComponent<TweenScale>();
            Make<SoundPlayer>();
        });
        SettingsPanelFR.GraphicsSettingsChanged += onGraphics;
        try
        {
            EngineHost.Frame();
            // Slider value 1 with a maximum of 3 must be reported and stored as level 2.
            settings.graphicsSlider.maxValue = 3;
            settings.graphicsSlider.value = 1;
            settings._GraphicsChange();
            Assert.Equal(2, applied);
            Assert.Equal(2, PlayerPrefsHelper.GetInt("SettingsSelectedGraphics", 0));

            // Music at 0 switches music off. The music button turns it back on and lifts the
            // slider above 0.
            settings.MusicSlider.value = 0;
            settings.OnMusicValueChange();
            Assert.False(UserSettings.MusicEnabled);
            settings.SwitchMusicButtonCanvas();
            Assert.True(UserSettings.MusicEnabled);
            Assert.True(settings.MusicSlider.value > 0);

            // Control option 2 is saved under ControlOption.
            settings.ChangeControl(2);
            Assert.Equal(2, PlayerPrefsHelper.GetInt("ControlOption"));
        }
        finally { SettingsPanelFR.GraphicsSettingsChanged -= onGraphics; }
    }

    [Fact]
    public void DesktopSettingsApplyResolutionQualityAndCameraSensitivity()
    {
        DesktopSettings settings = null;
        EngineHost.Build(() =>
        {
            settings = Make<DesktopSettings>();
            settings.DropResolution = Make<Dropdown>();
            settings.DropQuality = Make<Dropdown>();
            settings.DropFullScreen = Make<Dropdown>();
            settings.SoundVolume = Make<Slider>();
            settings.MusicVolume = Make<Slider>();
            settings.CameraSens = Make<Slider>();
            settings.CameraInvert = Make<Slider>();
        });
        EngineHost.Frame();
        // Picks the first listed resolution; one frame later the screen width must match it.
        var target = Screen.resolutions[0];
        settings.DropResolution.value = 0;
        settings.SetResolution();
        EngineHost.Frame();
        Assert.Equal(target.width, Screen.width);

        // Quality option 2 is stored in settings_video_quality and applied as masterTextureLimit
        // 2.
        settings.DropQuality.AddOptions(new System.Collections.Generic.List<string> { "high", "medium", "low" });
        settings.DropQuality.value = 2;
        settings.SetQuality();
        Assert.Equal(2, PlayerPrefsHelper.GetInt("settings_video_quality", 0));
        Assert.Equal(2, QualitySettings.masterTextureLimit);

        // Slider at 1 must save a camera sensitivity of 1.2, compared to three decimals.
        settings.CameraSens.value = 1f;
        settings.OnCameraSensChange();
        Assert.Equal(1.2f, DesktopSettings.GetSavedCameraSens(), 3);
    }

    [Fact]
    public void PurchaseIsUnpaidUntilTheBillingPaysThenGrantedAndRestored()
    {
        var iap = MakeStore();
        int fails = 0;
        // Counts failure events. The handler is removed in finally because FailPurchase is static.
        CustomeIAP.ResultEvent onFail = (id, c) => fails++;
        CustomeIAP.FailPurchase += onFail;
        try
        {
            // Unarmed, product 0 fails once: NoAds stays 0 and the product is not owned.
            iap.BuyRequest(0, false, "test");
            EngineHost.RunFrames(2);
            Assert.Equal(1, fails);
            Assert.Equal(0, PlayerPrefsHelper.GetInt("NoAds", 0));
            Assert.False(iap.IsNonConsumablePurchased(0));

            // Armed, the same request pays, sets NoAds to 1 and marks product 0 owned.
            UnityPurchasing.TestCompleteNextPurchase();
            iap.BuyRequest(0, false, "test");
            EngineHost.RunFrames(2);
            Assert.Equal(1, PlayerPrefsHelper.GetInt("NoAds", 0));
            Assert.True(iap.IsNonConsumablePurchased(0));

            // With the pref deleted, restoring from the store's records writes NoAds back without
            // raising another failure.
            PlayerPrefsHelper.DeleteKey("NoAds");
            iap.RestorePurchasingPrefs();
            Assert.Equal(1, PlayerPrefsHelper.GetInt("NoAds", 0));
            Assert.Equal(1, fails);
        }
        finally { CustomeIAP.FailPurchase -= onFail; }
    }

    [Fact]
    public void ConsumableCreditsEveryPaidPurchase()
    {
        var iap = MakeStore();
        for (int i = 0; i < 2; i++)
        {
            UnityPurchasing.TestCompleteNextPurchase();
            iap.BuyRequest(3, true, "test");
            EngineHost.RunFrames(2);
        }
        // Two paid purchases of consumable product 3 add up to 10, so each one credits 5 (2 × 5 =
        // 10).
        Assert.Equal(10, PlayerPrefsHelper.GetInt("ExperiencePointForInapp", 0));
    }

    [Fact]
    public void ExampleStoreButtonsCreditGoldAndNoAdsOnlyWhenPaid()
    {
        PELLATORStoreManager manager = null;
        example shop = null;
        EngineHost.Build(() =>
        {
            manager = Make<PELLATORStoreManager>();
            manager.consumables = new[] { new PELLATORItemConsumable { id = "gold", value = 100 } };
            manager.nonconsumables = new[] { new PELLATORItemNonconsumable { id = "no_ads" } };
            shop = Make<example>();
        });
        EngineHost.Frame();
        // Unpaid, a gold purchase leaves PELLATORGold at 0.
        shop.Buy("gold");
        EngineHost.RunFrames(2);
        Assert.Equal(0, PELLATORGold.Value);

        foreach (string id in new[] { "gold", "no_ads" })
        {
            UnityPurchasing.TestCompleteNextPurchase();
            shop.Buy(id);
            EngineHost.RunFrames(2);
        }
        // Paid, gold credits its value of 100 once and no_ads is marked bought.
        Assert.Equal(100, PELLATORGold.Value);
        Assert.True(manager.FindItemByID("no_ads").bought);
    }

    [Fact]
    public void BalanceReadsItsValuesFromTheStoredConfig()
    {
        string json = File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "gcc_config.json"));
        // The shipped config is stored under gcc_configs with scoreManyCoins set to 250 and each
        // "Time": 15 changed to 20. Reading those edited values back shows the stored copy was
        // used, not the file itself.
        PlayerPrefs.SetString("gcc_configs", json.Replace("\"scoreManyCoins\": 0", "\"scoreManyCoins\": 250").Replace("\"Time\": 15", "\"Time\": 20"));
        EngineHost.Build(() =>
        {
            Make<AdsManager>().configSettings = new AdsOption();
            Make<CustomeBalance>();
        });
        EngineHost.Frame();
        Assert.Equal(250, CustomeBalance.scoreManyCoins);
        Assert.Equal(20f, CustomeBalance.timeMode[CustomeBalance.timeMode.Count - 1].time);
        // The config loaded from prefs must report version "local".
        Assert.Equal("local", CustomeBalance.ConfigVersion);
    }
}
