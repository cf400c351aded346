/*
 * Plays the runner game in short races. Race builds the menu, controller, hero and an optional
 * rival, and the tests then fire collisions and trigger entries through SendMessage and apply taps
 * or presses frame by frame. Most outcomes are read from static fields of the game's components,
 * such as death, heart count, combo coefficient and rival lane. Each test ends by checking that
 * the host recorded no exceptions.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RunnerTests : EngineTest
{
    GameObject hero, buttons;
    EnemyControl enemy;
    BonusController bonus;

    /// <summary>A runner race: menu, controller, hero at z 30 and, if asked, the rival at enemyZ.</summary>
    void Race(string mode, float enemyZ = float.NaN, Action extra = null)
    {
        // The static game mode and level 0's distance of 1000 are set before the build.
        LevelSelect.GameMode = mode;
        CustomeBalance.LevelDistance[0] = 1000;
        EngineHost.Build(() =>
        {
            Make<SoundPlayer>().gameObject.AddComponent<AudioSource>();
            Make<NGameMenu>();
            buttons = new GameObject("buttons");
            // The buttons start hidden; the respawn test expects a tap to show them.
            buttons.SetActive(false);
            Make<GAME_CONTROLLER>().buttons = buttons;
            hero = new GameObject("hero") { tag = "PlayerAnimator" };
            hero.transform.position = new Vector3(0f, 0.5f, 30f);
            hero.AddComponent<Animator>();
            hero.AddComponent<Rigidbody>();
            hero.AddComponent<NewBehaviourScript>();
            hero.AddComponent<CollideControl>();
            hero.AddComponent<Collisions>();
            // NaN means no rival, so races without one leave enemy null.
            if (!float.IsNaN(enemyZ))
            {
                enemy = Make<EnemyControl>("enemy");
                enemy.gameObject.AddComponent<Animator>();
                enemy.transform.position = new Vector3(-6.1f, 0f, enemyZ);
            }
            extra?.Invoke();
        });
        // One frame after the build lets each component start before the test acts.
        EngineHost.Frame();
    }

    /// <summary>
    /// Each call creates a new wall tagged Block and sends its collision to the hero.
    /// </summary>
    void Crash() => hero.SendMessage("OnCollisionEnter", new Collision(new GameObject("wall") { tag = "Block" }.AddComponent<BoxCollider>()));

    static void Tap()
    {
        // A tap is a press frame followed by a release frame.
        Input.SetMouseButton(0, true);
        EngineHost.Frame();
        Input.SetMouseButton(0, false);
        EngineHost.Frame();
    }

    [Fact]
    public void TapRespawnsHeroBehindCrashAndPullsRivalBack()
    {
        // The hero starts at z 30 and the rival at 60; after a crash and a tap the hero is
        // expected back at z 7 and the rival pulled back from 60 to 52.
        Race("Story", enemyZ: 60f);
        Crash();
        Assert.True(CollideControl.death);
        Assert.True(hero.GetComponent<Rigidbody>().isKinematic);

        Tap();
        Assert.False(CollideControl.death);
        Assert.Equal(new Vector3(0f, 0.5f, 7f), hero.transform.position);
        Assert.False(hero.GetComponent<Rigidbody>().isKinematic);
        Assert.True(NewBehaviourScript.animator.enabled);
        Assert.True(buttons.activeSelf);
        Assert.Equal(52f, enemy.transform.position.z, 1);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void CrashesRespawnAfterThreeSecondsUntilThirdLosesRun()
    {
        Race("Story");
        // Each of the first two crashes raises heartCount to that life and respawns by itself
        // after about 3 s: still dead at 2.9 s, alive by 3.1 s.
        for (int life = 1; life <= 2; life++)
        {
            Crash();
            Assert.Equal(life, GAME_CONTROLLER.heartCount);
            EngineHost.RunSeconds(2.9f);
            Assert.True(CollideControl.death);
            EngineHost.RunSeconds(0.2f);
            Assert.False(CollideControl.death);
        }
        // The third crash puts the menu into Loss, and a tap 4 s later must not revive the hero.
        Crash();
        Assert.Equal(NGameMenu.NGameMenuState.Loss, NGameMenu.Instance.State);
        EngineHost.RunSeconds(4f);
        Tap();
        Assert.True(CollideControl.death);
        Assert.Empty(EngineHost.Exceptions);
    }

    /// <summary>The combo counter of a coin-combo race: x1, +0.5 a trick, 10 s to drain.</summary>
    void Combo()
    {
        bonus = Make<BonusController>();
        bonus.bonusIndicator = Make<Image>();
        bonus.bonusText = Make<Text>();
        // Starting at 1 and adding 0.5 per trick, two tricks give 1 + 2 × 0.5 = 2, shown as x2.
        bonus.bonusStart = 1f;
        bonus.bonusStep = 0.5f;
        bonus.lifeTimeIndicator = 10f;
        bonus.timeXfactor = 1f;
        bonus.isUseTime = true;
        bonus.isbonusForCoints = true;
    }

    /// <summary>The hero's body passes through a zone.</summary>
    static void Pass(Component zone) => zone.SendMessage("OnTriggerEnter", new GameObject("body") { tag = "Player" }.AddComponent<CapsuleCollider>());

    [Fact]
    public void TricksRaiseMultiplierThatDrainsAndCrashResets()
    {
        Race("Runners", extra: Combo);
        var trick = Make<Timefortrick>();
        Pass(trick);
        Pass(trick);
        Assert.Equal("x2", bonus.bonusText.text);
        Assert.Equal(2f, Timefortrick.coefficient);

        EngineHost.RunSeconds(1f);
        // With a 10-second lifetime, one second in the fill is expected between 0.5 and 0.99.
        Assert.InRange(bonus.bonusIndicator.fillAmount, 0.5f, 0.99f);

        // A crash resets the text, coefficient and indicator to x1, 1 and 0.
        Crash();
        Assert.Equal("x1", bonus.bonusText.text);
        Assert.Equal(1f, Timefortrick.coefficient);
        Assert.Equal(0f, bonus.bonusIndicator.fillAmount);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void FallInLevelTwoTakesComboDown()
    {
        Race("Runners", extra: Combo);
        Pass(Make<Timefortrick>());
        // One trick from 1 gives 1.5, and passing the fall zone returns the static coefficient to
        // 1.
        Assert.Equal(1.5f, Timefortrick.coefficient);
        Pass(Make<fall_level_2>());
        Assert.Equal(1f, Timefortrick.coefficient);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void JumpInputOpensHelpJumpGap()
    {
        // The gap collider 10 m ahead of the hero stays on until Jump is held; two frames of Jump
        // must switch it off.
        BoxCollider gap = null;
        Race("Runners", extra: () =>
        {
            gap = Make<BoxCollider>("gap");
            gap.gameObject.AddComponent<HelpJump_v2>();
            gap.transform.position = new Vector3(0f, 0f, 40f);
        });
        EngineHost.Frame();
        Assert.True(gap.enabled);
        Input.SetButton("Jump", true);
        EngineHost.RunFrames(2);
        Assert.False(gap.enabled);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void RivalRunsAndTakesLaneFromCourseMarker()
    {
        Race("Story", enemyZ: 0f);
        // The rival's hips collider carries the EnemyHips tag and is what the course markers below
        // receive.
        var hips = new GameObject("hips") { tag = "EnemyHips" }.AddComponent<BoxCollider>();
        var left = Make<EnemyMovement>("ctrl_Left");
        NewBehaviourScript.bonusScore = 50;
        var trick = Make<EnemyTrick>();
        EngineHost.Frame();
        // With Run forced, after one second the rival's static dist is expected between 8 and 9.
        EnemyControl.animator.Play("Run");
        EngineHost.RunSeconds(1f);
        Assert.InRange(EnemyControl.dist, 8, 9);

        // Two entries into the left marker must leave the lane at 1 with strLeft on; one second
        // later strLeft is off and the rival has moved from x -6.1 to between -7.5 and -7.2.
        left.SendMessage("OnTriggerEnter", hips);
        left.SendMessage("OnTriggerEnter", hips);
        Assert.Equal(1, EnemyControl.way);
        Assert.True(EnemyControl.animator.GetBool("strLeft"));
        EngineHost.RunSeconds(1f);
        Assert.False(EnemyControl.animator.GetBool("strLeft"));
        Assert.InRange(enemy.transform.position.x, -7.5f, -7.2f);

        trick.SendMessage("OnTriggerEnter", hips);
        // The score text is created only between the two trick passes, and the expected 100 is
        // twice the bonusScore of 50.
        var score = new GameObject("ScoreEnemy") { tag = "ScoreEnemy" }.AddComponent<Text>();
        trick.SendMessage("OnTriggerEnter", hips);
        Assert.Equal("100", score.text);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void EnergySpendsUpToMaximumAndBlockerGreysWhenFull()
    {
        // Starting one below maxEnergy, two steps must stop at maxEnergy, and about a second later
        // the blocker icon must change from white to its grey block colour.
        PlayerPrefs.SetInt("Energy", LevelSelect.maxEnergy - 1);
        EnergyBlocker blocker = null;
        EngineHost.Build(() =>
        {
            blocker = Make<EnergyBlocker>();
            blocker.gameObject.AddComponent<Image>();
            blocker.icon = Make<Image>();
            blocker.colorBlock = Color.grey;
        });
        var down = Make<EnergyDown>();
        EngineHost.Frame();
        Assert.Equal(Color.white, blocker.icon.color);

        down.EnergyDownStep();
        down.EnergyDownStep();
        Assert.Equal(LevelSelect.maxEnergy, PlayerPrefs.GetInt("Energy"));
        EngineHost.RunSeconds(1.1f);
        Assert.Equal(Color.grey, blocker.icon.color);
        Assert.Empty(EngineHost.Exceptions);
    }
}
