/*
 * Runs a checkpoint level end to end. Level builds the game info, the checkpoint managers, the
 * virtual camera and a player body wired up from components, and the tests then drive it with
 * input and frames. The shared fields hold the model manager, camera, character and observer that
 * Level creates for each test. Run supplies ground contact every frame, and detector results are
 * written into the detectors' fields by hand. Level sends the start event unless a test asks to
 * send it itself.
 */
using Cinemachine;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class LevelPlayerTests : EngineTest
{
    private ModelManager manager;
    private CinemachineVirtualCamera vcam;
    private Character character;
    private PlayerObjectObserver observer;

    /// <summary>A level with its character (camera targets only), a rival heading for one checkpoint 10 m ahead,
    /// the scene's virtual camera, and a runner built as the prefab holds it: body, observer, detectors, move, crouch, ladder.</summary>
    private void Level(bool started = true)
    {
        EngineHost.Build(() =>
        {
            // The info holds one location with one stage and one CheckpointRun mode, whose enemy
            // is active with a speed range of 2 to 4.
            var info = ScriptableObject.CreateInstance<GameInfo>();
            var mode = new ModeSettings { locationName = GameMode.CheckpointRun, timerSettings = new TimerSettings(), scoreSettings = new ScoreSettings(), pointSettings = new PointSettings(),
                enemySettings = new EnemySettings { active = true, enemyBehaviour = new EnemyBehaviour { difficulty = Difficulties.Normal, speed = new Vector2(2, 4) } } };
            var location = new LocationSettings();
            location.stageInfo.Add(new StageSettings());
            location.stageInfo[0].modeInfo.Add(mode);
            info.locationInfo.Add(location);
            // The character prefab carries only a CameraLink, with Head as both its follow and
            // look-at target.
            var hero = new GameObject("Hero").AddComponent<CameraLink>();
            hero.follow = hero.lookAt = new GameObject("Head").transform;
            hero.follow.SetParent(hero.transform);
            info.characterInfo.Add(new CharacterSettings { prefab = hero.gameObject });
            var rival = new GameObject("Rival");
            // Set stores the rival's NavMeshAgent into the controller's private navMeshAgent
            // field.
            Set(rival.AddComponent<AIController>(), "navMeshAgent", rival.GetComponent<NavMeshAgent>());
            info.enemyInfo.Add(new EnemyInfoSettings { prefab = rival });
            Make<GameInfoParser>().gameInfo = info;
            Make<DesktopManager>();

            // The level's only checkpoint is a box collider 10 m ahead on z under the CheckPoints
            // object; the free-run mode gets an empty level manager.
            var level = new LevelCheckPointManager { startPoint = new GameObject("Start"), enemyStartPoint = new GameObject("RivalStart"), checkPoints = new GameObject("CheckPoints") };
            Make<BoxCollider>("Point", level.checkPoints).transform.position = new Vector3(0, 0, 10);
            var stage = new StageCheckPointManager();
            stage.levelCheckPointManager.Add(level);
            var locationManager = new LocationCheckPointManager { freeRunMode = new LevelCheckPointManager() };
            locationManager.stageCheckPointManager.Add(stage);
            manager = Make<ModelManager>();
            manager.locationCheckPointManager.Add(locationManager);
            manager.virtualCameraManager = Make<VirtualCameraManager>("CM");
            vcam = Make<CinemachineVirtualCamera>("CM vcam", manager.virtualCameraManager.gameObject);
            vcam.gameObject.AddComponent<CinemachineTransposer>();
            // Both camera speeds are 60, and Set injects the vcam and these settings into private
            // fields of the camera manager.
            var settings = ScriptableObject.CreateInstance<CameraSettings>();
            settings.speed = settings.obstacleSpeed = 60;
            Set(manager.virtualCameraManager, "cinemachineVirtualCamera", vcam);
            Set(manager.virtualCameraManager, "cameraSettings", settings);

            // Capsule height 2 is the standing height that the crouch test expects back after
            // release.
            var body = new GameObject("Player") { tag = "Player" };
            body.AddComponent<Rigidbody>();
            body.AddComponent<CapsuleCollider>().height = 2;
            character = body.AddComponent<Character>();
            observer = body.AddComponent<PlayerObjectObserver>();
            observer.character = character;
            observer.characterAnimator = body.AddComponent<Animator>();
            observer.objectDetector = Make<ObjectDetector>("Objects", body);
            observer.objectDetector.character = character;
            observer.objectDetector.characterCollider = body.GetComponent<CapsuleCollider>();
            observer.wallDetector = Make<WallDetector>("Walls", body);
            observer.animationControllerStates = body.AddComponent<AnimationControllerStates>();
            observer.animationControllerStates.playerObjectObserver = observer;
            observer.crouchDetector = Make<Detector>("CrouchDetector", body);
            observer.topDetector = Make<Detector>("TopDetector", body);
            observer.ladderDetector = Make<LadderDetector>("LadderDetector", body);
            // Casts find nothing in the stand-in: the tests report the ladder in the detector's place.
            observer.ladderDetector.enabled = false;
            // A single observer is shared by the controller and the move, crouch and ladder
            // abilities through the chained assignment.
            var controller = body.AddComponent<PlayerController>();
            controller.playerObjectObserver = body.AddComponent<MoveAbility>().playerObjectObserver = body.AddComponent<CrouchController>().playerObjectObserver =
                body.AddComponent<LadderAbility>().playerObjectObserver = observer;
            controller.moveAbility = body.GetComponent<MoveAbility>();
            controller.crouchController = body.GetComponent<CrouchController>();
            controller.HighAnimationControllers = controller.LowAnimationControllers = new BaseAnimation[0];
        });
        // The start event marks the game as started; it is skipped when started is false so a test
        // can check behaviour before the start.
        if (started) ModelManager.CallEndStartGameEvent();
        // Playing Grounded puts the animator in the ground state each test starts from.
        character.anim.Play("Grounded");
    }

    /// <summary>Frames with the ground under the feet, as the physics engine reports it before each step.</summary>
    private void Run(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            // A contact at the origin with an upward normal is sent before each frame so the
            // character has ground under it when the frame runs.
            character.SendMessage("OnCollisionStay", new Collision(null, default, new ContactPoint(Vector3.zero, Vector3.up)));
            EngineHost.Frame();
        }
    }

    [Fact]
    public void HoldingCrouchLowersTheRunnerAndReleasingStandsItUp()
    {
        Level();
        // Thirty grounded frames with Crouch held must push the CrouchToStand blend above 0.9 and
        // shrink the capsule from 2 to below 1.1; three frames after release must restore the full
        // 2.
        Input.SetButton("Crouch", true);
        Run(30);
        Assert.True(character.anim.GetFloat("CrouchToStand") > 0.9f);
        Assert.True(character.capsuleCollider.height < 1.1f);

        Input.SetButton("Crouch", false);
        Run(3);
        Assert.Equal(2f, character.capsuleCollider.height);
    }

    [Fact]
    public void JumpAtAReportedLadderHoldsTheRunnerOnItUntilItsTopThenLetsGo()
    {
        Level();
        var ladder = Make<BoxCollider>("Ladder");
        ladder.transform.position = new Vector3(1, 0, 1);
        ladder.transform.rotation = Quaternion.Euler(0, 90, 0);
        // The ladder is reported as found, with a hit point 1 m up on the ladder, which stands at
        // (1, 0, 1) turned 90° about y.
        observer.ladderDetector.isCheck = true;
        observer.ladderDetector.ladderHit = new RaycastHit { point = new Vector3(1, 1, 1), collider = ladder };
        // Two grounded frames followed by one frame with Jump held must put the runner on the
        // ladder, kinematic, with gravity off and StartLadder set.
        Run(2);
        Input.SetButton("Jump", true);
        Run(1);
        Assert.Equal(CharacterState.States.OnLadder, character.CharState);
        Assert.True(character.rb.isKinematic && !character.rb.useGravity && character.anim.GetBool("StartLadder"));

        character.anim.Play("Climbing Ladder");
        // Thirty frames of climbing up must turn the runner to the ladder's 90° and keep it within
        // 0.05 m of the ladder's base position while MovementLadderZ rises above 0.9.
        Input.SetAxis("Vertical", 1);
        Run(30);
        Assert.Equal(90f, character.transform.eulerAngles.y, 1);
        Assert.True(Vector3.Distance(character.transform.position, new Vector3(1, 0, 1)) < 0.05f);
        Assert.True(character.anim.GetFloat("MovementLadderZ") > 0.9f);

        // At the top the runner is blocked with ClimbUp set and its capsule off; only after the
        // animator is back in Grounded are the collider, gravity and dynamic physics restored.
        observer.ladderDetector.topCheck = true;
        Run(2);
        Assert.Equal(CharacterState.States.Blocked, character.CharState);
        Assert.True(character.anim.GetBool("ClimbUp") && !character.capsuleCollider.enabled);
        character.anim.Play("Grounded");
        Run(2);
        Assert.True(character.capsuleCollider.enabled && character.rb.useGravity && !character.rb.isKinematic);
    }

    [Fact]
    public void ALedgeTheCastsFindHangsTheRunnerOnIt()
    {
        Level();
        var climb = character.gameObject.AddComponent<ClimbingAbility>();
        climb.playerObjectObserver = observer;
        // What HasFoundLedge's casts report in the engine (they find nothing here): the ledge top ahead, above the hands.
        Set(climb, "topHit", new RaycastHit { point = new Vector3(0, 1.8f, 0.4f), collider = Make<BoxCollider>("Ledge") });
        // Given that ledge, BeginClimb must leave the runner in Climb within three frames:
        // hanging, kinematic, with gravity off and vertical root motion allowed.
        climb.BeginClimb();
        EngineHost.RunFrames(3);
        Assert.Equal(CharacterState.States.Climb, character.CharState);
        Assert.True(character.anim.GetBool("BeginHang") && character.rb.isKinematic && !character.rb.useGravity && character.allowRootMotionInYAxis);
    }

    [Fact]
    public void TheRivalWaitsForTheStartThenRunsToTheCheckpoint()
    {
        Level(false);
        // Without the start event, one second must leave the rival at the origin.
        var rival = manager.EnemyTransform();
        EngineHost.RunSeconds(1);
        Assert.Equal(Vector3.zero, rival.position);

        // After the start event, two seconds must carry the rival partway toward the checkpoint at
        // z 10, past z 2 but short of the point.
        ModelManager.CallEndStartGameEvent();
        EngineHost.RunSeconds(2);
        Assert.True(rival.position.z > 2 && rival.position.z < 10);
    }

    [Fact]
    public void TheVirtualCameraFollowsTheSpawnedCharacterAndLookInputRaisesOrLowersIt()
    {
        Level();
        // The vcam must follow the follow target of the spawned character's CameraLink.
        Assert.Same(manager.CharacterTransform().GetComponent<CameraLink>().follow, vcam.Follow);
        var body = vcam.GetComponent<CinemachineTransposer>();
        EngineHost.RunFrames(2);
        // After two frames the follow offset is (0, 2, -3); a second of LookVertical at 1 lowers
        // its height to 0 without changing its depth.
        Assert.True(Vector3.Distance(new Vector3(0, 2, -3), body.m_FollowOffset) < 0.01f);
        UnityEngine.Input.SetAxis("LookVertical", 1);
        EngineHost.RunSeconds(1);
        Assert.True(Vector3.Distance(new Vector3(0, 0, -3), body.m_FollowOffset) < 0.01f);
    }
}
