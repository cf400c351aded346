using UnityEngine;
using Xunit;

public class FreeRunTests : EngineTest, System.IDisposable
{
    /// <summary>Unloads the objects first, so their OnDisable drops static subscriptions as in Unity.</summary>
    public new void Dispose()
    {
        foreach (var go in Object.FindObjectsOfType<GameObject>()) Object.Destroy(go);
        EngineHost.Frame();
        base.Dispose();
    }

    static PointForWin MakeCheckpoint(bool active = true)
    {
        var go = new GameObject("cp") { tag = "Checkpoints_FindCheckPointsMode" };
        go.AddComponent<BoxCollider>().isTrigger = true;
        var p = go.AddComponent<PointForWin>();
        p.destroyAnotherPoint = new GameObject[0];
        p.activeAnotherPoint = new GameObject[0];
        go.SetActive(active);
        return p;
    }

    [Fact]
    public void CheatCollectsActiveCheckpointsOneByOneOnlyInCheatMode()
    {
        var a = MakeCheckpoint(); var b = MakeCheckpoint(); MakeCheckpoint(false);
        int collected = 0;
        PointForWin.CheckPointEvent onPoint = () => collected++;
        PointForWin.CheckPoint += onPoint;
        try
        {
            var off = Make<Cheat_CollectCheckpoints>();
            off.OnCollectChecpointClick();
            Assert.Equal(0, collected);

            PlayerPrefsHelper.SetInt("CheatMode", 1);
            var cheat = Make<Cheat_CollectCheckpoints>();
            for (int i = 0; i < 3; i++) cheat.OnCollectChecpointClick();
            EngineHost.Frame();
            Assert.Equal(2, collected);
            Assert.True(a == null && b == null);
        }
        finally { PointForWin.CheckPoint -= onPoint; }
    }

    [Fact]
    public void SoccerBallIsKickedOnlyWhilePlayerActsInside()
    {
        var ball = Make<SoccerGame>("ball");
        var body = ball.gameObject.AddComponent<Rigidbody>();
        var player = new GameObject("player") { tag = "Player" };
        var anim = player.AddComponent<Animator>();
        var col = player.AddComponent<CapsuleCollider>();

        ball.SendMessage("OnTriggerEnter", col);
        Assert.True(anim.GetBool("ReadyToSoccer"));
        ball.SendMessage("OnTriggerStay", col);
        Assert.Equal(Vector3.zero, body.velocity);

        anim.SetBool("Action", true);
        ball.SendMessage("OnTriggerStay", col);
        Assert.True(body.velocity.y > 0 && body.velocity.z > 0);

        ball.SendMessage("OnTriggerExit", col);
        Assert.False(anim.GetBool("ReadyToSoccer"));
    }

    [Fact]
    public void WinPanelAddsSessionExperienceAndLevelsUpTheChosenCharacter()
    {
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
            var panel = Make<WinPanel>();
            Assert.Equal(1, levelUps);
            Assert.Equal(1, PlayerPrefsHelper.GetInt("tempCurrentLevel_Character2"));
            Assert.Equal(100, PlayerPrefsHelper.GetInt("tempCurrentExperience_Character2"));
            Assert.Equal(1, PlayerPrefsHelper.GetInt("PointsExperience_Character2"));

            panel.gameObject.SetActive(false);
            panel.gameObject.SetActive(true);
            Assert.Equal(1, levelUps);
            Assert.Equal(100, PlayerPrefsHelper.GetInt("tempCurrentExperience_Character2"));

            panel.OnMenuButton_Click();
            Assert.Equal(1, menu);
        }
        finally { WinPanel.LevelUpCheck -= onLevel; WinPanel.OnMenuButton_Check -= onMenu; }
    }
}
