using UnityEngine;
using Xunit;

public class LevelTests : EngineTest
{
    private GameObject startPoint, checkPoints, hero;

    /// <summary>A one-level location: game info with one character, and a ModelManager for it.</summary>
    private ModelManager MakeLevel()
    {
        var info = ScriptableObject.CreateInstance<GameInfo>();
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
}
