/*
 * Drives two panel managers through a built scene: UIManager.PanelManager, aliased UIPanels, opens
 * and closes panels by type, while the global PanelManager tracks screens by PanelID. Scene()
 * creates both, plus internet, ads and audio components, and Panel<T>() then registers extra
 * panels with ui. The tests open a menu panel and exercise its sub-panels, a cooperative panel
 * that appears in the PanelID manager, a static offer driven by settings stored in PlayerPrefs, a
 * roulette bonus screen and a failing purchase. Each test closes the panels it opened.
 */
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;
using UIPanels = UIManager.PanelManager;
using Position = UIManager.PanelPosition;

public class UIManagerTests : EngineTest
{
    /// <summary>
    /// Manager queried by PanelID; the waiting screen and the roulette BonusPanel are added to its
    /// panel list.
    /// </summary>
    PanelManager screens;
    /// <summary>
    /// Type-keyed manager that the tests open and close panels through.
    /// </summary>
    UIPanels ui;

    /// <summary>
    /// Adds T to a new, disabled GameObject named after the type, optionally parented without
    /// keeping world position, so Awake and OnEnable wait until the caller fills the fields and
    /// activates it.
    /// </summary>
    static T Inactive<T>(GameObject parent = null) where T : Component
    {
        var go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go.AddComponent<T>();
    }


    /// <summary>The template's scene: both panel managers, the waiting screen, ads, sound and the internet check.</summary>
    void Scene()
    {
        screens = Make<PanelManager>();
        var waiting = Make<WaitingPanel>();
        waiting.panelID = PanelID.WaitingScreen;
        screens.panel.Add(waiting);
        ui = Make<UIPanels>();
        // The internet check's jalroLiaURL is pointed at a local file written into dataPath.
        File.WriteAllText(Path.Combine(dataPath, "check.html"), "ok");
        Make<InternetManager>().jalroLiaURL = "file://" + Path.Combine(dataPath, "check.html");
        // Ads and audio are wired while inactive and only then enabled; the final
        // EngineHost.Frame() lets their Start methods run before a test begins.
        var ads = Inactive<AdsManager>();
        ads.Ads = true;
        ads.configSettings = new AdsOption();
        ads.gameObject.SetActive(true);
        var audio = Inactive<AudioManager>();
        audio.masterAudioMixer = new AudioMixer();
        audio.sourceSFX = audio.gameObject.AddComponent<AudioSource>();
        audio.sound2D = ScriptableObject.CreateInstance<Sound2D>();
        audio.sound2D.click = new AudioClipSettings();
        audio.gameObject.SetActive(true);
        EngineHost.Frame();
    }

    T Panel<T>() where T : UIManager.Panel
    {
        // The panel stays inactive and is only added to ui.panels; the tests then show it by
        // opening it through ui.
        var panel = Inactive<T>();
        ui.panels.Add(panel);
        return panel;
    }

    [Fact]
    public void PanelManagerOpensAndClosesPanelsWithTheirSubPanels()
    {
        Scene();
        var menu = Panel<UIManager.Panel>();
        var respect = Make<RespectPointSubPanel>(null, menu.gameObject);
        var count = Make<Text>(null, menu.gameObject);
        Set(respect, "respectCount", count);
        // Once the panel opens, 1234 is shown as RescpectTextFormat("00001234"), the count padded
        // to eight digits.
        GameStats.SetRespect(1234);

        ui.OpenPanel(typeof(UIManager.Panel), Position.Last);
        Assert.True(menu.gameObject.activeSelf);
        Assert.Equal(GameStats.RescpectTextFormat("00001234"), count.text);
        Assert.True(ui.IsLastPanels(new TypeReferences.ClassTypeReference[] { typeof(UIManager.Panel) }));

        // WaitingPanel opened as a cooperative panel through ui shows up in the PanelID manager,
        // and closing it by type through ui removes it there as well.
        ui.OpenCooperativePanel(typeof(WaitingPanel), Position.Last);
        Assert.True(screens.containPanelID(PanelID.WaitingScreen));
        ui.ClosePanel(typeof(WaitingPanel));
        Assert.False(screens.containPanelID(PanelID.WaitingScreen));

        // After closing, the menu is hidden and no longer counts as the last panel.
        ui.ClosePanel(typeof(UIManager.Panel));
        Assert.False(menu.gameObject.activeSelf);
        Assert.False(ui.IsLastPanels(new TypeReferences.ClassTypeReference[] { typeof(UIManager.Panel) }));
    }

