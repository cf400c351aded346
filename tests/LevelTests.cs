/*
 * Builds a checkpoint-run location from GameInfo data and a ModelManager, then plays it through
 * the panels, timer, tricks and results. MakeLevel assembles a GameInfo with one location, stage
 * and mode, two characters, and the checkpoint manager tree. Scene extends that to two timed
 * levels and builds a whole Game scene inside EngineHost.Build, with Fill and Part supplying every
 * unset serialized reference. Runner assembles a character body with its detectors and its jump
 * and slide moves. Tests then advance time, set input, send trigger and collision messages, and
 * read GameStats, open panels and UI texts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The fields hold the objects of the most recently built level, so after a scene reload they refer
/// to the new ones.
/// </summary>
public class LevelTests : EngineTest
{
    private GameObject startPoint, checkPoints, hero;
    private GameInfo info;

    /// <summary>A one-level location: game info with two characters (the second one tried), and a ModelManager for it.</summary>
    private ModelManager MakeLevel()
    {
        // A new GameInfo for each call; Scene's builder calls this again on every reload.
        info = ScriptableObject.CreateInstance<GameInfo>();
        // One checkpoint-run mode needing one point, with default timer, score and enemy settings.
        var mode = new ModeSettings { locationName = GameMode.CheckpointRun, timerSettings = new TimerSettings(), scoreSettings = new ScoreSettings(), pointSettings = new PointSettings { point = true, pointForWin = 1 }, enemySettings = new EnemySettings() };
        var stage = new StageSettings();
        stage.modeInfo.Add(mode);
        var location = new LocationSettings();
        location.stageInfo.Add(stage);
        info.locationInfo.Add(location);
        hero = new GameObject("Hero");
        hero.AddComponent<CameraLink>();
        info.characterInfo.Add(new CharacterSettings { prefab = hero });
        // The second character, Character2, has the prefab Tried and a Tricks characteristic at
        // level 1. With valueForLevel {1, 2}, the try test reads a tricksBonus of 2 for it and 1
        // for the first character, which has none.
        info.characterInfo.Add(new CharacterSettings { characterType = Characters.Character2, prefab = new GameObject("Tried", typeof(CameraLink)), characteristicinfo = { new CharacteristicSettings { type = CharacterData.Tricks, level = 1 } } });
        info.dataInfo.Add(new DataSettings { type = CharacterData.Tricks, valueForLevel = { 1, 2 } });
        // A skin icon for Character2; the result panel of a try game shows this icon.
        info.skinInfo.Add(new SkinsSettings { characterType = Characters.Character2, Icon = new Sprite() });
        var parserObject = new GameObject("GameInfoParser");
        // The parser is kept inactive until gameInfo is assigned, so it starts with the data in
        // place.
        parserObject.SetActive(false);
        parserObject.AddComponent<GameInfoParser>().gameInfo = info;
        parserObject.SetActive(true);

        startPoint = new GameObject("Start");
        // The character is expected to spawn here, at (3, 0, 4).
        startPoint.transform.position = new Vector3(3, 0, 4);
        checkPoints = new GameObject("CheckPoints");
        var point = new GameObject("Point");
        point.transform.SetParent(checkPoints.transform);
        // The single checkpoint under CheckPoints, with a BoxCollider.
        point.AddComponent<BoxCollider>();
        var levelObject = new GameObject("ModelManager");
        // The ModelManager stays inactive until a test switches it on.
        levelObject.SetActive(false);
        var manager = levelObject.AddComponent<ModelManager>();
        // The nesting is location, then stage, then level, each list holding one entry.
        var level = new LevelCheckPointManager { startPoint = startPoint, checkPoints = checkPoints };
        var stageManager = new StageCheckPointManager();
        stageManager.levelCheckPointManager.Add(level);
        // Free-run mode gets an empty level manager.
        var locationManager = new LocationCheckPointManager { freeRunMode = new LevelCheckPointManager() };
        locationManager.stageCheckPointManager.Add(stageManager);
        manager.locationCheckPointManager.Add(locationManager);
        return manager;
    }

    [Fact]
    public void ActivateGameSpawnsCharacterAtStartAndSwitchesOnCheckpoints()
    {
        var manager = MakeLevel();
        // Switching on the manager starts the game: the character is a clone placed at the start,
        // and the single checkpoint is active.
        manager.gameObject.SetActive(true);
        Assert.True(ModelManager.isInit);
        Assert.NotSame(hero.transform, manager.CharacterTransform());
        Assert.Equal(new Vector3(3, 0, 4), manager.CharacterTransform().position);
        Assert.True(checkPoints.activeSelf);
        Assert.Single(manager.activeCheckPoints());
    }

    private PlayerController MakePlayer(out Character character, out JumpController jump)
    {
        // The location must exist before the runner is built, and a DesktopManager is present for
        // input.
        MakeLevel();
        new GameObject("Desktop").AddComponent<DesktopManager>();
        var controller = Runner(out character);
        // The jump is the only high move.
        jump = (JumpController)controller.HighAnimationControllers[0];
        return controller;
    }

    /// <summary>A runner as the character prefab holds it: body, animator, observer, abilities, a jump (high) and a slide (low).</summary>
    private static PlayerController Runner(out Character character)
    {
        // The body is assembled inactive so that no component starts with its references unset; it
        // is switched on at the end.
        var body = new GameObject("Player") { tag = "Player" };
        body.SetActive(false);
        body.AddComponent<Rigidbody>();
        // Height 2, with the capsule also handed to the object detector.
        body.AddComponent<CapsuleCollider>().height = 2;
        var animator = body.AddComponent<Animator>();
        character = body.AddComponent<Character>();
        var observer = body.AddComponent<PlayerObjectObserver>();
        // Every detector and controller below shares this observer and the same character.
        observer.character = character;
        observer.characterAnimator = animator;
        observer.objectDetector = body.AddComponent<ObjectDetector>();
        observer.objectDetector.character = character;
        observer.objectDetector.characterCollider = body.GetComponent<CapsuleCollider>();
        observer.wallDetector = body.AddComponent<WallDetector>();
        observer.animationControllerStates = body.AddComponent<AnimationControllerStates>();
        observer.animationControllerStates.playerObjectObserver = observer;
        observer.crouchDetector = body.AddComponent<Detector>();
        var move = body.AddComponent<MoveAbility>();
        move.playerObjectObserver = observer;
        var crouch = body.AddComponent<CrouchController>();
        crouch.playerObjectObserver = observer;
        var controller = body.AddComponent<PlayerController>();
        controller.playerObjectObserver = observer;
        controller.moveAbility = move;
        controller.crouchController = crouch;
        // One high move (Jump) and one low move (Slide), both built by Trick.
        controller.HighAnimationControllers = new BaseAnimation[] { Trick(observer, "Jump") };
        controller.LowAnimationControllers = new BaseAnimation[] { Trick(observer, "Slide") };
        body.SetActive(true);
        return controller;
    }

    /// <summary>A move on its own child object (its name names the trick), played in the animator state of that name.</summary>
    private static JumpController Trick(PlayerObjectObserver observer, string name)
    {
        // The child's name, animator parameter and animator state name are all the trick's name.
        var child = new GameObject(name);
        child.transform.SetParent(observer.transform, false);
        var trick = child.AddComponent<JumpController>();
        trick.playerObjectObserver = observer;
        trick.AnimationParameters = new AnimationParameters();
        // One parameter item whose start type is the Jump state.
        trick.AnimationParameters.items.Add(new AnimationParameters.Item { AnimationTypeStart = CharacterState.States.Jump });
        trick.AnimationParameter = trick.AnimatorStateName = name;
        return trick;
    }

    /// <summary>Ground under the feet, as the physics engine reports it before a frame.</summary>
    private static void Ground(Character character)
    {
        // A contact at the origin with an upward normal and no other collider.
        character.SendMessage("OnCollisionStay", new Collision(null, default, new ContactPoint(Vector3.zero, Vector3.up)));
    }

    [Fact]
    public void InputMovesTheRunnerOnlyAfterTheStartAndJumpLiftsIt()
    {
        var controller = MakePlayer(out var character, out var jump);
        Input.SetAxis("Vertical", 1);
        Ground(character);
        EngineHost.Frame();
        // Before the start event, forward input leaves MovementZ at 0.
        Assert.Equal(0f, character.anim.GetFloat("MovementZ"));

        // After the event the same input moves the runner forward in the Walk state.
        ModelManager.CallEndStartGameEvent();
        Ground(character);
        EngineHost.Frame();
        Assert.True(character.anim.GetFloat("MovementZ") > 0);
        Assert.Equal(CharacterState.States.Walk, character.CharState);

        // The Jump button counts only from the Grounded state, on the ground.
        character.anim.Play("Grounded");
        Input.SetButton("Jump", true);
        Ground(character);
        EngineHost.Frame();
        Assert.True(jump.IsPlaying && jump.CanClimb);
        Assert.Equal(CharacterState.States.Jump, character.CharState);
        // The jump sets an upward velocity of 6.
        Assert.Equal(6f, character.rb.velocity.y);
        Assert.True(character.anim.GetBool("Jump"));

        // Another character's animator ending its move leaves this jump on; its own ends it.
        new GameObject("Rival").AddComponent<AnimatorEvents>().OnEndAnimation();
        Assert.Equal(CharacterState.States.Jump, character.CharState);
        character.gameObject.AddComponent<AnimatorEvents>().OnEndAnimation();
        Assert.Equal(CharacterState.States.Idle, character.CharState);
    }

    private PanelManager panels;
    private GamePanel game;
    private ResultPanel result;
    private TriggerCheckPoint point;
    private AddTimePanel addTime;
    private PausePanel pause;

    /// <summary>A Game scene: two timed one-checkpoint levels (10 s; stars at 0/50/90 % of time left, respect 10 per star),
    /// the level's managers, its checkpoint and the panels, GamePanel first; the scene opens the start panel.</summary>
    private void Scene(PanelID start = PanelID.GameScreen)
    {
        // The file that the InternetManager's jalroLiaURL points to.
        File.WriteAllText(Path.Combine(dataPath, "check.html"), "ok");
        EngineHost.Build(() =>
        {
            var manager = MakeLevel();
            // A 10-second timer; the add-time panel gives 5 more seconds.
            info.locationInfo[0].stageInfo[0].modeInfo[0].timerSettings = new TimerSettings { timer = true, time = 10, addTimeFromAddTimePanel = 5 };
            // The same mode object is added a second time, so both levels share one ModeSettings.
            info.locationInfo[0].stageInfo[0].modeInfo.Add(info.locationInfo[0].stageInfo[0].modeInfo[0]);
            // The second level has an empty checkpoint manager.
            manager.locationCheckPointManager[0].stageCheckPointManager[0].levelCheckPointManager.Add(new LevelCheckPointManager());
            // Stars at 0, 50 and 90 percent of time left, for s = 1, 2, 3.
            for (int s = 1; s <= 3; s++) info.starInfo.Add(new StarSettings { numberOfStar = s, percent = new[] { 0, 50, 90 }[s - 1] });
            // Respect by number of stars: 0, 10, 20 or 30.
            info.gameModeInfo.Add(new GameModeSettings { name = "Run", gameModeType = GameMode.CheckpointRun, starToRespect = new List<int> { 0, 10, 20, 30 } });
            // One null positive and one null negative phrase per character.
            foreach (var character in info.characterInfo) { character.positivePhrase.Add(null); character.negativePhrase.Add(null); }
            // The trigger lives on the level's one checkpoint, and its collider is that
            // checkpoint's BoxCollider.
            point = checkPoints.transform.GetChild(0).gameObject.AddComponent<TriggerCheckPoint>();
            point.myCollider = point.GetComponent<Collider>();
            Fill(manager, manager.gameObject, 0);
            // An empty music array stays empty, because Fill only fills null entries of an
            // existing array.
            var audio = New<AudioManager>();
            audio.Music = new MusicSnapshoter[0];
            Fill(audio, audio.gameObject, 0);
            New<DesktopManager>();
            // The id does not matter here; only panels use it.
            Add<AdsManager>(default).Ads = true;
            New<InternetManager>().jalroLiaURL = "file://" + Path.Combine(dataPath, "check.html");
            // Created before the panels so that Add can register them in panels.panel. GamePanel
            // is added first.
            panels = New<PanelManager>();
            panels.startPanelID = start;
            game = Add<GamePanel>(PanelID.GameScreen);
            result = Add<ResultPanel>(PanelID.ResultScreen);
            addTime = Add<AddTimePanel>(PanelID.AddTimeScreen);
            pause = Add<PausePanel>(PanelID.PauseScreen);
            Add<LoadingPanel>(PanelID.LoadingScreen);
            // Four null stages, each replaced by a new object when Fill runs with no owner.
            New<TutorialSettings>().stages = new GameObject[4];
            Fill(TutorialSettings.FindObjectOfType<TutorialSettings>(), null, 0);
            // Switching on the manager last starts the level with everything in place.
            manager.gameObject.SetActive(true);
        });
        // Set after the build.
        LoadingPanel.startScene = false;
    }

    /// <summary>The intro is over and the runner goes forward, which starts the timer.</summary>
    private static void Run()
    {
        // Two seconds for the intro, then the start event and forward input.
        EngineHost.RunSeconds(2);
        ModelManager.CallEndStartGameEvent();
        Input.SetAxis("Vertical", 1);
    }

    private static T New<T>() where T : Component => new GameObject(typeof(T).Name).AddComponent<T>();

    /// <summary>
    /// Fills the new component. A BasePanel also gets its id and is added to the panel manager's
    /// list.
    /// </summary>
    private T Add<T>(PanelID id) where T : Component
    {
        var c = New<T>();
        Fill(c, c.gameObject, 0);
        if (c is BasePanel panel) { panel.panelID = id; panels.panel.Add(panel); }
        return c;
    }

    /// <summary>Sets unset inspector fields as a scene holds them: child objects, components, lists, serializable parts.</summary>
    private static void Fill(object target, GameObject owner, int depth)
    {
        // Walks from the object's type up to, but excluding, MonoBehaviour. DeclaredOnly at each
        // level picks up every inherited field exactly once.
        for (var t = target.GetType(); t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                var ft = f.FieldType;
                var v = f.GetValue(target);
                // Skips private fields without SerializeField, fields already holding a live Unity
                // object, value types and strings. A destroyed Unity object counts as unset.
                if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null || v is UnityEngine.Object o && o || ft.IsValueType || ft == typeof(string)) continue;
                // A null array of Unity objects becomes a one-element array. Null entries of an
                // existing array are filled, and other entries are kept.
                if (ft.IsArray && typeof(UnityEngine.Object).IsAssignableFrom(ft.GetElementType()))
                {
                    var a = (Array)v ?? Array.CreateInstance(ft.GetElementType(), 1);
                    for (int i = 0; i < a.Length; i++) a.SetValue(a.GetValue(i) ?? Part(ft.GetElementType(), owner, f.Name, depth), i);
                    v = a;
                }
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) v ??= Activator.CreateInstance(ft);
                else if (typeof(UnityEngine.Object).IsAssignableFrom(ft)) v = Part(ft, owner, f.Name, depth);
                else if (ft.IsClass && ft.IsSerializable && !typeof(Delegate).IsAssignableFrom(ft) && depth < 3) { v ??= Activator.CreateInstance(ft); Fill(v, owner, depth + 1); }
                // Other field types are written back unchanged.
                f.SetValue(target, v);
            }
    }

    /// <summary>A child object for a field; prefabs and effects are pooled elements with image, text, animator and effect.</summary>
    private static object Part(Type type, GameObject owner, string name, int depth)
    {
        // ScriptableObjects below depth 3 are created and filled with no owner.
        if (typeof(ScriptableObject).IsAssignableFrom(type) && depth < 3) { var asset = ScriptableObject.CreateInstance(type); Fill(asset, null, depth + 1); return asset; }
        // An AudioMixer is created with the snapshot name Snapshot - default.
        if (type == typeof(UnityEngine.Audio.AudioMixer)) return new UnityEngine.Audio.AudioMixer("Snapshot - default");
        // Returns null for types that are neither GameObject nor component, for abstract types,
        // and for any component deeper than 2.
        if (type != typeof(GameObject) && (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || depth > 2)) return null;
        // Each part is a child of its owner and has a RectTransform.
        var go = new GameObject(name, typeof(RectTransform));
        if (owner != null) go.transform.SetParent(owner.transform, false);
        // A virtual camera gets a transposer before the camera itself is added.
        if (type == typeof(Cinemachine.CinemachineVirtualCamera)) go.AddComponent<Cinemachine.CinemachineTransposer>();
        // Fields whose names contain refab or ffect, such as prefab or Effect, become inactive
        // pooled elements carrying Employment, Animator, ParticleEffect, Image and Text.
        if (name.Contains("refab") || name.Contains("ffect"))
        {
            go.SetActive(false);
            go.AddComponent<Employment>();
            go.AddComponent<Animator>();
            // Filling at depth 3 stops nesting: the effect's component fields get null, and only
            // its GameObject fields get new objects.
            Fill(go.AddComponent<ParticleEffect>(), go, 3);
            go.AddComponent<Image>();
            go.AddComponent<Text>();
        }
        if (type == typeof(GameObject)) return go;
        if (type == typeof(Transform)) return go.transform;
        // The field's own component, filled one level deeper.
        var c = go.AddComponent(type);
        Fill(c, go, depth + 1);
        return c;
    }

    private void Collect(string tag = "PlayerTrigger")
    {
        // Any object tagged PlayerTrigger counts as the player reaching the checkpoint.
        var body = new GameObject("Trigger") { tag = tag }.AddComponent<CapsuleCollider>();
        point.SendMessage("OnTriggerEnter", body);
    }

    [Fact]
    public void LevelStartsThenTheCheckpointWinsWithStarsAndTheResultPaysRespectAndExperience()
    {
        GameStats.SetTutorialComplete(true);
        Scene();
        game.gameMusic.Add(new GameMusicGenerator { gameMode = GameMode.ComboRace });
        EngineHost.Frame();
        Assert.True(panels.containPanelID(PanelID.GameScreen));
        // The checkpoint counter shows 2.
        Assert.Equal("2", game.allCheckPoint.text);
        Run();
        EngineHost.RunSeconds(0.5f);
        // The checkpoint is taken 0.5 seconds into the 10-second timer, with 95 percent left,
        // above the 90 percent mark.
        Collect();
        EngineHost.Frame();
        // Collecting switches the checkpoint's collider off.
        Assert.False(point.myCollider.enabled);
        Assert.Equal("1/1", game.checkPointPanelInfo.checkPointText.text);
        EngineHost.RunSeconds(2.5f);
        Assert.True(panels.containPanelID(PanelID.ResultScreen));
        // Three stars, so 30 respect by starToRespect. The profile reaches level 2 and the next
        // level opens.
        Assert.Equal(3, GameStats.GetStarForLevel(0, 0, 0));
        Assert.True(result.resultCommonPanel.starObj[2].activeSelf);
        Assert.Equal(30, GameStats.GetRespect());
        Assert.Equal(2, GameStats.GetProfileLevel());
        Assert.Equal(0, GameStats.GetProfileExp());
        Assert.True(GameStats.GetAvailableLevel(0, 0, 1));

        // The reward doubles the respect to 60 and sets profile experience to 100; its button then
        // hides.
        result.CallReward();
        EngineHost.RunSeconds(1);
        Assert.Equal(60, GameStats.GetRespect());
        Assert.Equal(100, GameStats.GetProfileExp());
        Assert.False(result.doublePanel.doubleRewardButton.activeSelf);

        result.ResumeGame();
        // Resume moves on to level 1 through the loading screen, without going to the menu.
        Assert.Equal(1, GameStats.GetLevel(0));
        Assert.False(GameStats.inMenu);
        Assert.True(panels.containPanelID(PanelID.LoadingScreen));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void TimerRunningOutAndMoreTimeRefusedLosesWithHalfTheExperienceAndNoRespect()
    {
        GameStats.SetTutorialComplete(true);
        Scene();
        Run();
        // Ten seconds run out, and the add-time offer opens with time stopped.
        EngineHost.RunSeconds(10.5f);
        Assert.True(panels.containPanelID(PanelID.AddTimeScreen));
        Assert.Equal(0f, Time.timeScale);
        // Refusing starts time again, and the result comes between 1 and 2.5 seconds later.
        addTime.Close();
        Assert.Equal(1f, Time.timeScale);
        EngineHost.RunSeconds(1);
        Assert.False(panels.containPanelID(PanelID.ResultScreen));
        EngineHost.RunSeconds(1.5f);
        Assert.True(panels.containPanelID(PanelID.ResultScreen));
        // A loss pays no respect, gives 50 experience and leaves the next level closed.
        Assert.Equal(0, GameStats.GetRespect());
        Assert.Equal(50, GameStats.GetProfileExp());
        Assert.False(GameStats.GetAvailableLevel(0, 0, 1));
    }

    [Fact]
    public void MoreTimeByAdAddsItsSecondsAndTheGameGoesOn()
    {
        GameStats.SetTutorialComplete(true);
        Scene();
        Run();
        EngineHost.RunSeconds(10.5f);
        Assert.True(panels.containPanelID(PanelID.AddTimeScreen));
        // The ad closes the offer and adds addTimeFromAddTimePanel, 5 seconds. After 3.5 more
        // seconds about 1.5 are left, shown as 01:.
        addTime.CallReward();
        Assert.False(panels.containPanelID(PanelID.AddTimeScreen));
        Assert.Equal(1f, Time.timeScale);
        EngineHost.RunSeconds(3.5f);
        Assert.StartsWith("01:", game.timerPanelInfo.timerText.text);
        // The result appears only between 6.9 and 7.1 seconds after the reward, and the game is
        // not won.
        EngineHost.RunSeconds(3.4f);
        Assert.False(panels.containPanelID(PanelID.ResultScreen));
        EngineHost.RunSeconds(0.2f);
        Assert.True(panels.containPanelID(PanelID.ResultScreen));
        Assert.False(GameInfoParser.instance.GetCurrentWin());
    }

    [Fact]
    public void PauseStopsTheTimerAndBackResumesIt()
    {
        GameStats.SetTutorialComplete(true);
        Scene();
        Run();
        // The pause screen keeps the timer from running, even for 12 seconds.
        game.OpenPauseScreen();
        Assert.True(panels.containPanelID(PanelID.PauseScreen));
        EngineHost.RunSeconds(12);
        Assert.False(panels.containPanelID(PanelID.AddTimeScreen));
        // Escape pressed for one frame closes the pause screen.
        Input.SetKey(KeyCode.Escape, true);
        EngineHost.Frame();
        Input.SetKey(KeyCode.Escape, false);
        Assert.False(panels.containPanelID(PanelID.PauseScreen));
        // Once resumed, the full 10 seconds still have to run out.
        EngineHost.RunSeconds(10.5f);
        Assert.True(panels.containPanelID(PanelID.AddTimeScreen));
    }

    [Theory]
    [InlineData(false, "Game0")]
    [InlineData(true, "Menu")]
    public void ResultRestartReloadsTheLevelAndMenuLoadsTheMenu(bool menu, string scene)
    {
        GameStats.SetTutorialComplete(true);
        // The target scene is registered empty, so the load can finish.
        EngineHost.RegisterScene(scene, () => { });
        Scene();
        Run();
        // A loss, then 2.5 seconds until the result panel opens.
        ModelManager.CallLoseEvent();
        EngineHost.RunSeconds(2.5f);
        Action button = menu ? result.OpenMenuScreen : result.RestartGame;
        button();
        // Only the menu button sets inMenu; both buttons show the loading screen.
        Assert.Equal(menu, GameStats.inMenu);
        Assert.True(panels.containPanelID(PanelID.LoadingScreen));
        EngineHost.RunFrames(2);
        Assert.Equal(scene, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TutorialStagesFollowInputATriggerSlowsTimeForAHintAndTheWinCompletesIt()
    {
        // The tutorial is not marked complete here, so it runs.
        Scene();
        var stages = TutorialSettings.instance.stages;
        EngineHost.Frame();
        Assert.True(stages[0].activeSelf);
        // Looking right, then left, moves from stage 0 to stage 1.
        foreach (var look in new[] { 1f, -1f }) { Input.SetAxis("LookHorizontal", look); EngineHost.Frame(); }
        Input.SetAxis("LookHorizontal", 0);
        Assert.True(stages[1].activeSelf && !stages[0].activeSelf);
        // Run moves to stage 2, and Action stores stage 3.
        Input.SetButton("Run", true);
        EngineHost.Frame();
        Assert.True(stages[2].activeSelf && !stages[1].activeSelf);
        Input.SetButton("Action", true);
        EngineHost.Frame();
        Assert.Equal(3, PlayerPrefsHelper.GetInt("TutorialStage", 0));

        var zone = New<TutorialNextStage>();
        // Entering the zone shows stage 1 and slows time to 0.25 for 1 second, after which time
        // returns to 1.
        zone.stage = 1; zone.active = true; zone.currentTimescale = 0.25f; zone.time = 1;
        zone.SendMessage("OnTriggerEnter", new GameObject("Body") { tag = "Player" }.AddComponent<CapsuleCollider>());
        Assert.True(stages[1].activeSelf);
        Assert.Equal(0.25f, Time.timeScale);
        EngineHost.RunSeconds(1.1f);
        Assert.Equal(1f, Time.timeScale);

        Run();
        // The winning checkpoint completes the tutorial.
        Collect();
        EngineHost.RunSeconds(0.1f);
        Assert.True(GameStats.GetTutorialComplete());
    }

    /// <summary>Makes the level a combo race: 10 points a trick, 30 to win.</summary>
    private void ScoreLevel()
    {
        // Changes the mode object of the latest built level; call it after Scene.
        var mode = info.locationInfo[0].stageInfo[0].modeInfo[0];
        mode.locationName = GameMode.ComboRace;
        mode.pointSettings.point = false;
        // 30 points to win and 10 per trick.
        mode.scoreSettings = new ScoreSettings { score = true, scoreForWin = 30, scoreForAdded = 10, timeForMultiply = 5 };
        // A second Tricks entry, with the single value 1.
        info.dataInfo.Add(new DataSettings { type = CharacterData.Tricks, valueForLevel = { 1 } });
        info.gameModeInfo.Add(new GameModeSettings { name = "Combo", gameModeType = GameMode.ComboRace, starToRespect = new List<int> { 0, 10, 20, 30 } });
    }

    /// <summary>A runner on the ground running once the intro is over.</summary>
    private static Character ScoreRun()
    {
        // The runner must exist before Run.
        Runner(out var character);
        Run();
        character.anim.Play("Grounded");
        Ground(character);
        EngineHost.Frame();
        return character;
    }

    /// <summary>The button starts a move and the animator plays its state; then the runner lands (the physics ends a jump's rise) in the ground state.</summary>
    private static void PlayTrick(Character character, string button, string state)
    {
        // Press for one frame, then release so the next press is new.
        Input.SetButton(button, true);
        Ground(character);
        EngineHost.Frame();
        Input.SetButton(button, false);
        character.anim.Play(state);
        Ground(character);
        EngineHost.Frame();
        // Clearing the velocity ends the jump's rise before the Grounded state plays.
        character.rb.velocity = Vector3.zero;
        character.anim.Play("Grounded");
        Ground(character);
        EngineHost.Frame();
    }

    [Fact]
    public void TricksScoreWithARisingComboAndTheTargetScoreWins()
    {
        GameStats.SetTutorialComplete(true);
        Scene();
        ScoreLevel();
        var character = ScoreRun();
        foreach (var (button, state) in new[] { ("Jump", "Jump"), ("Crouch", "Slide") })
        {
            // The jump shows x1 and the slide x2.
            PlayTrick(character, button, state);
            Assert.Equal(button == "Jump" ? "x1" : "x2", game.scorePanelInfo.multiplyScoreText.text);
        }
        EngineHost.RunSeconds(0.1f);
        // 10 × 1 + 10 × 2 = 30 points, exactly the target, so the level is won.
        Assert.Equal("30/30", game.scorePanelInfo.scoreText.text);
        Assert.True(GameInfoParser.instance.GetCurrentWin());
    }

    [Fact]
    public void ATryGamePlaysAndReportsTheTriedCharacterAndTheRestartBringsBackTheChosenOne()
    {
        GameStats.SetTutorialComplete(true);
        // A restart rebuilds the scene, opening on the loading screen.
        EngineHost.RegisterScene("Game0", () => Scene(PanelID.LoadingScreen));
        GameStats.tryCharacterActive = true;
        // The try game uses character 1, which is Tried.
        GameStats.tryCharacter = 1;
        Scene();
        Run();
        Assert.Equal("Tried(Clone)", ModelManager.instance.CharacterTransform().name);
        Assert.Equal(2f, Get<float>(game, "tricksBonus"));
        Assert.Contains(EngineHost.Log, l => l.Contains("Level_Start") && l.Contains("Character=1"));
        ModelManager.CallLoseEvent();
        EngineHost.RunSeconds(2.5f);
        // The result panel shows the tried character's skin icon.
        Assert.Same(info.skinInfo[0].Icon, result.newLevelPanel.character.sprite);
        Assert.Contains(EngineHost.Log, l => l.Contains("Level_End") && l.Contains("Character=1"));
        // After the restart, the chosen first character and a tricks bonus of 1 come back.
        result.RestartGame();
        Assert.True(EngineHost.RunUntil(() => panels.containPanelID(PanelID.GameScreen), 60));
        Assert.Equal("Hero(Clone)", ModelManager.instance.CharacterTransform().name);
        Assert.Equal(1f, Get<float>(game, "tricksBonus"));
        Assert.Contains(EngineHost.Log, l => l.Contains("Level_Start") && l.Contains("Character=0"));
    }

    [Fact]
    public void ARestartedScoreLevelOpensItsGameScreenOnceLoadedAndCountsATrickOnce()
    {
        GameStats.SetTutorialComplete(true);
        // The reloaded scene is also a score level.
        EngineHost.RegisterScene("Game0", () => { Scene(PanelID.LoadingScreen); ScoreLevel(); });
        Scene();
        ScoreLevel();
        Run();
        ModelManager.CallLoseEvent();
        // One more frame: the frame after the press then runs a fixed step in the old scene, as a load taking frames does.
        EngineHost.RunSeconds(2.5f + 1 / 60f);
        result.RestartGame();
        Assert.True(EngineHost.RunUntil(() => panels.containPanelID(PanelID.GameScreen), 60));
        // One Level_Start for each load, so the restarted scene logs it only once.
        Assert.Equal(2, EngineHost.Log.FindAll(l => l.Contains("Level_Start")).Count);
        PlayTrick(ScoreRun(), "Jump", "Jump");
        EngineHost.RunSeconds(0.1f);
        // One jump in the restarted level counts 10 points once.
        Assert.Equal("10/30", game.scorePanelInfo.scoreText.text);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void TheIntroPoseHoldsTheTimerUntilItsStateIsLeft()
    {
        GameStats.SetTutorialComplete(true);
        Scene();
        // A runner whose observer gets an intro pose on an inactive child.
        var observer = Runner(out _).playerObjectObserver;
        var pose = new GameObject("Intro");
        pose.SetActive(false);
        pose.transform.SetParent(observer.transform, false);
        observer.animationOverridesController = pose.AddComponent<AnimationOverridesController>();
        observer.animationOverridesController.animator = observer.characterAnimator;
        var start = pose.AddComponent<StartState>();
        start.playerObjectObserver = observer;
        start.animationClips = new[] { new AnimationClip() };
        // animatorStateName is private to StateController, so it is found through that type; Set
        // looks only at StartState's own type.
        typeof(StateController).GetField("animatorStateName", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(start, "Start");
        Set(start, "animationParameter", "Start");
        pose.SetActive(true);
        Input.SetAxis("Vertical", 1);
        // While the intro pose holds, the timer stays at 10:00 even with forward input.
        EngineHost.RunSeconds(3);
        Assert.True(observer.characterAnimator.GetBool("Start"));
        Assert.Equal("10:00", game.timerPanelInfo.timerText.text);
        // Leaving the Start state for Grounded starts the clock: 1.5 seconds later it reads 08:.
        foreach (var state in new[] { "Start", "Grounded" }) { observer.characterAnimator.Play(state); EngineHost.Frame(); }
        EngineHost.RunSeconds(1.5f);
        Assert.StartsWith("08:", game.timerPanelInfo.timerText.text);
    }
}
