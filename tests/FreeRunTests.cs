/*
 * Drives the free-run scene end to end through EngineHost. Session registers a FREERUN scene whose
 * builder creates the services, a GlobalControllerFR and a FREERUN_GAME on an inactive object, and
 * a hero template. The builder applies the test's setup callback, lets Fill supply any empty
 * references, then switches the controllers on. Tests then fire triggers by SendMessage or direct
 * calls, play tricks through ActionEvents state entries, advance simulated time, and check the
 * controller state, PlayerPrefsHelper values, the log and the builds counter. Static settings and
 * event handlers changed by a test are restored in finally blocks, because every test in the
 * process shares them.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test starts from an engine and data path that EngineTest has just reset. The fields are
/// assigned inside Session's scene builder, so they always refer to the most recently built FREERUN
/// scene.
/// </summary>
public class FreeRunTests : EngineTest
{
    /// <summary>
    /// Builds a find-checkpoints trigger tagged Checkpoints_FindCheckPointsMode, with a trigger
    /// BoxCollider and a PointForWin. Its destroy and activate lists are empty, so collecting it
    /// touches no other object. Passing false leaves it built but inactive; the cheat test relies
    /// on this, because three checkpoints exist there but only the two active ones are collected.
    /// </summary>
    static PointForWin MakeCheckpoint(bool active = true)
    {
        var go = new GameObject("cp") { tag = "Checkpoints_FindCheckPointsMode" };
        go.AddComponent<BoxCollider>().isTrigger = true;
        var p = go.AddComponent<PointForWin>();
        p.destroyAnotherPoint = new GameObject[0];
        p.activeAnotherPoint = new GameObject[0];
        // Deactivation comes last, after every component and list is in place.
        go.SetActive(active);
        return p;
    }

    /// <summary>
    /// Reassigned by every FREERUN build, so after a restart these refer to the reloaded scene's
    /// session and controller.
    /// </summary>
    FREERUN_GAME game;
    GlobalControllerFR gc;
    /// <summary>
    /// The active Player-tagged object found after the first load. The FREERUN_GAME_UI test
    /// replaces it with its own hero.
    /// </summary>
    GameObject player;
    /// <summary>
    /// Incremented once per run of the FREERUN builder. A value of 2 after Final or Restart shows
    /// that the scene was loaded a second time.
    /// </summary>
    int builds;


    /// <summary>Gives every empty scene reference of c (objects, texts, images, arrays) a fresh object, as the scene would.</summary>
    internal static void Fill(object c)
    {
        // DeclaredOnly limits the walk to fields declared on c's own type; inherited fields are
        // left untouched. Each field gets a new object named after it, kept only for handled
        // types. GameObject and Transform fields take it directly, UI fields take it with
        // components, a GameObject[] gets five objects and a Transform[] two. For any other type
        // the object is destroyed again.
        foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
        {
            // Any non-null value is kept, including value types, because they box to non-null. So
            // numbers and references set by a setup callback survive, and only nulls and empty
            // arrays are replaced. Example: an int set to 2 stays 2, while a GameObject[] of
            // length 0 becomes five objects.
            if (f.GetValue(c) is object v && !(v is System.Array a && a.Length == 0)) continue;
            var go = new GameObject(f.Name);
            if (f.FieldType == typeof(GameObject)) f.SetValue(c, go);
            else if (f.FieldType == typeof(Transform)) f.SetValue(c, go.transform);
            else if (f.FieldType == typeof(Text) || f.FieldType == typeof(Image) || f.FieldType == typeof(Slider) || f.FieldType == typeof(TweenColorCanvas))
            {
                // All four tween components are added before the field's own component is looked
                // up. A UI field's object therefore also carries TweenAlphaCanvas, TweenScale,
                // TweenRotation and TweenColorCanvas.
                go.AddComponent<TweenAlphaCanvas>(); go.AddComponent<TweenScale>(); go.AddComponent<TweenRotation>(); go.AddComponent<TweenColorCanvas>();
                // For a TweenColorCanvas field, GetComponent finds the one just added. Text, Image
                // and Slider are not present yet, so they are added here.
                f.SetValue(c, go.GetComponent(f.FieldType) ?? go.AddComponent(f.FieldType));
            }
            else if (f.FieldType == typeof(GameObject[])) f.SetValue(c, new[] { go, new GameObject(), new GameObject(), new GameObject(), new GameObject() });
            else if (f.FieldType == typeof(Transform[])) f.SetValue(c, new[] { go.transform, new GameObject().transform });
            else Object.Destroy(go);
        }
    }

    /// <summary>The free-run scene in the stored mode: services, the controller, the session and a player prefab.</summary>
    void Session(int mode, System.Action<FREERUN_GAME> setup = null)
    {
        // Mode numbers used in this class, as the test names show: 0 find checkpoints, 1 scores, 2
        // combos, 3 one combo, 4 bot race.
        PlayerPrefsHelper.SetInt("ChosenMode", mode);
        // Stored as 1 for every session. The rating test sets it back to 0 after Session before it
        // expects the rating window.
        PlayerPrefsHelper.SetInt("RateUs", 1);
        // An empty menu scene, so OnMenuButton_Click and a NextLevelName of menu have something to
        // load.
        EngineHost.RegisterScene("menu", () => { });
        // The builder runs on every load of FREERUN, so a restart rebuilds everything and
        // increments builds again.
        EngineHost.RegisterScene("FREERUN", () =>
        {
            builds++;
            // The services are created first, each on its own object: sound with an AudioSource,
            // ads with a default AdsOption and ads switched on, panels, internet and the
            // interstitial.
            Make<SoundPlayer>().gameObject.AddComponent<AudioSource>();
            var ads = Make<AdsManager>(); ads.configSettings = new AdsOption(); ads.Ads = true;
            Make<PanelManager>();
            // jalroLiaURL points at a file named none under this test's data path. Only the
            // WinOnline test writes that file, so in every other session it does not exist.
            Make<InternetManager>().jalroLiaURL = "file://" + System.IO.Path.Combine(dataPath, "none");
            Make<CustomeInterstitial>();
            // Both controllers live on an inactive object, so neither starts before Fill and the
            // setup callback have run. The object is switched on at the end of the builder.
            var go = new GameObject("controllers"); go.SetActive(false);
            gc = go.AddComponent<GlobalControllerFR>(); Fill(gc);
            game = go.AddComponent<FREERUN_GAME>();
            // The hero is held as a template under an inactive parent. It carries the Player tag
            // and the child objects rig, hips and Helper_1.
            var prefabs = new GameObject("prefabs"); prefabs.SetActive(false);
            var hero = new GameObject("hero") { tag = "Player" };
            hero.transform.SetParent(prefabs.transform);
            var rig = new GameObject("rig"); rig.transform.SetParent(hero.transform);
            new GameObject("hips").transform.SetParent(rig.transform);
            new GameObject("Helper_1").transform.SetParent(hero.transform);
            hero.AddComponent<ThirdPersonUserControl>();
            // No Animator is added explicitly. This line relies on one being present once
            // ThirdPersonUserControl has been added.
            hero.GetComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController { name = "hero" };
            // Characters is private, so it is set by reflection. The one-entry array makes the
            // hero the only choice.
            Set(game, "Characters", new[] { hero.transform });
            // The end point gets a child named view.
            game.endPoint = new GameObject("EndPoint").transform; new GameObject("view").transform.SetParent(game.endPoint);
            // Created only so that the scene holds an object with this name; no reference to it is
            // kept.
            new GameObject("StartCheckPoint");
            game.whiteScreen = new GameObject("white"); game.whiteScreen.AddComponent<TweenAlphaCanvas>();
            // The callback runs before Fill, so any field it sets is kept, because Fill skips
            // fields that are already non-null.
            setup?.Invoke(game);
            Fill(game);
            // Switching the object on starts both controllers with their references complete.
            go.SetActive(true);
        });
        // Load, then run one frame so start-up code finishes before the player is looked up.
        EngineHost.LoadSceneNow("FREERUN");
        EngineHost.Frame();
        player = GameObject.FindGameObjectWithTag("Player");
    }

    /// <summary>
    /// The player's capsule, passed as the other collider in trigger calls.
    /// </summary>
    Collider PlayerCollider => player.GetComponent<CapsuleCollider>();

    /// <summary>
    /// Plays a trick the way the animator would. A fresh ActionEvents state carrying the action
    /// enters on the player's Animator, with default state info on layer 0.
    /// </summary>
    void Trick(ActionEvents.Actions action)
    {
        var state = ScriptableObject.CreateInstance<ActionEvents>();
        state.action = action;
        state.OnStateEnter(player.GetComponent<Animator>(), default, 0);
    }

    [Fact]
    public void FindCheckpointsSessionIsWonByCollectingAllAndFinalRestartsIt()
    {
        // Mode 0 with a target of two checkpoints.
        Session(0, g => g.checkpointForWin_FindCheckPointsMode = 2);
        var a = MakeCheckpoint(); var b = MakeCheckpoint();
        a.OnTriggerEnter(PlayerCollider);
        // After one of two checkpoints the counter reads ( 01/2 ): the count padded to two digits,
        // over the target.
        Assert.Equal("( 01/2 )", game.checkpointText.text);
        b.OnTriggerEnter(PlayerCollider);
        // The second checkpoint meets the target, but the win is delayed: the state is still
        // Normal immediately and becomes Win only after about a second.
        Assert.Equal(GlobalControllerFR.GlobalControllerFRState.Normal, gc.State);
        EngineHost.RunSeconds(1.1f);
        Assert.Equal(GlobalControllerFR.GlobalControllerFRState.Win, gc.State);
        Assert.True(gc.winFR.activeSelf);
        // Mode 0 stores 500 win experience. The scores mode below stores 100 and the bot race 400.
        Assert.Equal(500, PlayerPrefsHelper.GetInt("ExperienceForWinCommon"));
        Assert.Equal(1, PlayerPrefsHelper.GetInt("Win_FindCheckPoints"));

        // Final reloads FREERUN, so the builder has now run twice.
        game.OnToFinal_Click();
        EngineHost.Frame();
        Assert.Equal(2, builds);
    }

    [Fact]
    public void ScoresSessionCountsNewTricksWithTheComboAndIsWonAtTheTarget()
    {
        // Target 200 on a two-second timer, 60 for a dive and 70 for a flip. Repeats within 5
        // units are ignored, and the bonus controller is added for the combo.
        Session(1, g =>
        {
            g.scoresForWin = 200; g.timeLevel_ForScores = 2;
            g.scoreForDive = 60; g.scoreForFlip = 70;
            g.isNeedCheckingRecurringTrick = true; g.distToIgnorTrick = 5;
            g.gameObject.AddComponent<BonusControllerFR>();
        });
        Trick(ActionEvents.Actions.Dive);
        Assert.Equal(60f, PlayerPrefsHelper.GetFloat("FR_ScoreGlobal"));
        // The second dive at the same spot falls within distToIgnorTrick, so the score stays at
        // 60.
        Trick(ActionEvents.Actions.Dive);
        Assert.Equal(60f, PlayerPrefsHelper.GetFloat("FR_ScoreGlobal"));
        EngineHost.RunSeconds(1.5f); // the winning trick in the last second: the timer stops
        // The flip is a new trick with the combo raised: 60 + 2 × 70 = 200, exactly the target.
        Trick(ActionEvents.Actions.Flip);
        Assert.Equal(200f, PlayerPrefsHelper.GetFloat("FR_ScoreGlobal"));
        // A trick made after the target has been reached.
        Trick(ActionEvents.Actions.Dive);
        EngineHost.RunSeconds(1.1f);
        Assert.Equal(GlobalControllerFR.GlobalControllerFRState.Win, gc.State);
        // 1.5 + 1.1 = 2.6 seconds have passed, more than the two-second timer, yet no loss is
        // logged.
        Assert.DoesNotContain(EngineHost.Log, l => l.Contains("Result=Lose"));
        Assert.Equal(1, PlayerPrefsHelper.GetInt("FR_ScoresMode_Loc_0_Round"));
        Assert.Equal(100, PlayerPrefsHelper.GetInt("ExperienceForWinCommon"));
        // A StartWindow created after the win is inactive.
        Assert.False(Make<StartWindow>().gameObject.activeSelf);
    }

    [Fact]
    public void TimeRunningOutOffersTheAdAndTheRewardGivesTimeBack()
    {
        // rewardContinue is static, so the finally block resets it for later tests.
        CustomeBalance.rewardContinue = true;
        try
        {
            Session(1, g => { g.scoresForWin = 1000; g.timeLevel_ForScores = 3; g.timeUpForReward_ForScores = 10; });
            // 3.5 seconds outlast the three-second timer, and the reward offer opens instead of a
            // loss.
            EngineHost.RunSeconds(3.5f);
            Assert.Equal(GlobalControllerFR.GlobalControllerFRState.Reward, gc.State);
            Assert.True(Get<GameObject>(gc, "TimerLogo").activeSelf);
            game.CallReward();
            // The reward sets the clock to timeUpForReward_ForScores, which is 10 seconds.
            Assert.Equal(10f, Get<float>(game, "currentTime"));
            EngineHost.RunSeconds(1.1f);
            // 1.1 seconds later the clock reads 9, so it drops in whole seconds.
            Assert.Equal(9f, Get<float>(game, "currentTime"));
        }
        finally { CustomeBalance.rewardContinue = false; }
    }

    [Fact]
    public void CombosSessionIsLostWhenTimeRunsOutAndMenuLeavesIt()
    {
        // Combos mode: a two-second timer, three checkpoints to win, timeUp_CheckpointsForCombos
        // of 2 and a combo step of 1.
        Session(2, g => { g.timeLevel_CheckpointsForCombos = 2; g.checkpointsForWin_CheckpointsForCombos = 3; g.timeUp_CheckpointsForCombos = 2; g.incrementCombo = 1; });
        var cp = new GameObject("combo");
        cp.AddComponent<BoxCollider>().isTrigger = true;
        var point = cp.AddComponent<PointForWin_ModeCombo>();
        // Red and blue point objects, plus a child label carrying TweenScale.
        point.redPoint = new GameObject("red"); point.bluePoint = new GameObject("blue");
        new GameObject("label").AddComponent<TweenScale>().transform.SetParent(cp.transform);
        // One frame first, so the point's components start before the trigger fires.
        EngineHost.Frame();
        cp.SendMessage("OnTriggerEnter", PlayerCollider);
        // One checkpoint reached, and the combo needed for the active checkpoint rises by
        // incrementCombo to 1.
        Assert.Equal(1, PlayerPrefsHelper.GetInt("FR_CheckpointCurrent"));
        Assert.Equal(1, PlayerPrefsHelper.GetInt("FR_ScoresMode_ComboToActiveCheckpoint"));
        // After five seconds, with only one of three checkpoints reached, the session ends in a
        // loss.
        EngineHost.RunSeconds(5f);
        Assert.Equal(GlobalControllerFR.GlobalControllerFRState.Loss, gc.State);
        Assert.True(gc.lossFR.activeSelf);

        // Menu carries the global score into PayScores: 40 stored as a float reads back as the int
        // 40.
        PlayerPrefsHelper.SetFloat("FR_ScoreGlobal", 40);
        game.OnMenuButton_Click();
        EngineHost.Frame();
        Assert.Equal("menu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal(40, PlayerPrefsHelper.GetInt("PayScores"));
    }

    [Fact]
    public void ControllerPausesThroughSettingsSwitchesControlsAndRestarts()
    {
        Session(0);
        gc.OnPauseButton_Click();
        // Pause stops time and swaps the interface panel for the pause panel.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(gc.pausePanel.activeSelf && !gc.interfacePanel.activeSelf);
        // Opening and closing the settings panel keeps the Pause state.
        gc.OnSettingsPanel();
        gc.OffSettingsPanel();
        Assert.Equal(GlobalControllerFR.GlobalControllerFRState.Pause, gc.State);
        gc.OnPlayBackButton_Click();
        Assert.Equal(1f, Time.timeScale);
        gc.OnPauseButton_Click();
        // Calling OnWaiting between pause and play back still leaves time running afterwards.
        gc.OnWaiting();
        gc.OnPlayBackButton_Click();
        Assert.Equal(1f, Time.timeScale);

        // Control option 2 shows the second right-hand control and hides the first. Fill supplied
        // the rightControl elements.
        PlayerPrefsHelper.SetInt("ControlOption", 2);
        gc.ChangeControl();
        Assert.True(!gc.rightControl[0].gameObject.activeSelf && gc.rightControl[1].gameObject.activeSelf);

        // Restart reloads FREERUN, so the builder runs a second time.
        gc.OnRestartButton_Click();
        EngineHost.Frame();
        Assert.Equal(2, builds);
    }

    [Fact]
    public void WinOnlineAsksForARatingOnceThenNextLevelLoadsIt()
    {
        // Creates the file that the session's jalroLiaURL points to, before the session is built.
        System.IO.File.WriteAllText(System.IO.Path.Combine(dataPath, "none"), "ok");
        Session(0, g => g.checkpointForWin_FindCheckPointsMode = 1);
        // Set after Session, which had stored 1.
        PlayerPrefsHelper.SetInt("RateUs", 0);
        MakeCheckpoint().OnTriggerEnter(PlayerCollider);
        // 1.5 seconds cover the win delay, after which the rating window is open.
        EngineHost.RunSeconds(1.5f);
        Assert.True(gc.rateUsWindow.activeSelf);
        // A disabled TweenAlphaCanvas serves as the only star, so NoLongerOpenRateUs(1) can be
        // seen switching it on.
        var star = gc.rateUsWindow.AddComponent<TweenAlphaCanvas>();
        star.enabled = false;
        gc.rateUsStars = new[] { star };
        gc.NoLongerOpenRateUs(1);
        Assert.True(star.enabled && gc.rateUsWindow.activeSelf);
        // The window closes within 0.6 seconds, and RateUs becomes 1.
        EngineHost.RunSeconds(0.6f);
        Assert.False(gc.rateUsWindow.activeSelf);
        Assert.Equal(1, PlayerPrefsHelper.GetInt("RateUs"));

        // The next level is the registered menu scene.
        gc.NextLevelName = "menu";
        gc.OnNextLevelButton_Click();
        EngineHost.Frame();
        Assert.Equal("menu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void CheatCollectsActiveCheckpointsOneByOneOnlyInCheatMode()
    {
        // Two active checkpoints and one inactive. No session is loaded for this test.
        var a = MakeCheckpoint(); var b = MakeCheckpoint(); MakeCheckpoint(false);
        int collected = 0;
        // Counts raises of the static CheckPoint event; the handler is removed in finally.
        PointForWin.CheckPointEvent onPoint = () => collected++;
        PointForWin.CheckPoint += onPoint;
        try
        {
            // CheatMode is not set yet, so this instance collects nothing.
            var off = Make<Cheat_CollectCheckpoints>();
            off.OnCollectChecpointClick();
            Assert.Equal(0, collected);

            PlayerPrefsHelper.SetInt("CheatMode", 1);
            // A new instance, created after CheatMode has been set to 1.
            var cheat = Make<Cheat_CollectCheckpoints>();
            // Three clicks but only two active checkpoints: each click collects one, and the
            // inactive one is never counted.
            for (int i = 0; i < 3; i++) cheat.OnCollectChecpointClick();
            // After a frame, the destroyed checkpoints compare equal to null.
            EngineHost.Frame();
            Assert.Equal(2, collected);
            Assert.True(a == null && b == null);
        }
        finally { PointForWin.CheckPoint -= onPoint; }
    }

    [Fact]
    public void KeyboardTurnsThePlayerWhileTheJoystickIsOn()
    {
        Session(0);
        Make<UnityStandardAssets.CrossPlatformInput.Joystick>();
        var turn = player.transform.rotation;
        // Horizontal held at 1 for ten frames must turn the player, even with a Joystick present.
        Input.SetAxis("Horizontal", 1);
        EngineHost.RunFrames(10);
        Assert.NotEqual(turn, player.transform.rotation);
    }

    [Fact]
    public void AlmostDiedOnAHardLandingJumpsAndSlidesWaitForTheirTargetAndARevisitCountsOnce()
    {
        // This test builds no session. Each load of the scene makes a ThirdPersonCharacter named
        // hero, tags it Player and points player at it.
        EngineHost.RegisterScene("FREERUN_GAME_UI", () => { player = Make<ThirdPersonCharacter>("hero").gameObject; player.tag = "Player"; });
        var steam = Make<SteamAchievement>();
        var achievements = steam.gameObject.AddComponent<CustomeSteamAchievement>();
        // Both targets are 1000, so the counts reached below never unlock them.
        achievements.Achievement_JumpCount = achievements.Achievement_SlideCount = 1000;
        // Kept across scene loads, so the same achievements object sees both visits.
        Object.DontDestroyOnLoad(steam.gameObject);
        // One frame, so the achievement components start before the scene loads.
        EngineHost.Frame();
        EngineHost.LoadSceneNow("FREERUN_GAME_UI");
        try
        {
            // A landing speed of -2 leaves almost_died at 0, while -14 sets it to 1; the assertion
            // puts the limit at -12.8.
            foreach (var speed in new[] { -2f, -14f })
            {
                player.GetComponent<Animator>().SetFloat("SpeedY", speed);
                Trick(ActionEvents.Actions.JumpDown);
                Assert.Equal(speed < -12.8f ? 1 : 0, PlayerPrefsHelper.GetInt("almost_died"));
            }
            // Back into the game through the loading scene: the first visit's handlers are gone.
            EngineHost.LoadSceneNow("loading");
            EngineHost.LoadSceneNow("FREERUN_GAME_UI");
            // One jump on the second visit counts once: JumpCount reads 1.
            Trick(ActionEvents.Actions.JumpOnTheSpot);
            Assert.Equal(1, Get<int>(achievements, "JumpCount"));

            // The 300th jump and the 100th slide report progress; the target is 1000.
            for (int i = 1; i < 300; i++) Trick(ActionEvents.Actions.JumpOnTheSpot);
            for (int i = 0; i < 100; i++) Trick(ActionEvents.Actions.Slide);
            // Neither achievement is unlocked while the counts stay below 1000.
            Assert.Equal(0, PlayerPrefsHelper.GetInt("kangaroo") + PlayerPrefsHelper.GetInt("torn_pants"));
            // 300 jumps and 100 slides are stored as progress counts.
            Assert.Equal(300, PlayerPrefsHelper.GetInt("kangaroo_count"));
            Assert.Equal(100, PlayerPrefsHelper.GetInt("torn_pants_count"));
        }
        finally { steam.gameObject.SendMessage("UnSubscribeGame"); }
    }

    [Fact]
    public void SoccerBallIsKickedOnlyWhilePlayerActsInside()
    {
        var ball = Make<SoccerGame>("ball");
        var body = ball.gameObject.AddComponent<Rigidbody>();
        // A local player with its own Animator and capsule; the session's player is not used.
        var player = new GameObject("player") { tag = "Player" };
        var anim = player.AddComponent<Animator>();
        var col = player.AddComponent<CapsuleCollider>();

        // Entering the trigger marks the player ReadyToSoccer.
        ball.SendMessage("OnTriggerEnter", col);
        Assert.True(anim.GetBool("ReadyToSoccer"));
        // Staying inside without acting leaves the ball's velocity at zero.
        ball.SendMessage("OnTriggerStay", col);
        Assert.Equal(Vector3.zero, body.velocity);

        // With Action set, staying inside gives the ball upward and forward velocity.
        anim.SetBool("Action", true);
        ball.SendMessage("OnTriggerStay", col);
        Assert.True(body.velocity.y > 0 && body.velocity.z > 0);

        // Leaving clears ReadyToSoccer.
        ball.SendMessage("OnTriggerExit", col);
        Assert.False(anim.GetBool("ReadyToSoccer"));
    }

    [Fact]
    public void WinPanelAddsSessionExperienceAndLevelsUpTheChosenCharacter()
    {
        // Character 2 needs 1000 experience for the next level, with a coefficient of 1.2 and a
        // cap of 15. The session earned 1000 for the win and 300 for tricks, 1300 in all.
        PlayerPrefsHelper.SetInt("ChosenCharacter", 2);
        PlayerPrefsHelper.SetInt("ExperienceForNextLevel", 1000);
        PlayerPrefsHelper.SetFloat("CoefficientLevelUp", 1.2f);
        PlayerPrefsHelper.SetInt("MaxLevel", 15);
        PlayerPrefsHelper.SetInt("ExperienceForWinCommon", 1000);
        PlayerPrefsHelper.SetInt("ExperienceForTricks", 300);
        int levelUps = 0, menu = 0;
        WinPanel.NoParameterEvent onLevel = () => levelUps++, onMenu = () => menu++;
        WinPanel.LevelUpCheck += onLevel; WinPanel.OnMenuButton_Check += onMenu;
        try
        {
            // Enabling the panel applies that experience at once: one level-up, level 1, 100 left
            // over and one experience point.
            var panel = Make<WinPanel>();
            Assert.Equal(1, levelUps);
            Assert.Equal(1, PlayerPrefsHelper.GetInt("tempCurrentLevel_Character2"));
            Assert.Equal(100, PlayerPrefsHelper.GetInt("tempCurrentExperience_Character2"));
            Assert.Equal(1, PlayerPrefsHelper.GetInt("PointsExperience_Character2"));

            // Disabling and re-enabling the panel does not add the experience a second time.
            panel.gameObject.SetActive(false);
            panel.gameObject.SetActive(true);
            Assert.Equal(1, levelUps);
            Assert.Equal(100, PlayerPrefsHelper.GetInt("tempCurrentExperience_Character2"));

            // Menu raises the static OnMenuButton_Check event once.
            panel.OnMenuButton_Click();
            Assert.Equal(1, menu);
        }
        finally { WinPanel.LevelUpCheck -= onLevel; WinPanel.OnMenuButton_Check -= onMenu; }
    }

    /// <summary>Mode 0 with the respawn checkpoints (CheckPoinController) and one checkpoint trigger the player passed; then the player falls to death.</summary>
    Transform DieAfterPassingACheckpoint()
    {
        // Mode 0 with a CheckPoinController created inactive. Its current checkpoint is an object
        // named start, and timeCheckRespawn is 1.
        Session(0, g =>
        {
            g.checkpointsForRespawn = new GameObject("respawn"); g.checkpointsForRespawn.SetActive(false);
            var respawn = g.checkpointsForRespawn.AddComponent<CheckPoinController>();
            respawn.currentCheckPoint = new GameObject("start").transform; respawn.timeCheckRespawn = 1;
        });
        // A CheckingPoint at (5, 0, 20) is passed first.
        var cp = Make<CheckingPoint>("checkpoint"); cp.transform.position = new Vector3(5, 0, 20);
        cp.SendMessage("OnTriggerEnter", PlayerCollider);
        // The player is then placed 30 units below, with a downward speed of 20 for one frame: the
        // fall that kills it.
        player.transform.position = new Vector3(5, -30, 40);
        player.GetComponent<Rigidbody>().velocity = new Vector3(0, -20, 0);
        EngineHost.Frame();
        // Cleared so the body does not keep falling afterwards.
        player.GetComponent<Rigidbody>().velocity = Vector3.zero;
        return cp.transform;
    }

    [Fact]
    public void DeathOffersTheAdWhichResurrectsAtTheLastCheckpointAndPlayGoesOn()
    {
        CustomeBalance.rewardContinue = true;
        try
        {
            var cp = DieAfterPassingACheckpoint();
            // Death switches the animator off immediately.
            Assert.False(player.GetComponent<Animator>().enabled);
            // 2.1 seconds later the reward offer is open.
            EngineHost.RunSeconds(2.1f);
            Assert.Equal(GlobalControllerFR.GlobalControllerFRState.Reward, gc.State);
            Assert.True(Get<GameObject>(gc, "rewardPanel").activeSelf);

            game.CallReward();
            // Five frames after the reward, the player stands at the passed checkpoint's position,
            // with its animator back on.
            EngineHost.RunFrames(5);
            Assert.Equal(cp.position, player.transform.position);
            Assert.True(player.GetComponent<Animator>().enabled);
            Assert.Equal(GlobalControllerFR.GlobalControllerFRState.Normal, gc.State);
            Assert.False(Get<GameObject>(gc, "rewardPanel").activeSelf);
            Assert.Empty(EngineHost.Exceptions);
        }
        finally { CustomeBalance.rewardContinue = false; }
    }

    [Fact]
    public void RefusingTheOfferAfterDeathLosesAndFinalRestarts()
    {
        CustomeBalance.rewardContinue = true;
        try
        {
            DieAfterPassingACheckpoint();
            EngineHost.RunSeconds(2.1f);
            // Refusing the offer turns the death into a loss.
            gc.CloseRewardWindow();
            Assert.Equal(GlobalControllerFR.GlobalControllerFRState.Loss, gc.State);
            Assert.True(gc.lossFR.activeSelf && !Get<GameObject>(gc, "rewardPanel").activeSelf);
            // User control is switched off after the loss.
            Assert.False(player.GetComponent<ThirdPersonUserControl>().enabled);
            // Final on a WinPanel reloads FREERUN.
            Make<WinPanel>().OnToFinal_Click();
            EngineHost.Frame();
            Assert.Equal(2, builds);
        }
        finally { CustomeBalance.rewardContinue = false; }
    }

    [Fact]
    public void OneComboSessionMovesThroughItsTracksAndTheLastTrackWins()
    {
        // Round 1 has a one-second timer; round 2 lies beyond the list, so it has none.
        CustomeBalance.timeMode.Clear();
        // Entry 0 holds defaults and entry 1 a one-second timer, so round 1 is timed and round 2
        // has no entry.
        CustomeBalance.timeMode.Add(new TimeRace());
        CustomeBalance.timeMode.Add(new TimeRace { time = 1 });
        // With FirstStart 1 and round 1, the session shows only the second of three tracks.
        PlayerPrefsHelper.SetInt("FirstStart", 1);
        PlayerPrefsHelper.SetInt("FR_ModeCheckpointForOneCombo_Round", 1);
        var tracks = new GameObject[3];
        Session(3, g =>
        {
            g.checkpointsForWin_CheckpointsForOneCombo = 1;
            for (int i = 0; i < 3; i++)
            {
                tracks[i] = new GameObject("track" + i);
                // Each track has a CheckPoint-tagged start at x = 100 × index and a trigger child
                // carrying PointForWin_ModeCheckpointsForCombo.
                new GameObject("start") { tag = "CheckPoint" }.transform.SetParent(tracks[i].transform);
                tracks[i].transform.GetChild(0).position = new Vector3(100 * i, 0, 0);
                var cp = new GameObject("cp"); cp.transform.SetParent(tracks[i].transform);
                cp.AddComponent<BoxCollider>().isTrigger = true; cp.AddComponent<PointForWin_ModeCheckpointsForCombo>();
            }
            g.tracks = tracks;
        });
        // An ad period of 0 and an interstitial chance of 100 percent, so moving on logs an ad
        // impression.
        AdsManager.instance.configSettings.period = 0;
        Object.FindObjectOfType<CustomeInterstitial>().ADSPercStoryWin = 100;
        Assert.True(tracks[1].activeSelf && !tracks[0].activeSelf && !tracks[2].activeSelf);
        // Track 1's trigger is child 1. Reaching it, then waiting 0.6 seconds, hides the track,
        // shows track 2 and moves the player to its start at x = 200.
        tracks[1].transform.GetChild(1).SendMessage("OnTriggerEnter", PlayerCollider);
        EngineHost.RunSeconds(0.6f);
        Assert.Contains(EngineHost.Log, l => l.EndsWith("] Ads_Imp"));
        Assert.True(!tracks[1].activeSelf && tracks[2].activeSelf);
        Assert.Equal(new Vector3(200, 0, 0), player.transform.position);
        // The counter resets for the new track: 0 of 1.
        Assert.Equal("( 00/1 )", game.checkpointText.text);
        // The round without a timer hides the timer, and Run starts no countdown from the time left.
        Assert.False(Get<GameObject>(game, "UITimerPanel").activeSelf);
        // Run held for a frame and then 1.1 seconds still leaves currentTime at 1.
        Input.SetButton("Run", true);
        EngineHost.Frame();
        EngineHost.RunSeconds(1.1f);
        Assert.Equal(1f, Get<float>(game, "currentTime"));

        // Track 2 is the last one, so reaching it wins.
        tracks[2].transform.GetChild(1).SendMessage("OnTriggerEnter", PlayerCollider);
        EngineHost.RunSeconds(1.1f);
        Assert.Equal(GlobalControllerFR.GlobalControllerFRState.Win, gc.State);
        Assert.Equal(1, PlayerPrefsHelper.GetInt("Win_CheckpointsForOneCombo"));
        Assert.Equal(500, PlayerPrefsHelper.GetInt("ExperienceForWinCommon"));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void BotRaceSendsTheBotAlongTheShippedPathsAndTwoRoundsWonWinIt()
    {
        PlayerPrefsHelper.SetInt("RandomBot", 2);
        BotGameControl race = null;
        Session(4, g =>
        {
            // The bot and checkpoint templates live under an inactive parent.
            var held = new GameObject("held"); held.SetActive(false);
            var bot = new GameObject("bot") { tag = "Enemy" }; bot.transform.SetParent(held.transform);
            new GameObject("rig").transform.SetParent(bot.transform);
            // CurrentMode is private, so NavMeshTest2 is set by reflection.
            Set(bot.AddComponent<ThirdPersonAIControl>(), "CurrentMode", ThirdPersonAIControl.Mode.NavMeshTest2);
            bot.GetComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController { name = "bot" };
            bot.AddComponent<Greeting>();
            // The same bot template three times, so any index picks it.
            g.botPrefab = new List<GameObject> { bot, bot, bot };
            g.checkPointBotPrefab = new GameObject("point").transform; g.checkPointBotPrefab.SetParent(held.transform);
            g.checkPointBotPrefab.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            g.checkPointBotPrefab.gameObject.AddComponent<NewPointToBot>();
            // The race controller starts inactive. Fill gives it scene references, then HardMode
            // is chosen.
            g.BotController = new GameObject("race"); g.BotController.SetActive(false);
            race = g.BotController.AddComponent<BotGameControl>(); Fill(race); race.botMode = BotGameControl.BotMode.HardMode;
            // One start checkpoint, named CheckPoint_3.
            Set(race, "startCheckPoints", new List<GameObject> { new GameObject("CheckPoint_3") });
            new GameObject("Helper_2");
            // A main camera with no ignored tags.
            var cam = Make<CameraController>("camera"); cam.tag = "MainCamera"; cam.ignorTags = new string[0];
        });
        // 7.5 seconds into the race, the route points exist.
        EngineHost.RunSeconds(7.5f);
        var points = Get<List<GameObject>>(race, "checkPointsNew");
        // The bot reaching point 3 scores one for the bot.
        points[3].SendMessage("OnTriggerEnter", race.aiControl.GetComponent<CapsuleCollider>());
        Assert.Equal("1", race.textScoreBot.text);
        // The bot's path is (30, 0, 10) followed by (20, 0, 10).
        Assert.Equal(new List<Vector3> { new Vector3(30, 0, 10), new Vector3(20, 0, 10) }, race.aiControl.listPoint);
        Assert.Equal(-1f, race.aiControl.GetComponent<Animator>().GetFloat("Greeting"));

        // The player takes every point of the round. 8.5 seconds later the next round's points are
        // taken too, and 4.5 seconds after that the two rounds won end in Win.
        foreach (var p in points) p.SendMessage("OnTriggerEnter", PlayerCollider);
        EngineHost.RunSeconds(8.5f);
        foreach (var p in Get<List<GameObject>>(race, "checkPointsNew")) p.SendMessage("OnTriggerEnter", PlayerCollider);
        EngineHost.RunSeconds(4.5f);
        Assert.Equal(GlobalControllerFR.GlobalControllerFRState.Win, gc.State);
        // Winning the race stores 20000 global score and 400 win experience.
        Assert.Equal(20000f, PlayerPrefsHelper.GetFloat("FR_ScoreGlobal"));
        Assert.Equal(400, PlayerPrefsHelper.GetInt("ExperienceForWinCommon"));
        Assert.Empty(EngineHost.Exceptions);
    }
}
