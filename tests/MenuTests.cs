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
    PanelManager manager;
    InternetManager internet;

    /// <summary>The menu scene: game data (location 1: stage 0 for 10 respect or 3 stars; character 1 for 20 respect, skin 1 for 5),
    /// the managers with the connection check pointed at a local file, and the panels the action adds.</summary>
    void Scene(Action panels)
    {
        File.WriteAllText(Path.Combine(dataPath, "check.html"), "ok");
        EngineHost.Build(() =>
        {
            var info = ScriptableObject.CreateInstance<GameInfo>();
            for (int l = 0; l < 2; l++)
            {
                var stage = new StageSettings { respectPrice = 10 };
                stage.priceInfo.Add(new PriceSettings { currencyType = Currency.Star, price = 3 });
                stage.modeInfo.Add(new ModeSettings());
                var location = new LocationSettings { name = "L" + l };
                location.stageInfo.Add(stage);
                info.locationInfo.Add(location);
            }
            for (int c = 0; c < 2; c++)
            {
                var character = new CharacterSettings { name = "C" + c };
                character.priceInfo.Add(new PriceSettings { currencyType = Currency.Reward, price = 20 * c });
                info.characterInfo.Add(character);
            }
            var skin = new SkinsSettings { characterType = Characters.Character1, skinType = (Skins)1 };
            skin.priceInfo.Add(new PriceSettings { currencyType = Currency.Reward, price = 5 });
            info.skinInfo.Add(skin);
            info.dataInfo.Add(new DataSettings { name = "Speed", maxLevel = 5 });
            info.gameModeInfo.Add(new GameModeSettings { name = "Run" });
            New<GameInfoParser>().gameInfo = info;
            New<AdsManager>();
            New<StoreManager>();
            internet = New<InternetManager>();
            internet.jalroLiaURL = "file://" + Path.Combine(dataPath, "check.html");
            manager = New<PanelManager>();
            Add<WaitingPanel>(PanelID.WaitingScreen);
            Add<NoInternetPanel>(PanelID.NoInternetScreen);
            panels();
        });
        EngineHost.Frame();
    }

    static T New<T>(params GameObject[] prefabs) where T : Component
    {
        var c = new GameObject(typeof(T).Name).AddComponent<T>();
        foreach (var p in prefabs) c.GetType().GetField(p.name).SetValue(c, p);
        Fill(c, 0);
        return c;
    }

    T Add<T>(PanelID id, params GameObject[] prefabs) where T : BasePanel
    {
        var panel = New<T>(prefabs);
        panel.panelID = id;
        manager.panel.Add(panel);
        return panel;
    }

    /// <summary>An inactive pooled element holding T, named after the field it goes in.</summary>
    static GameObject Prefab<T>(string field) where T : Component
    {
        var go = new GameObject(field);
        go.SetActive(false);
        go.AddComponent<Employment>();
        Fill(go.AddComponent<T>(), 0);
        return go;
    }

    /// <summary>Sets unset inspector fields as a scene holds them: child objects and components, serializable parts.</summary>
    static void Fill(object target, int depth)
    {
        var owner = (target as Component)?.gameObject;
        for (var t = target.GetType(); t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                object v = f.GetValue(target);
                if (v is GameObject[] array) { for (int i = 0; i < array.Length; i++) array[i] ??= Child(owner, f.Name); continue; }
                if (v != null && !(v is UnityEngine.Object o && !o)) { if (f.FieldType.IsSerializable && f.FieldType.IsClass && !(v is string) && !(v is IEnumerable)) Fill(v, depth + 1); continue; }
                var ft = f.FieldType;
                if (ft == typeof(GameObject)) v = Child(owner, f.Name);
                else if (ft == typeof(Transform)) v = Child(owner, f.Name).transform;
                else if (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract && depth < 3) { v = Child(owner, f.Name).AddComponent(ft); Fill(v, depth + 1); }
                else if (ft.IsSerializable && ft.IsClass && !typeof(UnityEngine.Object).IsAssignableFrom(ft) && ft != typeof(string) && !typeof(IEnumerable).IsAssignableFrom(ft)) { v = Activator.CreateInstance(ft); Fill(v, depth + 1); }
                else continue;
                f.SetValue(target, v);
            }
    }

    static GameObject Child(GameObject owner, string name)
    {
        var go = new GameObject(name);
        if (owner != null) go.transform.SetParent(owner.transform, false);
        return go;
    }

    bool Open(PanelID id) => manager.containPanelID(id);

    public new void Dispose()
    {
        foreach (var g in UnityEngine.Object.FindObjectsOfType<GameObject>()) if (g.transform.parent == null) g.SetActive(false);
        base.Dispose();
    }

    [Fact]
    public void MenuOpensCharacterAndStageScreens()
    {
        MenuPanel menu = null;
        Scene(() =>
        {
            menu = Add<MenuPanel>(PanelID.MenuScreen, Prefab<ModeInfoPanel>("modePrefab"));
            Add<CharacterPanel>(PanelID.CharacterScreen, Prefab<DataInfoPanel>("dataPrefab"));
            Add<StagePanel>(PanelID.StageScreen, Prefab<ModeInfoPanel>("modePrefab"));
        });
        Assert.True(Open(PanelID.MenuScreen));
        menu.OpenCharacterScreen();
        Assert.True(Open(PanelID.CharacterScreen));
        Assert.False(Open(PanelID.MenuScreen));
        menu.OpenStageScreen();
        Assert.True(Open(PanelID.StageScreen));
    }

    StageInfoPanel StageCard()
    {
        StageInfoPanel card = null;
        Scene(() =>
        {
            card = New<StageInfoPanel>(Prefab<LevelInfoPanel>("levelPrefab"));
            Add<ShopPanel>(PanelID.ShopScreen);
        });
        GameStats.SetLocation(1);
        card.ShowStage(1, 0);
        return card;
    }

    [Fact]
    public void StageInfoPanelBuysStageWithRespect()
    {
        var card = StageCard();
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
        card.Buy();
        Assert.False(GameStats.GetBoughtStage(1, 0));
        Assert.True(Open(PanelID.ShopScreen));

        GameStats.SetStarForLevel(0, 0, 0, 3);
        card.ShowStage(1, 0);
        Assert.True(GameStats.GetBoughtStage(1, 0));
    }

    [Fact]
    public void LevelInfoPanelSelectsAvailableLevel()
    {
        LevelInfoPanel level = null;
        Scene(() => level = New<LevelInfoPanel>());
        GameStats.SetLocation(1);
        GameStats.SetBoughtStage(1, 0, true);
        level.ShowLevel(1, 0, 0);
        level.Select();
        Assert.True(GameStats.GetIsSelectedLevel(1));
        Assert.Equal(0, GameStats.GetSelectStage(1));
        Assert.True(level.selector.GetBool("Select"));
    }

    [Fact]
    public void CharacterPanelBuysWithRespectThenSelects()
    {
        CharacterPanel panel = null;
        Scene(() => { panel = Add<CharacterPanel>(PanelID.CharacterScreen, Prefab<DataInfoPanel>("dataPrefab")); manager.startPanelID = PanelID.CharacterScreen; });
        GameStats.SetRespect(25);
        panel.SetPage(1);
        panel.characterPanelInfo.mainButton.onClick.Invoke();
        Assert.True(GameStats.GetBoughtCharacter(1));
        Assert.Equal(5, GameStats.GetRespect());
        Assert.Equal(1, GameStats.GetCharacter());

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
            for (int i = 0; i < 2; i++) { var s = new SkinPanelInfos(); Fill(s, 0); panel.skinPanelInfos.Add(s); }
            manager.startPanelID = PanelID.CustomizeScreen;
        });
        GameStats.SetRespect(7);
        panel.skinPanelInfos[1].button.onClick.Invoke();
        panel.skinPanelInfo.mainButton.onClick.Invoke();
        Assert.True(GameStats.GetBoughtSkin(0, 1));
        Assert.Equal(1, GameStats.GetSkin(0));
        Assert.Equal(2, GameStats.GetRespect());
        Assert.True(panel.skinPanelInfos[1].accept.activeSelf);
    }
}
