using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: does the Unity host's part and no more. It creates the first scene's objects with the
/// fields a scene would set, registers a builder for each scene the run reaches, runs a bounded number
/// of frames and prints what happened. All behaviour comes from the game's scripts.
/// </summary>
public static class Program
{
    const int MaxFrames = 60 * 30;

    public static int Main()
    {
        string data = Path.Combine(Path.GetTempPath(), "game-example");
        if (Directory.Exists(data)) Directory.Delete(data, true);
        EngineHost.Reset(data);

        var scenes = new List<string>();
        SceneManager.sceneLoaded += (scene, mode) => scenes.Add(scene.name);

        EngineHost.RegisterScene("Loading", BuildLoading);
        EngineHost.RegisterScene("Menu", BuildMenu);
        EngineHost.LoadSceneNow("Loading");

        int frames = 0;
        while (frames < MaxFrames && !EngineHost.QuitRequested)
        {
            EngineHost.Frame();
            frames++;
            // Web requests answer in real time, so frames are given a little of it.
            System.Threading.Thread.Sleep(1);
            if (SceneManager.GetActiveScene().name == "Menu" && PanelManager.instance != null
                && PanelManager.instance.containPanelID(PanelID.MenuScreen) && !InternetManager.instance.progress && frames > 120) break;
        }

        Console.WriteLine("== frames run: " + frames);
        Console.WriteLine("== scenes loaded: " + string.Join(", ", scenes));
        Console.WriteLine("== panels open: " + (PanelManager.instance == null ? "none"
            : string.Join(", ", PanelManager.instance.currentPanel.Select(p => p.panelID.ToString()))));
        Console.WriteLine("== remote config: " + (PlayerPrefs.GetString("gcc_configs") == "" ? "none" : "from StreamingAssets/gcc_config.json"));
        Console.WriteLine("== script exceptions: " + EngineHost.Exceptions.Count);
        foreach (var e in EngineHost.Exceptions) Console.WriteLine(e);
        EngineHost.Quit();
        return 0;
    }

    /// <summary>The first scene: the loading screen and the managers that live across scenes.</summary>
    static void BuildLoading()
    {
        var managers = new GameObject("Managers");
        var ads = Scene.Add<AdsManager>(managers, "AdsManager");
        ads.configSettings = new AdsOption();
        ads.Ads = true;
        Scene.Add<StoreManager>(managers, "StoreManager");
        // The connection check is pointed at this machine's closed port, so the game takes its offline path.
        Scene.Add<InternetManager>(managers, "InternetManager").jalroLiaURL = "http://127.0.0.1:9/check_connection.html";
        Scene.Add<BalancerManager>(managers, "BalancerManager");
        Scene.Add<GameInfoParser>(managers, "GameInfoParser").gameInfo = GameData();

        var panels = Scene.Add<PanelManager>(null, "PanelManager");
        panels.startPanelID = PanelID.LoadingScreen;
        panels.panel.Add(Scene.Panel<LoadingPanel>(PanelID.LoadingScreen));
        panels.panel.Add(Scene.Panel<WaitingPanel>(PanelID.WaitingScreen));
    }

    /// <summary>The menu scene: its own PanelManager opening the main menu.</summary>
    static void BuildMenu()
    {
        var panels = Scene.Add<PanelManager>(null, "PanelManager");
        panels.startPanelID = PanelID.MenuScreen;
        var menu = Scene.Panel<MenuPanel>(PanelID.MenuScreen);
        menu.modePrefab = Scene.Prefab("ModeBar", typeof(ModeInfoPanel), typeof(Employment));
        menu.locationInfo.stageInfoPool = Scene.Add<StageInfoPool>(menu.gameObject, "Stages");
        panels.panel.Add(menu);
        panels.panel.Add(Scene.Panel<WaitingPanel>(PanelID.WaitingScreen));
    }

    /// <summary>The game's data asset: one location with one stage of one time-race mode, one character.</summary>
    static GameInfo GameData()
    {
        var info = ScriptableObject.CreateInstance<GameInfo>();
        Scene.Fill(info, 0);
        var stage = new StageSettings();
        var mode = new ModeSettings();
        Scene.Fill(mode, 0);
        stage.modeInfo.Add(mode);
        var location = new LocationSettings { name = "City" };
        location.stageInfo.Add(stage);
        info.locationInfo.Add(location);
        info.characterInfo.Add(new CharacterSettings { name = "Runner" });
        info.skinInfo.Add(new SkinsSettings());
        return info;
    }
}
