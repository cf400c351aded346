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
        EngineHost.RegisterScene("Game0", BuildGame);
        EngineHost.LoadSceneNow("Loading");

        int frames = 0, resultFrames = 0;
        while (frames < MaxFrames && !EngineHost.QuitRequested)
        {
            EngineHost.Frame();
            frames++;
            // Web requests answer in real time, so frames are given a little of it.
            System.Threading.Thread.Sleep(1);
            var panels = PanelManager.instance;
            // The player presses Play once the menu is up, runs forward through the level, turns down more time for an ad
            // (the back key), and the run ends at the level's result.
            if (SceneManager.GetActiveScene().name == "Menu" && panels != null && panels.containPanelID(PanelID.MenuScreen)
                && !InternetManager.instance.progress && frames > 120) GameObject.Find("PlayButton").GetComponent<Button>().onClick.Invoke();
            Input.SetAxis("Vertical", panels != null && panels.containPanelID(PanelID.GameScreen) ? 1 : 0);
            Input.SetKey(KeyCode.Escape, panels != null && panels.containPanelID(PanelID.AddTimeScreen));
            if (panels != null && panels.containPanelID(PanelID.ResultScreen) && ++resultFrames > 120) break;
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
        Scene.Add<Button>(menu.gameObject, "PlayButton").onClick.AddListener(menu.Play);
        panels.panel.Add(menu);
        // The stage screen: the stage bars and the stage cards, each card with its mode bar and its pool of level cards.
        var stages = Scene.Panel<StagePanel>(PanelID.StageScreen);
        stages.modePrefab = menu.modePrefab;
        stages.locationInfo.stageInfoPool = Scene.Add<StageInfoPool>(stages.gameObject, "Stages");
        stages.stageBigInfoPool = Scene.Add<StageBigInfoPool>(stages.gameObject, "StageCards");
        var card = Scene.Prefab("StageCard", typeof(StageInfoPanel), typeof(Employment)).GetComponent<StageInfoPanel>();
        card.modeInfo = Scene.Add<ModeInfoPanel>(card.gameObject, "Mode");
        card.levelInfoPool = Scene.Add<LevelInfoPool>(card.gameObject, "Levels");
        card.levelPrefab = Scene.Prefab("LevelCard", typeof(LevelInfoPanel), typeof(Employment));
        stages.stagePrefab = card.gameObject;
        panels.panel.Add(stages);
        panels.panel.Add(Scene.Panel<LoadingPanel>(PanelID.LoadingScreen));
        panels.panel.Add(Scene.Panel<WaitingPanel>(PanelID.WaitingScreen));
    }

    /// <summary>The game scene of location 0: the level's start point and checkpoint, its ModelManager, the tutorial's hints,
    /// the level's managers and its PanelManager, whose loading screen opens the game screen once the level is set.</summary>
    static void BuildGame()
    {
        var start = new GameObject("StartPoint");
        var checkPoints = new GameObject("CheckPoints");
        var point = Scene.Add<TriggerCheckPoint>(checkPoints, "CheckPoint");
        point.myCollider = point.gameObject.AddComponent<BoxCollider>();
        point.transform.position = new Vector3(0, 0, 30);
        var model = Scene.Add<ModelManager>(null, "ModelManager");
        model.effectPool = Scene.Add<EffectPool>(model.gameObject, "EffectPool");
        model.effect = Scene.Prefab("CheckPointEffect", typeof(Employment), typeof(ParticleEffect));
        model.destroyEffect = Scene.Prefab("CheckPointDestroyEffect", typeof(Employment), typeof(ParticleEffect));
        var stage = new StageCheckPointManager();
        stage.levelCheckPointManager.Add(new LevelCheckPointManager { startPoint = start, checkPoints = checkPoints });
        var location = new LocationCheckPointManager { freeRunMode = new LevelCheckPointManager() };
        location.stageCheckPointManager.Add(stage);
        model.locationCheckPointManager.Add(location);

        Scene.Add<Camera>(null, "Main Camera").tag = "MainCamera";
        var tutorial = Scene.Add<TutorialSettings>(null, "TutorialSettings");
        tutorial.stages = new GameObject[4];
        for (int i = 0; i < tutorial.stages.Length; i++) (tutorial.stages[i] = new GameObject("Stage" + i)).transform.SetParent(tutorial.transform);
        var audio = Scene.Add<AudioManager>(null, "AudioManager");
        audio.masterAudioMixer = new UnityEngine.Audio.AudioMixer("Snapshot - default");
        audio.Music = new MusicSnapshoter[0];
        Scene.Add<DesktopManager>(null, "DesktopManager");

        var panels = Scene.Add<PanelManager>(null, "PanelManager");
        panels.startPanelID = PanelID.LoadingScreen;
        panels.panel.Add(Scene.Panel<LoadingPanel>(PanelID.LoadingScreen));
        var game = Scene.Panel<GamePanel>(PanelID.GameScreen);
        game.miniMapPanelInfo.miniMapPool = Scene.Add<MiniMapPool>(game.gameObject, "MiniMap");
        game.miniMapPanelInfo.targetPointPrefab = Scene.Prefab("TargetPoint", typeof(Employment), typeof(Image));
        game.miniMapPanelInfo.enemyPointPrefab = Scene.Prefab("EnemyPoint", typeof(Employment), typeof(Image));
        panels.panel.Add(game);
        panels.panel.Add(Scene.Panel<ResultPanel>(PanelID.ResultScreen));
        panels.panel.Add(Scene.Panel<AddTimePanel>(PanelID.AddTimeScreen));
        panels.panel.Add(Scene.Panel<PausePanel>(PanelID.PauseScreen));
        panels.panel.Add(Scene.Panel<WaitingPanel>(PanelID.WaitingScreen));
    }

    /// <summary>The game's data asset: one location with one stage of one level (reach one checkpoint within 5 s), one character.</summary>
    static GameInfo GameData()
    {
        var info = ScriptableObject.CreateInstance<GameInfo>();
        Scene.Fill(info, 0);
        var stage = new StageSettings();
        var mode = new ModeSettings { locationName = GameMode.CheckpointRun };
        Scene.Fill(mode, 0);
        mode.timerSettings.timer = true;
        mode.timerSettings.time = 5;
        mode.pointSettings.point = true;
        mode.pointSettings.pointForWin = 1;
        stage.modeInfo.Add(mode);
        var location = new LocationSettings { name = "City" };
        location.stageInfo.Add(stage);
        info.locationInfo.Add(location);
        info.gameModeInfo.Add(new GameModeSettings { gameModeType = GameMode.CheckpointRun, name = "Checkpoint run", starToRespect = new List<int> { 0, 10, 20, 30 } });
        for (int s = 1; s <= 3; s++) info.starInfo.Add(new StarSettings { numberOfStar = s, percent = (s - 1) * 45 });
        var runner = new CharacterSettings { name = "Runner", prefab = Runner.Prefab() };
        runner.positivePhrase.Add(null);
        runner.negativePhrase.Add(null);
        info.characterInfo.Add(runner);
        info.skinInfo.Add(new SkinsSettings());
        return info;
    }
}