    [Fact]
    public void StaticOfferShowsRemoteSettingsAndEscapeClosesIt()
    {
        // The config is stored before Scene() builds the managers: ads off, cross after 2 seconds,
        // price hidden and a button label for the current language.
        PlayerPrefs.SetString("gcc_configs", "{\"config\":{\"offersSettings\":{\"adsSettings\":{\"activity\":false},"
            + "\"offerSettings\":{\"staticOfferSettings\":{\"crossAppearing\":2},\"showPrice\":false,\"buttonText\":"
            + "[{\"language\":\"" + LocalizeSpace.Localizator.Instance.CurrentLanguage + "\",\"value\":\"Buy now\"}]}}}}");
        Scene();
        var menu = Panel<UIManager.Panel>();
        var count = Make<Text>(null, menu.gameObject);
        Set(Make<RespectPointSubPanel>(null, menu.gameObject), "respectCount", count);
        var offer = Panel<StaticOfferPanel>();
        GameObject cross = new GameObject(), timerCross = new GameObject(), removeAds = new GameObject();
        var buttonText = Make<Text>();
        Set(offer, "offerCrossObj", cross);
        Set(offer, "offerTimerCrossObj", timerCross);
        Set(offer, "removeAdsInfo", removeAds);
        Set(offer, "purchasButtonText", buttonText);

        ui.OpenPanel(typeof(UIManager.Panel), Position.Last);
        ui.OpenCooperativePanel(typeof(StaticOfferPanel), Position.Last);
        // The label comes back upper-cased and the remove-ads info stays hidden. After 1 second
        // only the timer cross shows; at 2.5 seconds, past the 2-second crossAppearing, the plain
        // cross has replaced it.
        Assert.Equal("BUY NOW", buttonText.text);
        Assert.False(removeAds.activeSelf);
        EngineHost.RunSeconds(1);
        Assert.True(timerCross.activeSelf && !cross.activeSelf);
        EngineHost.RunSeconds(1.5f);
        Assert.True(cross.activeSelf && !timerCross.activeSelf);

        // Respect changes while the offer is open; Escape plus one frame closes the offer, and the
        // menu underneath shows the new value, 7 as "00000007".
        GameStats.SetRespect(7);
        Input.SetKey(KeyCode.Escape, true);
        EngineHost.Frame();
        Assert.False(offer.gameObject.activeSelf);
        Assert.True(menu.gameObject.activeSelf);
        Assert.Equal(GameStats.RescpectTextFormat("00000007"), count.text);
        ui.ClosePanel(typeof(UIManager.Panel));
    }

    [Fact]
    public void RewardSubPanelOpensBonusAfterTheRewardedVideo()
    {
        Scene();
        var bonus = Make<BonusPanel>();
        bonus.panelID = PanelID.RouletteScreen;
        bonus.respectPanelInfo = new RespectPanelInfo { respectCount = Make<Text>(), alert = new GameObject() };
        // Every settings block gets fresh objects, with poolCount 0, before the panel is
        // registered with screens under RouletteScreen.
        bonus.commonBonusSettings = new CommonBonusSettings { poolCount = 0, rouletteButton = new GameObject(), rouletteText = new GameObject(),
            backButton = new GameObject(), collectButton = new GameObject(), rouletteWin = Make<Animator>() };
        bonus.commonBonusUpSettings = new CommonBonusUpSettings { respectBonusInfoPool = Make<RespectBonusUpInfoPool>() };
        bonus.commonBonusDownSettings = new CommonBonusDownSettings { respectBonusInfoPool = Make<RespectBonusDownInfoPool>() };
        screens.panel.Add(bonus);
        var menu = Panel<UIManager.Panel>();
        var reward = Make<RewardSubPanel>(null, menu.gameObject);
        reward.purchaseButton = new GameObject();

        ui.OpenPanel(typeof(UIManager.Panel), Position.Last);
        Assert.True(reward.purchaseButton.activeSelf);
        // The roulette screen is checked straight after the call, with no frames run in between.
        reward.OpenRouletteScreen();
        Assert.True(screens.containPanelID(PanelID.RouletteScreen));
        screens.ClosePanel(PanelID.RouletteScreen);
        ui.ClosePanel(typeof(UIManager.Panel));
    }

    [Fact]
    public void PurchaseSubPanelBuyStaysUnpaid()
    {
        Scene();
        var menu = Panel<UIManager.Panel>();
        var noAds = Make<NonConsumableSubPanel>(null, menu.gameObject);
        noAds.purchaseID = "no_ads";
        noAds.purchaseIDForSuccess.Add("no_ads");
        noAds.purchaseButton = new GameObject();
        noAds.successSign = new GameObject();

        ui.OpenPanel(typeof(UIManager.Panel), Position.Last);
        // The buy button is shown once the menu opens.
        Assert.True(noAds.purchaseButton.activeSelf);
        // TryBuy followed by 10 frames must end in a logged "Purchase failed: no_ads", with the
        // bought count still 0 and the success sign hidden.
        noAds.TryBuy();
        EngineHost.RunFrames(10);
        Assert.Contains(EngineHost.Log, l => l.Contains("Purchase failed: no_ads"));
        Assert.Equal(0, GameStats.GetBoughtPurchase("no_ads"));
        Assert.False(noAds.successSign.activeSelf);
        ui.ClosePanel(typeof(UIManager.Panel));
    }
}
