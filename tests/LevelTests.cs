using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : EngineTest
{
    private GameObject startPoint, checkPoints, hero;
    private GameInfo info;

    /// <summary>A one-level location: game info with one character, and a ModelManager for it.</summary>
    private ModelManager MakeLevel()
    {
        info = ScriptableObject.CreateInstance<GameInfo>();
        var mode = new ModeSettings { locationName = GameMode.CheckpointRun, timerSettings = new TimerSettings(), scoreSettings = new ScoreSettings(), pointSettings = new PointSettings { point = true, pointForWin = 1 }, enemySettings = new EnemySettings() };
        var stage = new StageSettings();
        stage.modeInfo.Add(mode);
        var location = new LocationSettings();
        location.stageInfo.Add(stage);
        info.locationInfo.Add(location);
        hero = new GameObject("Hero");
        hero.AddComponent<CameraLink>();
        info.characterInfo.Add(new CharacterSettings { prefab = hero });
        var parserObject = new GameObject("GameInfoParser");
        parserObject.SetActive(false);
        parserObject.AddComponent<GameInfoParser>().gameInfo = info;
        parserObject.SetActive(true);

        startPoint = new GameObject("Start");
        startPoint.transform.position = new Vector3(3, 0, 4);
        checkPoints = new GameObject("CheckPoints");
        var point = new GameObject("Point");
        point.transform.SetParent(checkPoints.transform);
        point.AddComponent<BoxCollider>();
        var levelObject = new GameObject("ModelManager");
        levelObject.SetActive(false);
        var manager = levelObject.AddComponent<ModelManager>();
        var level = new LevelCheckPointManager { startPoint = startPoint, checkPoints = checkPoints };
        var stageManager = new StageCheckPointManager();
        stageManager.levelCheckPointManager.Add(level);
        var locationManager = new LocationCheckPointManager { freeRunMode = new LevelCheckPointManager() };
        locationManager.stageCheckPointManager.Add(stageManager);
        manager.locationCheckPointManager.Add(locationManager);
        return manager;
    }

    [Fact]
    public void ActivateGameSpawnsCharacterAtStartAndSwitchesOnCheckpoints()
    {
        var manager = MakeLevel();
        manager.gameObject.SetActive(true);
        Assert.True(ModelManager.isInit);
        Assert.NotSame(hero.transform, manager.CharacterTransform());
        Assert.Equal(new Vector3(3, 0, 4), manager.CharacterTransform().position);
        Assert.True(checkPoints.activeSelf);
        Assert.Single(manager.activeCheckPoints());
    }

    /// <summary>A runner as the character prefab holds it: body, animator, observer, abilities, jump.</summary>
    private PlayerController MakePlayer(out Character character, out JumpController jump)
    {
        MakeLevel();
        new GameObject("Desktop").AddComponent<DesktopManager>();
        var body = new GameObject("Player") { tag = "Player" };
        body.SetActive(false);
        body.AddComponent<Rigidbody>();
        body.AddComponent<CapsuleCollider>().height = 2;
        var animator = body.AddComponent<Animator>();
        character = body.AddComponent<Character>();
        var observer = body.AddComponent<PlayerObjectObserver>();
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
        jump = body.AddComponent<JumpController>();
        jump.playerObjectObserver = observer;
        jump.AnimationParameters = new AnimationParameters();
        jump.AnimationParameters.items.Add(new AnimationParameters.Item { AnimationTypeStart = CharacterState.States.Jump });
        jump.AnimationParameter = "Jump";
        var controller = body.AddComponent<PlayerController>();
        controller.playerObjectObserver = observer;
        controller.moveAbility = move;
        controller.crouchController = crouch;
        controller.HighAnimationControllers = new BaseAnimation[] { jump };
        controller.LowAnimationControllers = new BaseAnimation[0];
        body.SetActive(true);
        return controller;
    }

    /// <summary>Ground under the feet, as the physics engine reports it before a frame.</summary>
    private static void Ground(Character character)
    {
        character.SendMessage("OnCollisionStay", new Collision(null, default, new ContactPoint(Vector3.zero, Vector3.up)));
    }

    [Fact]
    public void InputMovesTheRunnerOnlyAfterTheStartAndJumpLiftsIt()
    {
        var controller = MakePlayer(out var character, out var jump);
        Input.SetAxis("Vertical", 1);
        Ground(character);
        EngineHost.Frame();
        Assert.Equal(0f, character.anim.GetFloat("MovementZ"));

        ModelManager.CallEndStartGameEvent();
        Ground(character);
        EngineHost.Frame();
        Assert.True(character.anim.GetFloat("MovementZ") > 0);
        Assert.Equal(CharacterState.States.Walk, character.CharState);

        character.anim.Play("Grounded");
        Input.SetButton("Jump", true);
        Ground(character);
        EngineHost.Frame();
        Assert.True(jump.IsPlaying && jump.CanClimb);
        Assert.Equal(CharacterState.States.Jump, character.CharState);
        Assert.Equal(6f, character.rb.velocity.y);
        Assert.True(character.anim.GetBool("Jump"));
    }

    private PanelManager panels;
    private GamePanel game;
    private ResultPanel result;
    private TriggerCheckPoint point;

    /// <summary>A Game scene: two timed one-checkpoint levels (10 s; stars at 0/50/90 % of time left, respect 10 per star),
    /// the level's managers, its checkpoint and the panels, GamePanel first.</summary>
    private void Scene()
    {
        File.WriteAllText(Path.Combine(dataPath, "check.html"), "ok");
        EngineHost.Build(() =>
        {
            var manager = MakeLevel();
            info.locationInfo[0].stageInfo[0].modeInfo[0].timerSettings = new TimerSettings { timer = true, time = 10, addTimeFromAddTimePanel = 5 };
            info.locationInfo[0].stageInfo[0].modeInfo.Add(info.locationInfo[0].stageInfo[0].modeInfo[0]);
            manager.locationCheckPointManager[0].stageCheckPointManager[0].levelCheckPointManager.Add(new LevelCheckPointManager());
            for (int s = 1; s <= 3; s++) info.starInfo.Add(new StarSettings { numberOfStar = s, percent = new[] { 0, 50, 90 }[s - 1] });
            info.gameModeInfo.Add(new GameModeSettings { gameModeType = GameMode.CheckpointRun, starToRespect = new List<int> { 0, 10, 20, 30 } });
            info.characterInfo[0].positivePhrase.Add(null);
            info.characterInfo[0].negativePhrase.Add(null);
            point = checkPoints.transform.GetChild(0).gameObject.AddComponent<TriggerCheckPoint>();
            point.myCollider = point.GetComponent<Collider>();
            Fill(manager, manager.gameObject, 0);
            Add<AudioManager>(default).Music = new MusicSnapshoter[0];
            New<DesktopManager>();
            New<AdsManager>();
            New<InternetManager>().jalroLiaURL = "file://" + Path.Combine(dataPath, "check.html");
            panels = New<PanelManager>();
            panels.startPanelID = PanelID.GameScreen;
            game = Add<GamePanel>(PanelID.GameScreen);
            result = Add<ResultPanel>(PanelID.ResultScreen);
            Add<AddTimePanel>(PanelID.AddTimeScreen);
            Add<PausePanel>(PanelID.PauseScreen);
            Add<BasePanel>(PanelID.LoadingScreen);
            New<TutorialSettings>().stages = new GameObject[4];
            Fill(TutorialSettings.FindObjectOfType<TutorialSettings>(), null, 0);
            manager.gameObject.SetActive(true);
        });
    }

    private static T New<T>() where T : Component => new GameObject(typeof(T).Name).AddComponent<T>();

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
        for (var t = target.GetType(); t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                var ft = f.FieldType;
                var v = f.GetValue(target);
                if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null || v is UnityEngine.Object o && o || ft.IsValueType || ft == typeof(string)) continue;
                if (ft.IsArray && typeof(UnityEngine.Object).IsAssignableFrom(ft.GetElementType()))
                {
                    var a = (Array)v ?? Array.CreateInstance(ft.GetElementType(), 1);
                    for (int i = 0; i < a.Length; i++) a.SetValue(a.GetValue(i) ?? Part(ft.GetElementType(), owner, f.Name, depth), i);
                    v = a;
                }
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) v ??= Activator.CreateInstance(ft);
                else if (typeof(UnityEngine.Object).IsAssignableFrom(ft)) v = Part(ft, owner, f.Name, depth);
                else if (ft.IsClass && ft.IsSerializable && !typeof(Delegate).IsAssignableFrom(ft) && depth < 3) { v ??= Activator.CreateInstance(ft); Fill(v, owner, depth + 1); }
                f.SetValue(target, v);
            }
    }

    /// <summary>A child object for a field; prefabs and effects are pooled elements with image, text, animator and effect.</summary>
    private static object Part(Type type, GameObject owner, string name, int depth)
    {
        if (typeof(ScriptableObject).IsAssignableFrom(type) && depth < 3) { var asset = ScriptableObject.CreateInstance(type); Fill(asset, null, depth + 1); return asset; }
        if (type == typeof(UnityEngine.Audio.AudioMixer)) return new UnityEngine.Audio.AudioMixer("Snapshot - default");
        if (type != typeof(GameObject) && (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || depth > 2)) return null;
        var go = new GameObject(name, typeof(RectTransform));
        if (owner != null) go.transform.SetParent(owner.transform, false);
        if (type == typeof(Cinemachine.CinemachineVirtualCamera)) go.AddComponent<Cinemachine.CinemachineTransposer>();
        if (name.Contains("refab") || name.Contains("ffect"))
        {
            go.SetActive(false);
            go.AddComponent<Employment>();
            go.AddComponent<Animator>();
            Fill(go.AddComponent<ParticleEffect>(), go, 3);
            go.AddComponent<Image>();
        }
        if (type == typeof(GameObject)) return go;
        if (type == typeof(Transform)) return go.transform;
        var c = go.AddComponent(type);
        Fill(c, go, depth + 1);
        return c;
    }

    private void Collect(string tag = "PlayerTrigger")
    {
        var body = new GameObject("Trigger") { tag = tag }.AddComponent<CapsuleCollider>();
        point.SendMessage("OnTriggerEnter", body);
    }

    [Fact]
    public void LevelStartsThenTheCheckpointWinsWithStarsAndTheResultPaysRespectAndExperience()
    {
        GameStats.SetTutorialComplete(true);
        Scene();
        EngineHost.Frame();
        Assert.True(panels.containPanelID(PanelID.GameScreen));
        Assert.Equal("2", game.allCheckPoint.text);
        EngineHost.RunSeconds(2);
        ModelManager.CallEndStartGameEvent();
        Input.SetAxis("Vertical", 1);
        EngineHost.RunSeconds(0.5f);
        Collect();
        EngineHost.Frame();
        Assert.False(point.myCollider.enabled);
        Assert.Equal("1/1", game.checkPointPanelInfo.checkPointText.text);
        EngineHost.RunSeconds(2.5f);
        Assert.True(panels.containPanelID(PanelID.ResultScreen));
        Assert.Equal(3, GameStats.GetStarForLevel(0, 0, 0));
        Assert.True(result.resultCommonPanel.starObj[2].activeSelf);
        Assert.Equal(30, GameStats.GetRespect());
        Assert.Equal(2, GameStats.GetProfileLevel());
        Assert.Equal(0, GameStats.GetProfileExp());
        Assert.True(GameStats.GetAvailableLevel(0, 0, 1));

        result.CallReward();
        EngineHost.RunSeconds(1);
        Assert.Equal(60, GameStats.GetRespect());
        Assert.Equal(100, GameStats.GetProfileExp());
        Assert.False(result.doublePanel.doubleRewardButton.activeSelf);

        result.ResumeGame();
        Assert.Equal(1, GameStats.GetLevel(0));
        Assert.False(GameStats.inMenu);
        Assert.True(panels.containPanelID(PanelID.LoadingScreen));
    }

    [Fact]
    public void TimerRunningOutLosesWithHalfTheExperienceAndNoRespect()
    {
        GameStats.SetTutorialComplete(true);
        Scene();
        EngineHost.RunSeconds(2);
        ModelManager.CallEndStartGameEvent();
        Input.SetAxis("Vertical", 1);
        EngineHost.RunSeconds(10.5f);
        Assert.False(panels.containPanelID(PanelID.ResultScreen));
        EngineHost.RunSeconds(2);
        Assert.True(panels.containPanelID(PanelID.ResultScreen));
        Assert.Equal(0, GameStats.GetRespect());
        Assert.Equal(50, GameStats.GetProfileExp());
        Assert.False(GameStats.GetAvailableLevel(0, 0, 1));
    }
}
