/*
 * Drives the menu panels of a Unity game through an engine host in xUnit tests. Each test calls
 * Scene, which builds game data, managers and the test's own panels inside EngineHost.Build and
 * then steps one frame. New, Add and Prefab create components, and Fill uses reflection to give
 * their unset inspector fields child objects, components and plain serializable instances. Tests
 * then call panel methods, press buttons, step frames or seconds, and assert on GameStats, the
 * manager's open panels, the host log or the active scene. The manager and internet fields are
 * shared with the tests and are set only once Scene has run. Dispose checks the host's recorded
 * exceptions and deactivates the root objects it finds.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The newest version's menu screens, each driven through its own panel.</summary>
public class MenuTests : EngineTest, IDisposable
{
    /// <summary>
    /// Set by Scene. Add appends each panel to its panel list, and Open asks it which panel IDs are
    /// showing.
    /// </summary>
    PanelManager manager;
    /// <summary>
    /// Kept so tests can redirect the connection check's URL or read its progress flag after Scene
    /// has run.
    /// </summary>
    InternetManager internet;

    /// <summary>The menu scene: game data (location 1: stage 0 of two levels, for 10 respect or 3 stars; character 1 for 20 respect, skin 1 for 5),
    /// the managers with the connection check pointed at a local file, and the panels the action adds.</summary>
    void Scene(Action panels)
    {
        // Writes the page that the connection check loads, so a request to it succeeds. A test
        // that appends to the URL points it at a missing file instead.
        File.WriteAllText(Path.Combine(dataPath, "check.html"), "ok");
        EngineHost.Build(() =>
        {
            var info = ScriptableObject.CreateInstance<GameInfo>();
            // Builds two locations, L0 and L1, each with one stage of two mode entries. The stage
            // and level tests buy the stage of location index 1.
            for (int l = 0; l < 2; l++)
            {
                // Every stage costs 10 respect or 3 stars. A test holding 15 respect that buys
                // stage 0 of location 1 is left with 5.
                var stage = new StageSettings { respectPrice = 10 };
                stage.priceInfo.Add(new PriceSettings { currencyType = Currency.Star, price = 3 });
                stage.modeInfo.Add(new ModeSettings());
                stage.modeInfo.Add(new ModeSettings());
                var location = new LocationSettings { name = "L" + l };
                location.stageInfo.Add(stage);
                info.locationInfo.Add(location);
            }
            // Character 0 costs 0 and character 1 costs 20 (20 * c). The tests pay this from
            // respect: 25 leaves 5, and 20 leaves 0.
            for (int c = 0; c < 2; c++)
            {
                var character = new CharacterSettings { name = "C" + c };
                character.priceInfo.Add(new PriceSettings { currencyType = Currency.Reward, price = 20 * c });
                info.characterInfo.Add(character);
            }
            // The single skin entry costs 5, so the customize test that starts with 7 respect ends
            // with 2.
            var skin = new SkinsSettings { characterType = Characters.Character1, skinType = (Skins)1 };
            skin.priceInfo.Add(new PriceSettings { currencyType = Currency.Reward, price = 5 });
            info.skinInfo.Add(skin);
            info.dataInfo.Add(new DataSettings { name = "Speed", maxLevel = 5 });
            info.gameModeInfo.Add(new GameModeSettings { name = "Run" });
            New<GameInfoParser>().gameInfo = info;
            New<AdsManager>().Ads = true;
            New<StoreManager>();
            // The mixer and the Sound2D asset are assigned inside the callback, before New calls
            // Fill on the manager, so Fill treats them as set and leaves them.
            New<AudioManager>(a => { a.masterAudioMixer = new UnityEngine.Audio.AudioMixer(); Fill(a.sound2D = ScriptableObject.CreateInstance<Sound2D>(), 0); });
            internet = New<InternetManager>();
            // Points the connection check at the local page written above, using a file URL.
            internet.jalroLiaURL = "file://" + Path.Combine(dataPath, "check.html");
            manager = New<PanelManager>();
            // The waiting and no-internet panels are always the first two entries in manager.panel
            // (indices 0 and 1). A test's own first panel is therefore index 2, which the casts of
            // manager.panel[1] and manager.panel[2] rely on.
            Add<WaitingPanel>(PanelID.WaitingScreen);
            Add<NoInternetPanel>(PanelID.NoInternetScreen);
            panels();
        });
        // One frame is stepped after the build, so the built objects have started before the test
        // acts on them.
        EngineHost.Frame();
    }

    /// <summary>
    /// Creates a root GameObject named after T and adds a T to it. The optional set runs before
    /// Fill, so any values it assigns count as set and are not replaced.
    /// </summary>
    static T New<T>(Action<T> set = null) where T : Component
    {
        var c = new GameObject(typeof(T).Name).AddComponent<T>();
        set?.Invoke(c);
        Fill(c, 0);
        return c;
    }

    T Add<T>(PanelID id, Action<T> set = null) where T : BasePanel
    {
        var panel = New<T>(set);
        panel.panelID = id;
        manager.panel.Add(panel);
        return panel;
    }

    /// <summary>An inactive pooled element holding T.</summary>
    static GameObject Prefab<T>(Action<T> set = null) where T : Component
    {
        // The object is deactivated before components are added, so the template's own components
        // do not start.
        var go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        go.AddComponent<Employment>();
        var c = go.AddComponent<T>();
        set?.Invoke(c);
        Fill(c, 0);
        return go;
    }

    /// <summary>Sets unset inspector fields as a scene holds them: child objects and components, serializable parts.</summary>
    static void Fill(object target, int depth)
    {
        // For plain serializable objects this is null, and Child then makes root objects instead
        // of children.
        var owner = (target as Component)?.gameObject;
        // Walks the type and its base types, stopping at MonoBehaviour or ScriptableObject so
        // engine base fields are left alone. DeclaredOnly keeps each level from listing inherited
        // fields again.
        for (var t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Only fields Unity would serialize are handled: public ones, or ones marked
                // SerializeField.
                if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                object v = f.GetValue(target);
                // Null array slots each get a new child named after the field. The array length is
                // kept, so an empty array stays empty.
                if (v is GameObject[] array) { for (int i = 0; i < array.Length; i++) array[i] ??= Child(owner, f.Name); continue; }
                // A set value is kept; destroyed engine objects compare false and are treated as
                // unset. A set instance of a serializable class is descended into, but strings and
                // collections are not.
                if (v != null && !(v is UnityEngine.Object o && !o)) { if (f.FieldType.IsSerializable && f.FieldType.IsClass && !(v is string) && !(v is IEnumerable)) Fill(v, depth + 1); continue; }
                var ft = f.FieldType;
                // Chooses by field type: a GameObject or Transform gets a child, and a concrete
                // Component gets a child carrying it. The depth < 3 limit applies only to this
                // component branch.
                if (ft == typeof(GameObject)) v = Child(owner, f.Name);
                else if (ft == typeof(Transform)) v = Child(owner, f.Name).transform;
                else if (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract && depth < 3) { v = Child(owner, f.Name).AddComponent(ft); Fill(v, depth + 1); }
                else if (ft.IsSerializable && ft.IsClass && !typeof(UnityEngine.Object).IsAssignableFrom(ft) && ft != typeof(string) && !typeof(IEnumerable).IsAssignableFrom(ft)) { v = Activator.CreateInstance(ft); Fill(v, depth + 1); }
                else continue;
                // Reached only when one of the branches produced a value. Fields of any other type
                // keep their value.
                f.SetValue(target, v);
            }
    }

    static GameObject Child(GameObject owner, string name)
    {
        var go = new GameObject(name);
        // worldPositionStays false makes the child keep a default local transform inside its
        // owner's space.
        if (owner != null) go.transform.SetParent(owner.transform, false);
        return go;
    }

    /// <summary>The roulette: nine bars a reel, one at x = 0 when it stops; the gain reel holds 5, the loss reel x3.</summary>
    BonusPanel Roulette() => Add<BonusPanel>(PanelID.RouletteScreen, p =>
    {
        // The gain reel has a single option, a bonus of 5, with startValue -4 and a delay of 1.
        p.commonBonusUpSettings = new CommonBonusUpSettings { respectBonusPrefab = Prefab<RespectBonusUpInfoPanel>(), startValue = -4, delay = 1 };
        p.commonBonusUpSettings.bonusSettings.Add(new BonusUpSettings { value = 5, probability = 1 });
        p.commonBonusDownSettings = new CommonBonusDownSettings { respectBonusPrefab = Prefab<RespectBonusDownInfoPanel>(), startValue = -4, delay = 1 };
        // The loss reel has a single option, a multiplier of 3. Collecting therefore gives 5 * 3 =
        // 15 respect, which the roulette test expects.
        p.commonBonusDownSettings.bonusSettings.Add(new BonusDownSettings { value = 3, probability = 1 });
    });

    /// <summary>
    /// True while the manager lists this panel ID among its open panels.
    /// </summary>
    bool Open(PanelID id) => manager.containPanelID(id);

    /// <summary>No script threw; open panels are hidden and objects disabled so their static event handlers are gone before the next test.</summary>
    public new void Dispose()
    {
        // The assertion sits in try and the cleanup in finally, so a failed assertion still tears
        // the scene down.
        try { Assert.Empty(EngineHost.Exceptions); }
        finally
        {
            // Each open panel is hidden through its own OnHide before its object is disabled.
            if (manager != null) foreach (var p in manager.currentPanel) p.OnHide();
            // Only root objects are deactivated; their children go inactive along with them.
            foreach (var g in UnityEngine.Object.FindObjectsOfType<GameObject>()) if (g.transform.parent == null) g.SetActive(false);
            base.Dispose();
        }
    }

    /// <summary>The stage screen: stage bars and stage cards, each card with its level cards.</summary>
    StagePanel Stages() => Add<StagePanel>(PanelID.StageScreen, p =>
    {
        p.modePrefab = Prefab<ModeInfoPanel>();
        // The stage template carries its own level template, so each stage card can create level
        // cards.
        p.stagePrefab = Prefab<StageInfoPanel>(c => c.levelPrefab = Prefab<LevelInfoPanel>());
    });

    [Fact]
    public void FirstLaunchOnlineReachesMenuWithBalancerConfig()
    {
        // Registers an empty Menu scene so the loading panel's scene load has a target.
        EngineHost.RegisterScene("Menu", () => { });
        // With startScene true the loading panel loads the next scene itself. Tests that only
        // check that it opened set this to false.
        LoadingPanel.startScene = true;
        Scene(() =>
        {
            manager.startPanelID = PanelID.LoadingScreen;
            Add<LoadingPanel>(PanelID.LoadingScreen);
        });
        // Five frames give the loading panel time to finish the connection check, read the
        // balancer config and switch to Menu.
        EngineHost.RunFrames(5);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.True(BalancerManager.Instance.configIsLoaded);
        Assert.Equal("local", BalancerManager.Instance.GetConfig());
    }

    [Fact]
    public void MenuShowsStarSharesAndOpensCharacterAndStageScreens()
    {
        MenuPanel menu = null;
        // Three stars on one of the two levels of location 0's stage. The asserts expect this to
        // show as half progress, on both the location button and the mode card.
        GameStats.SetStarForLevel(0, 0, 0, 3);
        Scene(() =>
        {
            // The location button info is a plain serializable object, so Fill creates its image
            // and other parts before it is added to the list.
            menu = Add<MenuPanel>(PanelID.MenuScreen, p => { p.modePrefab = Prefab<ModeInfoPanel>(); var b = new LocationButtonInfo(); Fill(b, 0); p.locationButtonsInfos.Add(b); });
            Add<CharacterPanel>(PanelID.CharacterScreen, p => p.dataPrefab = Prefab<DataInfoPanel>());
            Stages();
        });
        Assert.True(Open(PanelID.MenuScreen));
        Assert.Equal(0.5f, menu.locationButtonsInfos[0].progress.fillAmount);
        Assert.Equal(0.5f, menu.locationInfo.stageInfoPool.GetComponentInChildren<ModeInfoPanel>().progress.fillAmount);
        // Opening the character screen replaces the menu, as the next two asserts show.
        menu.OpenCharacterScreen();
        Assert.True(Open(PanelID.CharacterScreen));
        Assert.False(Open(PanelID.MenuScreen));
        menu.OpenStageScreen();
        Assert.True(Open(PanelID.StageScreen));
    }

    /// <summary>The card of stage 0 of location 1, as the stage screen lists it.</summary>
    StageInfoPanel StageCard()
    {
        // Builds the stage screen and the shop, selects location 1 and opens the stage screen so
        // its pool holds cards. Returns the first active card under the pool.
        StagePanel stages = null;
        Scene(() =>
        {
            stages = Stages();
            Add<ShopPanel>(PanelID.ShopScreen);
        });
        // The location is set before opening, so the screen lists location 1's stage.
        GameStats.SetLocation(1);
        manager.OpenPanel(PanelID.StageScreen);
        return stages.stageBigInfoPool.GetComponentInChildren<StageInfoPanel>();
    }

    [Fact]
    public void StageInfoPanelBuysStageWithRespect()
    {
        var card = StageCard();
        // 15 respect minus the price of 10 leaves 5. The purchase also marks a level of location 1
        // as selected.
        GameStats.SetRespect(15);
        card.Buy();
        Assert.True(GameStats.GetBoughtStage(1, 0));
        Assert.Equal(5, GameStats.GetRespect());
        Assert.True(GameStats.GetIsSelectedLevel(1));
    }

    [Fact]
    public void StageIsGivenForStarsAndShortRespectOpensShop()
    {
        var card = StageCard();
        // With too little respect the purchase fails and opens the shop instead.
        card.Buy();
        Assert.False(GameStats.GetBoughtStage(1, 0));
        Assert.True(Open(PanelID.ShopScreen));

        // Three stars in location 0 meet the star price of 3, so showing the card again grants the
        // stage without any payment.
        GameStats.SetStarForLevel(0, 0, 0, 3);
        card.ShowStage(1, 0);
        Assert.True(GameStats.GetBoughtStage(1, 0));
    }

    [Fact]
    public void LevelInfoPanelSelectsAvailableLevel()
    {
        var level = StageCard().levelInfoPool.GetComponentInChildren<LevelInfoPanel>();
        // The stage is marked bought first, so its level counts as available.
        GameStats.SetBoughtStage(1, 0, true);
        level.Select();
        Assert.True(GameStats.GetIsSelectedLevel(1));
        Assert.Equal(0, GameStats.GetSelectStage(1));
        // The level's selector animator has its Select flag set.
        Assert.True(level.selector.GetBool("Select"));
    }

    [Fact]
    public void CharacterPanelBuysWithRespectThenSelects()
    {
        CharacterPanel panel = null;
        // The character screen is the start panel, so it is open after the first frame.
        Scene(() => { panel = Add<CharacterPanel>(PanelID.CharacterScreen, p => p.dataPrefab = Prefab<DataInfoPanel>()); manager.startPanelID = PanelID.CharacterScreen; });
        GameStats.SetRespect(25);
        // Page 1 shows character 1, so the main button buys it: 25 - 20 leaves 5, and then selects
        // it.
        panel.SetPage(1);
        panel.characterPanelInfo.mainButton.onClick.Invoke();
        Assert.True(GameStats.GetBoughtCharacter(1));
        Assert.Equal(5, GameStats.GetRespect());
        Assert.Equal(1, GameStats.GetCharacter());

        // Character 0 is free, so the main button only selects it.
        panel.SetPage(0);
        panel.characterPanelInfo.mainButton.onClick.Invoke();
        Assert.Equal(0, GameStats.GetCharacter());
    }

    [Fact]
    public void CustomizePanelBuysAndWearsSkin()
    {
        CustomizePanel panel = null;
        Scene(() =>
        {
            panel = Add<CustomizePanel>(PanelID.CustomizeScreen);
            // Two skin entries, each filled so that its button and accept marker exist. Entry 1 is
            // the priced skin.
            for (int i = 0; i < 2; i++) { var s = new SkinPanelInfos(); Fill(s, 0); panel.skinPanelInfos.Add(s); }
            manager.startPanelID = PanelID.CustomizeScreen;
        });
        GameStats.SetRespect(7);
        // The first click chooses entry 1. The main button then buys the skin for 5 and wears it,
        // leaving 2.
        panel.skinPanelInfos[1].button.onClick.Invoke();
        panel.skinPanelInfo.mainButton.onClick.Invoke();
        Assert.True(GameStats.GetBoughtSkin(0, 1));
        Assert.Equal(1, GameStats.GetSkin(0));
        Assert.Equal(2, GameStats.GetRespect());
        Assert.True(panel.skinPanelInfos[1].accept.activeSelf);
    }

    [Fact]
    public void TryCharacterFreeStartsLevelPaidBuysCharacter()
    {
        TryCharacterPanel panel = null;
        Scene(() =>
        {
            panel = Add<TryCharacterPanel>(PanelID.TryCharacterScreen, p => p.dataPrefab = Prefab<DataInfoPanel>());
            Add<LoadingPanel>(PanelID.LoadingScreen);
        });
        // Keeps the loading panel from loading a scene; the test only checks that it opened.
        LoadingPanel.startScene = false;
        GameStats.inMenu = false;
        // Setting tryGame to the balancer's current game number gives the free trial path. Setting
        // it to 0 later gives the paid path.
        GameStats.tryGame = BalancerManager.Instance.currentNumberOfGame();
        manager.OpenCooperativePanel(PanelID.TryCharacterScreen);
        panel.TryCharacter();
        Assert.True(GameStats.tryCharacterActive);
        Assert.Equal(1, GameStats.tryCharacter);
        Assert.True(Open(PanelID.LoadingScreen));
        Assert.False(GameStats.GetBoughtCharacter(1));

        // The loading screen is closed so the next Open check sees a fresh opening.
        manager.ClosePanel(PanelID.LoadingScreen);
        GameStats.tryGame = BalancerManager.Instance.currentNumberOfGame();
        manager.OpenCooperativePanel(PanelID.TryCharacterScreen);
        // Closing the free offer also leads on to loading.
        panel.Close();
        Assert.True(Open(PanelID.LoadingScreen));

        GameStats.tryGame = 0;
        // 20 respect exactly covers character 1, leaving 0, and the offer closes.
        GameStats.SetRespect(20);
        manager.OpenCooperativePanel(PanelID.TryCharacterScreen);
        panel.TryCharacter();
        Assert.True(GameStats.GetBoughtCharacter(1));
        Assert.Equal(0, GameStats.GetRespect());
        Assert.False(Open(PanelID.TryCharacterScreen));
    }

    [Fact]
    public void ShopPanelShowsItsObjectsAndSellsAdFreeTimeForRespect()
    {
        ShopPanel shop = null;
        MoneyObject money = null;
        RespectObject respect = null;
        RewardObject reward = null;
        Scene(() =>
        {
            shop = Add<ShopPanel>(PanelID.ShopScreen);
            shop.purchaseButton.Add(money = New<MoneyObject>());
            shop.purchaseButton.Add(respect = New<RespectObject>());
            shop.purchaseButton.Add(reward = New<RewardObject>());
            Roulette();
            // The money button gets the small pack ID. Its purchase button is expected to be
            // active once the shop opens.
            money.purchaseID = GameStats.small_gold_packID;
        });
        // The ad-free price of 10 is set before the shop opens, so the respect object's price text
        // shows it.
        BalancerManager.Instance.adsSettings.adsRespectPrice = 10;
        manager.OpenCooperativePanel(PanelID.ShopScreen);
        Assert.True(money.purchaseButton.activeSelf);
        Assert.Equal("respect 10", respect.purchasePrice.text);

        // 12 - 10 leaves 2, which is the number the shop's respect counter text ends with.
        GameStats.SetRespect(12);
        respect.TryBuy();
        Assert.Equal(2, GameStats.GetRespect());
        Assert.EndsWith("2", shop.respectPanelInfo.respectCount.text);

        reward.OpenRouletteScreen();
        // The roulette screen opens only after some frames have run, so three are stepped before
        // the check.
        EngineHost.RunFrames(3);
        Assert.True(Open(PanelID.RouletteScreen));
    }

    [Fact]
    public void PurchaseButtonBuysOnlyWhenTheStorePays()
    {
        PurchaseButton button = null;
        Scene(() =>
        {
            button = New<PurchaseButton>();
            button.purchaseType = PurchaseType.money;
            button.purchaseID = "traceur1";
            button.purchaseIDForSuccess.Add("traceur1");
            New<Character1InAppHandler>(h => h.purchaseID = "traceur1");
        });
        // OnShow is called before buying and OnHide at the end, pairing the button's setup and
        // teardown.
        button.OnShow();
        // Nothing is queued as a success, so the purchase fails: no character is granted and the
        // waiting screen closes again.
        button.TryBuy();
        EngineHost.RunFrames(5);
        Assert.False(GameStats.GetBoughtCharacter(1));
        Assert.False(Open(PanelID.WaitingScreen));

        // Called just before each purchase the test expects to succeed.
        UnityEngine.Purchasing.UnityPurchasing.TestCompleteNextPurchase();
        button.TryBuy();
        EngineHost.RunFrames(5);
        Assert.True(GameStats.GetBoughtCharacter(1));
        Assert.True(button.successSign.activeSelf);
        Assert.False(Open(PanelID.WaitingScreen));
        button.OnHide();
    }

    [Fact]
    public void StoreButtonBuysAndRestoreAsksTheStore()
    {
        StoreButton button = null;
        ShopPanel shop = null;
        Scene(() =>
        {
            button = New<StoreButton>();
            // The no-ads ID serves as both the purchase ID and the panel ID.
            button.purchaseID = button.panelID = GameStats.no_adsID;
            button.purchaseIDForSuccess.Add(GameStats.no_adsID);
            New<NoAdsInAppHandler>(h => h.purchaseID = GameStats.no_adsID);
            shop = Add<ShopPanel>(PanelID.ShopScreen);
        });
        UnityEngine.Purchasing.UnityPurchasing.TestCompleteNextPurchase();
        button.TryBuy();
        EngineHost.RunFrames(5);
        Assert.True(GameStats.GetBoughtNoAds());
        Assert.True(button.boughtSuccess.activeSelf);

        bool restored = false;
        // A static event, so the handler is attached once the scene is built and the flag is read
        // after frames have run.
        StoreManager.RestorePurchaseEvent += () => restored = true;
        shop.RestorePurchase();
        EngineHost.RunFrames(5);
        Assert.True(restored);
    }

    [Fact]
    public void OptionsPanelSetsSoundMusicSensitivityAndOpensPrivacy()
    {
        OptionsPanel options = null;
        ControlllerSettings touch = null;
        Scene(() =>
        {
            options = Add<OptionsPanel>(PanelID.SettingsScreen);
            touch = New<ControlllerSettings>(c => c.gameObject.AddComponent<Image>());
        });
        manager.OpenCooperativePanel(PanelID.SettingsScreen);
        options.OnSoundValueChange(0.25f);
        options.OnMusicValueChange(0.5f);
        options.OnSensivityXValueChange(1f);
        options.OnSensivityYValueChange(0.5f);
        Assert.Equal(0.25f, GameStats.GetSoundVolume());
        Assert.Equal(0.5f, GameStats.GetMusicVolume());
        Assert.Equal(1f, GameStats.GetSensitivityXVolume());
        // X at 1 and Y at 0.5 give (0.2, 0.1) on the touch pad, each value times 0.2.
        Assert.Equal(new Vector2(0.2f, 0.1f), touch.touchPad.m_sensitivity);
        options.OpenURL();
        // OpenURL is not carried out here; the host records it in its log.
        Assert.Contains(EngineHost.Log, l => l.Contains("OpenURL"));
    }

    [Fact]
    public void RouletteSpinsAndCollectsGainTimesLoss()
    {
        BonusPanel roulette = null;
        Scene(() => roulette = Roulette());
        manager.OpenCooperativePanel(PanelID.RouletteScreen);
        // Time scale is zeroed while the spin runs and RunUntil allows up to 600 steps for the win
        // flag. Scale is set back to 1 before Collect.
        Time.timeScale = 0;
        roulette.Activate();
        Assert.True(EngineHost.RunUntil(() => roulette.commonBonusSettings.rouletteWin.GetBool("Active"), 600));
        Time.timeScale = 1;
        roulette.Collect();
        // Gain 5 times loss 3 gives 15.
        Assert.Equal(15, GameStats.GetRespect());
        // Two seconds let the roulette close itself after collecting.
        EngineHost.RunSeconds(2);
        Assert.False(Open(PanelID.RouletteScreen));
    }

    [Fact]
    public void PaidVipOfferClosesItself()
    {
        OldBeggarPanel offer = null;
        Scene(() =>
        {
            offer = Add<OldBeggarPanel>(PanelID.OldBeggarScreen);
            New<OfferInAppHandler>(h => h.purchaseID = GameStats.VipID);
        });
        manager.OpenCooperativePanel(PanelID.OldBeggarScreen);
        // Nothing is queued as a success, so the first purchase fails and no-ads stays off.
        offer.OnBuyButtonClick();
        EngineHost.RunFrames(5);
        Assert.False(GameStats.GetBoughtNoAds());

        manager.OpenCooperativePanel(PanelID.OldBeggarScreen);
        UnityEngine.Purchasing.UnityPurchasing.TestCompleteNextPurchase();
        offer.OnBuyButtonClick();
        EngineHost.RunFrames(5);
        Assert.False(Open(PanelID.OldBeggarScreen));
        Assert.True(GameStats.GetBoughtNoAds());
        // A successful VIP purchase also grants no-ads and stage 0 of location 1, and the offer
        // closes itself.
        Assert.True(GameStats.GetBoughtStage(1, 0));
    }

    [Fact]
    public void OffersShowPagesAndClose()
    {
        XmasOfferPanel xmas = null;
        OfferBlackFridayPanel friday = null;
        StartOfferBlackFridayPanel start = null;
        CrossPanel cross = null;
        Scene(() =>
        {
            xmas = Add<XmasOfferPanel>(PanelID.XmasOfferScreen);
            friday = Add<OfferBlackFridayPanel>(PanelID.OfferBlackFriday);
            start = Add<StartOfferBlackFridayPanel>(PanelID.StartOfferBlackFriday);
            cross = Add<CrossPanel>(PanelID.CrossScreen);
        });
        manager.OpenCooperativePanel(PanelID.XmasOfferScreen);
        // After three seconds the asserts expect the pages to have slid left: page 0 past x = 0,
        // page 1 inside (1, 2499).
        EngineHost.RunSeconds(3);
        Assert.InRange(xmas.Pages[1].transform.localPosition.x, 1f, 2499f);
        Assert.True(xmas.Pages[0].transform.localPosition.x < 0);
        xmas.Close();
        Assert.False(Open(PanelID.XmasOfferScreen));

        manager.OpenCooperativePanel(PanelID.StartOfferBlackFriday);
        // The start offer closes and hands over to the Black Friday offer panel.
        start.ShowBlackFridayPanel();
        Assert.False(Open(PanelID.StartOfferBlackFriday));
        Assert.True(Open(PanelID.OfferBlackFriday));
        friday.Close();
        // Closing the Friday offer records that it has been shown once.
        Assert.True(GameStats.GetFirstShowOfferOfBlackFriday());

        manager.OpenCooperativePanel(PanelID.CrossScreen);
        // The cross screen pauses time at 0 and closing it restores 1.
        Assert.Equal(0f, Time.timeScale);
        cross.CloseCrossScreen();
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void ConnectionCheckShowsWaitingThenNoInternet()
    {
        ShopPanel shop = null;
        Scene(() => shop = Add<ShopPanel>(PanelID.ShopScreen));
        // Appending .missing points the check at a file that does not exist, so the request fails.
        internet.jalroLiaURL += ".missing";
        shop.RestorePurchase();
        // The waiting screen is already open when RestorePurchase returns, before any frame runs.
        Assert.True(Open(PanelID.WaitingScreen));
        EngineHost.RunFrames(5);
        Assert.False(Open(PanelID.WaitingScreen));
        Assert.True(Open(PanelID.NoInternetScreen));
        ((NoInternetPanel)manager.panel[1]).Close();
        Assert.False(Open(PanelID.NoInternetScreen));

        // With reachability off, InternetRequest takes the second callback before returning, as
        // the assert right after shows. The first callback would fail the test.
        EngineHost.InternetReachability = NetworkReachability.NotReachable;
        internet.InternetRequest(() => Assert.Fail("no connection"), () => manager.OpenCooperativePanel(PanelID.NoInternetScreen));
        Assert.True(Open(PanelID.NoInternetScreen));
    }

    [Fact]
    public void MenuBackKeyOpensExitPanelWhichClosesOrQuits()
    {
        ExitPanel exit = null;
        Scene(() =>
        {
            Add<MenuPanel>(PanelID.MenuScreen, p => p.modePrefab = Prefab<ModeInfoPanel>());
            exit = Add<ExitPanel>(PanelID.ExitScreen);
        });
        // Escape is held for exactly one frame, the frame in which the menu reads it.
        Input.SetKey(KeyCode.Escape, true);
        EngineHost.Frame();
        Input.SetKey(KeyCode.Escape, false);
        Assert.True(Open(PanelID.ExitScreen));
        exit.Close();
        Assert.False(Open(PanelID.ExitScreen));
        exit.Exit();
        // Exit's quit request is recorded by the host rather than ending the run.
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void MenuPlayStartsSelectedLevel()
    {
        MenuPanel menu = null;
        bool built = false;
        EngineHost.RegisterScene("Game1", () => built = true);
        Scene(() =>
        {
            menu = Add<MenuPanel>(PanelID.MenuScreen, p => p.modePrefab = Prefab<ModeInfoPanel>());
            Add<LoadingPanel>(PanelID.LoadingScreen);
        });
        // inMenu true and location 1 set up a start from the menu. The asserts expect Game1 to be
        // built and made active within two frames.
        LoadingPanel.startScene = false;
        GameStats.inMenu = true;
        GameStats.SetLocation(1);
        menu.Play();
        Assert.True(Open(PanelID.LoadingScreen));
        EngineHost.RunFrames(2);
        Assert.True(built);
        Assert.Equal("Game1", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void OldShopOffersBuyThroughCustomeIAP()
    {
        int money = 0;
        // A static counter for money purchases. Opening the old pack panel alone must leave it,
        // and the NoAds pref, at 0.
        ButtonInapp.BuyMoneyCheck += () => money++;
        Scene(() =>
        {
            New<UnityIAPShop>();
            New<CustomeIAP>();
            Add<BigMoneyPackPanel>(PanelID.BigPackMoneyScreen);
        });
        manager.OpenCooperativePanel(PanelID.BigPackMoneyScreen);
        EngineHost.RunSeconds(2);
        Assert.Equal(0, money);
        Assert.Equal(0, PlayerPrefsHelper.GetInt("NoAds", 0));
    }

    [Fact]
    public void StartOfferGrantsSkinsAndPausingPanelsRestoreTime()
    {
        Scene(() =>
        {
            Add<StartOfferPanel>(PanelID.StartOfferScreen);
            New<StartOfferInAppHandler>();
            Add<PurchaseSuccessPanel>(PanelID.PurchaseSuccessScreen);
            Add<NextRoundPanel>(PanelID.NextRoundScreen);
        });
        // StartOffer is index 2 in the panel list, which the cast below relies on.
        manager.OpenCooperativePanel(PanelID.StartOfferScreen);
        UnityEngine.Purchasing.UnityPurchasing.TestCompleteNextPurchase();
        ((StartOfferPanel)manager.panel[2]).OnBuyButtonClick();
        EngineHost.RunFrames(5);
        // A successful purchase grants skin 2 of character 0 and closes the offer.
        Assert.True(GameStats.GetBoughtSkin(0, 2));
        Assert.False(Open(PanelID.StartOfferScreen));

        manager.OpenCooperativePanel(PanelID.PurchaseSuccessScreen);
        // Two pausing panels are opened, leaving time at 0. Closing them in reverse order brings
        // it back to 1.
        manager.OpenCooperativePanel(PanelID.NextRoundScreen);
        Assert.Equal(0f, Time.timeScale);
        manager.ClosePanel(PanelID.NextRoundScreen);
        manager.ClosePanel(PanelID.PurchaseSuccessScreen);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void LockedLevelsAndStagesKeepThePlayedLevel()
    {
        LevelInfoPanel level = null;
        Scene(() => { level = New<LevelInfoPanel>(); Add<ShopPanel>(PanelID.ShopScreen); });
        GameStats.SetLocation(1);
        // Shows level 1 of stage 0 in location 1, which is not yet bought.
        level.ShowLevel(1, 0, 1);
        // 9 respect is one short of the stage price of 10.
        GameStats.SetRespect(9);
        // With the store not initialized, a purchase that is short opens the no-internet screen
        // rather than the shop.
        StoreManager.Instance.isInitialized = false;
        level.Select();
        Assert.False(GameStats.GetBoughtStage(1, 0));
        Assert.True(Open(PanelID.NoInternetScreen));

        // 10 respect pays exactly, leaving 0.
        GameStats.SetRespect(10);
        level.Select();
        Assert.True(GameStats.GetBoughtStage(1, 0));
        Assert.Equal(0, GameStats.GetRespect());

        // Selecting again on the bought stage selects level 1, while the played level stays 0.
        level.Select();
        Assert.Equal(1, GameStats.GetSelectLevel(1));
        Assert.Equal(0, GameStats.GetLevel(1));
    }

    // Settings and offers joined to the newest panels.

    [Fact]
    public void BalancerAdPeriodTimesInterstitials()
    {
        Scene(() => { });
        // Loads the shipped config into the PlayerPrefs key the balancer reads. Ten seconds pass
        // before Initialize.
        PlayerPrefs.SetString("gcc_configs", File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "gcc_config.json")));
        EngineHost.RunSeconds(10);
        BalancerManager.Instance.Initialize();
        EngineHost.RunFrames(5);
        // FirstStart 30, Period 90: the first ad about 30 s after the config is read, the next a period after the first.
        foreach (var wait in new[] { 30, 90 })
        {
            // Each wait is checked two seconds early and two seconds late. For the first ad that
            // means false at 28 s and true at 32 s after the config is read.
            EngineHost.RunSeconds(wait - 2);
            Assert.False(AdsManager.Instance.CanBeggarShow());
            EngineHost.RunSeconds(4);
            Assert.True(AdsManager.Instance.CanBeggarShow());
            AdsManager.Instance.ShowAds();
        }
    }

    [Fact]
    public void BalancerReadsTheOtherSectionsOfAConfigThatLacksOne()
    {
        Scene(() => { });
        var json = File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "gcc_config.json"));
        // Renaming the InApp key hides that section, and the try-character minimum changes from 4
        // to 6. The expected (6, 10) shows the other sections still load.
        PlayerPrefs.SetString("gcc_configs", json.Replace("\"InApp\"", "\"OldInApp\"").Replace("\"NumbersOfGameMin\": 4", "\"NumbersOfGameMin\": 6"));
        BalancerManager.Instance.Initialize();
        EngineHost.RunFrames(5);
        Assert.Equal(new Vector2Int(6, 10), BalancerManager.Instance.tryCharacterOption.numbersOfGame);
    }

    [Fact]
    public void BeggarBuysNoAdsThroughTheStore()
    {
        Scene(() => Add<BeggarPanel>(PanelID.BeggarScreen));
        manager.OpenCooperativePanel(PanelID.BeggarScreen);
        ((BeggarPanel)manager.panel[2]).OnBuyButtonClick();
        EngineHost.RunFrames(5);
        // Nothing is queued as a success, so the store logs a failure for the no-ads ID and clears
        // the progress flag and the waiting screen.
        Assert.Contains("Purchase failed: " + GameStats.no_adsID, EngineHost.Log);
        Assert.False(internet.progress);
        Assert.False(Open(PanelID.WaitingScreen));
    }

    [Fact]
    public void MoneyPacksGrantWhatTheShopShows()
    {
        Scene(() =>
        {
            New<SmallPackInAppHandler>(h => h.purchaseID = GameStats.small_gold_packID);
            New<MediumPackInAppHandler>(h => h.purchaseID = GameStats.medium_gold_packID);
            New<LargePackInAppHandler>(h => h.purchaseID = GameStats.large_gold_packID);
        });
        var packs = BalancerManager.Instance.inAppSettings;
        // The three packs add 100 + 200 + 400 = 700 respect once all three purchases succeed.
        packs.smallPackValue = 100; packs.mediumPackValue = 200; packs.largePackValue = 400;
        foreach (var id in new[] { GameStats.small_gold_packID, GameStats.medium_gold_packID, GameStats.large_gold_packID })
        {
            UnityEngine.Purchasing.UnityPurchasing.TestCompleteNextPurchase();
            StoreManager.Instance.Buy(id, "ShopPanel");
            EngineHost.RunFrames(5);
        }
        Assert.Equal(700, GameStats.GetRespect());
    }

    [Fact]
    public void SavedSensitivityIsReadOnStart()
    {
        GameStats.SetSensitivityXVolume(1f);
        GameStats.SetSensitivityYVolume(0.25f);
        ControlllerSettings touch = null;
        Scene(() => touch = New<ControlllerSettings>(c => c.gameObject.AddComponent<Image>()));
        // Saved X of 1 and Y of 0.25 are read back on start as 0.2 and 0.05.
        Assert.Equal(new Vector2(0.2f, 0.05f), touch.touchPad.m_sensitivity);
    }

    [Fact]
    public void BeggarPlaceOpensXmasThenBlackFriday()
    {
        StartOfferBlackFridayPanel start = null;
        Scene(() =>
        {
            Add<XmasOfferPanel>(PanelID.XmasOfferScreen);
            start = Add<StartOfferBlackFridayPanel>(PanelID.StartOfferBlackFriday);
            Add<OfferBlackFridayPanel>(PanelID.OfferBlackFriday);
        });
        var balancer = BalancerManager.Instance;
        // The xmas range runs from last year to next year so that now falls inside it, and the
        // xmas offer opens.
        balancer.xmasEvent.startGameEvent.year = DateTime.Now.Year - 1;
        balancer.xmasEvent.endGameEvent.year = DateTime.Now.Year + 1;
        balancer.OpenOffer();
        Assert.True(Open(PanelID.XmasOfferScreen));

        // A fresh GameEvent drops the xmas range, and the Black Friday flag lets the start offer
        // open. Once that is closed, the next call opens the offer itself.
        balancer.xmasEvent = new GameEvent();
        balancer.adsSettings.blackFridayOffer = true;
        balancer.OpenOffer();
        Assert.True(Open(PanelID.StartOfferBlackFriday));
        start.Close();
        balancer.OpenOffer();
        Assert.True(Open(PanelID.OfferBlackFriday));
    }

    [Fact]
    public void CrossClickOpensCrossScreen()
    {
        Scene(() => Add<CrossPanel>(PanelID.CrossScreen));
        AdsManager.Instance.configSettings.crossPanelAfterCrossClick = true;
        // CrossPurchase is private, so it is called through reflection. The config flag set just
        // before makes it open the cross screen.
        typeof(AdsManager).GetMethod("CrossPurchase", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(AdsManager.Instance, null);
        Assert.True(Open(PanelID.CrossScreen));
    }
}
