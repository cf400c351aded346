/*
 * Covers the free-run start-up pieces: interstitial timing, scene routers, sound volume, canvas
 * fitting and the rewards-for-no-ads counter. Outcomes are read from the host's active scene,
 * component fields and its log, where ad impressions are counted by their log line. Dispose clears
 * the static interstitial block that one test sets, so later tests start with ads allowed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class FreeRunStartTests : EngineTest, System.IDisposable
{
    /// <summary>
    /// This hides the base Dispose so the static flag is reset before the base cleanup runs; static
    /// fields outlive each test instance.
    /// </summary>
    public new void Dispose()
    {
        AdsManager.blockInterstitial = false;
        base.Dispose();
    }

    /// <summary>
    /// Counts log lines ending with the impression marker; the tests treat that count as the number
    /// of interstitials shown.
    /// </summary>
    static int InterstitialsShown() => EngineHost.Log.Count(l => l.EndsWith("] Ads_Imp"));

    [Fact]
    public void InterstitialIsShownOnlyOnceItsPeriodIsOverAndNeverAfterNoAds()
    {
        CustomeInterstitial ads = null;
        EngineHost.Build(() => { FreeRunMenuTests.MakeServices(dataPath); ads = Make<CustomeInterstitial>(); });
        AdsManager.instance.configSettings.period = 10;
        EngineHost.Frame();
        // This first Show comes before the 10-second period has run and must show nothing. After
        // 10 s the next Show yields one impression, and once NoAds is saved, a Show after another
        // period yields none.
        ads.Show();
        EngineHost.RunFrames(5);
        Assert.Equal(0, InterstitialsShown());
        EngineHost.RunSeconds(10);
        ads.Show();
        EngineHost.RunFrames(5);
        Assert.Equal(1, InterstitialsShown());
        EngineHost.RunSeconds(10);
        PlayerPrefsHelper.SetInt("NoAds", 1);
        ads.Show();
        EngineHost.RunFrames(5);
        Assert.Equal(1, InterstitialsShown());
    }

    [Fact]
    public void StartRoutersLoadTheirSceneOnceTheirWaitIsOver()
    {
        // Each scene is registered with an empty builder; "menu" and "Menu" are separate names,
        // reached by different routers.
        foreach (var s in new[] { "loading", "menu", "Menu" }) EngineHost.RegisterScene(s, () => { });
        // PreloadSteam with load set is expected to switch to the loading scene between 1.9 and
        // 2.1 s after build.
        EngineHost.Build(() => Make<PreloadSteam>().load = true);
        EngineHost.RunSeconds(1.9f);
        Assert.NotEqual("loading", SceneManager.GetActiveScene().name);
        EngineHost.RunSeconds(0.2f);
        Assert.Equal("loading", SceneManager.GetActiveScene().name);

        Text tip = null;
        EngineHost.Build(() =>
        {
            Make<CustomLevelLoader>("loader").tag = "loader";
            var screen = Make<CustomeStartLoading>();
            screen.progress = Make<Image>();
            screen.mainText = Make<Text>();
            screen.textProgress = Make<Text>();
            tip = Make<Text>("tip");
            tip.gameObject.AddComponent<TextLoading>().texts = new List<string> { "first", "second" };
        });
        // The tip takes the first entry of its list as soon as the screen is built.
        Assert.Equal("first", tip.text);
        // The loader stays on the loading scene at 4.5 s and has moved to menu by 5.5 s.
        EngineHost.RunSeconds(4.5f);
        Assert.Equal("loading", SceneManager.GetActiveScene().name);
        EngineHost.RunSeconds(1f);
        Assert.Equal("menu", SceneManager.GetActiveScene().name);
        // Showing an interstitial after the menu has loaded must not produce the continue-load log
        // entry checked here.
        AMEvents.Ad.Interstitial.Show();
        Assert.DoesNotContain(EngineHost.Log, l => l.Contains("PRKR_ContinueLoad_start"));
        Assert.Empty(EngineHost.Exceptions);

        // With firstScene set to Menu, the bundle loader is expected to open that scene within
        // five frames.
        EngineHost.Build(() => { var b = Make<AssetBundleLoader>(); b.assetBundleName = "gcc_config.json"; b.firstScene = "Menu"; });
        EngineHost.RunFrames(5);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void MusicAndBackgroundSoundFollowTheSavedSoundVolume()
    {
        // With a saved volume of 0.5, music is expected at 0.3 and the background at 0.5 ×
        // coefficient 0.8 = 0.4, looping. Both sources follow a later change to 0 without a
        // rebuild.
        UserSettings.SetSoundVolume(0.5f);
        AudioSource music = null, back = null;
        EngineHost.Build(() =>
        {
            music = Make<AudioSource>("music");
            music.gameObject.AddComponent<MusicController>().backgroundSounds = music;
            back = Make<AudioSource>("back");
            back.gameObject.AddComponent<ControllerBackgroundSound>().coefficient = 0.8f;
        });
        Assert.Equal(0.3f, music.volume, 3);
        Assert.Equal(0.4f, back.volume, 3);
        Assert.True(back.loop);
        UserSettings.SetSoundVolume(0f);
        Assert.Equal(0f, music.volume);
        Assert.Equal(0f, back.volume);
    }

    [Fact]
    public void CanvasHelpersFitTheScreenAndHalloweenRoadShowsItsBackdropAndCharacters()
    {
        // 2560 by 1600 has a 16:10 ratio, the same as the expected reference resolution of 1920 by
        // 1200; Aspects is expected to set the width-or-height match to 0.5.
        DeviceState.SetScreenSize(2560, 1600);
        // With location 13 chosen, the switchers are expected to turn on the halloween backdrop
        // and make ContentHalloween the scroll list's content.
        PlayerPrefsHelper.SetInt("ChosenLocation", 13);
        CanvasScaler byAspect = null, byRatio = null;
        BackSwitcher back = null;
        ScrollRect list = null;
        EngineHost.Build(() =>
        {
            byAspect = Make<CanvasScaler>();
            byAspect.gameObject.AddComponent<Aspects>();
            byRatio = Make<CanvasScaler>();
            byRatio.gameObject.AddComponent<CanvasRedactor>().canvasScaler = byRatio;
            back = Make<BackSwitcher>();
            back.normalBack = new GameObject("normal");
            back.halloweenBack = new GameObject("halloween");
            list = Make<ScrollRect>();
            var content = Make<HalloweenSwitcherCharacterContent>("contents", list.gameObject).gameObject;
            Make<RectTransform>("Content", content);
            Make<RectTransform>("ContentHalloween", content);
        });
        Assert.Equal(0.5f, byAspect.matchWidthOrHeight);
        Assert.Equal(new Vector2(1920, 1200), byRatio.referenceResolution);
        Assert.True(back.halloweenBack.activeSelf);
        Assert.Equal("ContentHalloween", list.content.name);
    }

    [Fact]
    public void TenthRewardedVideoStopsInterstitialsAndHidesTheNoAdsOffer()
    {
        RemoveADSForRewardElement el = null;
        CanvasController canvas = null;
        CustomeInterstitial ads = null;
        var block = new GameObject("block");
        // Nine rewards are already counted, so the single press below is the tenth.
        PlayerPrefsHelper.SetInt("ADSRewardCount", 9);
        EngineHost.Build(() =>
        {
            FreeRunMenuTests.MakeServices(dataPath);
            FreeRunTests.Fill(canvas = Make<CanvasController>());
            ads = Make<CustomeInterstitial>();
            // The element sits in a row inside block, so the test can see the press deactivate
            // that outer object.
            el = Make<RemoveADSForRewardElement>("el", Make<RectTransform>("row", block).gameObject);
            Set(el, "Button", Make<Image>());
            Set(el, "rewardCount", Make<Text>());
        });
        EngineHost.Frame();
        // Get reads the canvas controller's private timer object, which starts hidden and must
        // show after the tenth reward.
        var timer = Get<GameObject>(canvas, "noAdsTimerObject");
        Assert.False(timer.activeSelf);
        el.OnRewardButtonPress();
        EngineHost.RunFrames(5);
        Assert.True(AdsManager.blockInterstitial);
        Assert.False(block.activeSelf);
        Assert.True(timer.activeSelf);
        // Even after a full ad period plus one second, Show must produce no impression while
        // interstitials are blocked.
        EngineHost.RunSeconds(AdsManager.instance.configSettings.period + 1);
        ads.Show();
        EngineHost.RunFrames(5);
        Assert.Equal(0, InterstitialsShown());
    }
}
