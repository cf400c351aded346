using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class FreeRunPartsTests : EngineTest, System.IDisposable
{
    public new void Dispose()
    {
        foreach (var go in Object.FindObjectsOfType<GameObject>()) Object.Destroy(go);
        EngineHost.Frame();
        base.Dispose();
    }

    static T Text<T>(string name) where T : Component
    {
        var go = new GameObject(name);
        go.AddComponent<TweenScale>(); go.AddComponent<TweenRotation>(); go.AddComponent<TweenColorCanvas>(); go.AddComponent<TweenAlphaCanvas>();
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    /// <summary>A character as the prefabs hold it: the rig as first child.</summary>
    static GameObject Hero(string name, bool active = true)
    {
        var hero = new GameObject(name);
        hero.SetActive(false);
        new GameObject("rig").transform.SetParent(hero.transform);
        hero.AddComponent<ThirdPersonUserControl>();
        hero.GetComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController { name = "hero" };
        hero.SetActive(active);
        return hero;
    }

    [Fact]
    public void BotRaceReadsTheShippedPathsAndSendsTheBotAlongItsStartPath()
    {
        var bank = new GameObject("game"); bank.SetActive(false);
        FREERUN_GAME.instance = bank.AddComponent<FREERUN_GAME>();
        var botPrefab = new GameObject("bot"); botPrefab.SetActive(false);
        new GameObject("rig").transform.SetParent(botPrefab.transform);
        botPrefab.AddComponent<ThirdPersonAIControl>();
        FREERUN_GAME.instance.botPrefab = new List<GameObject> { botPrefab, botPrefab, botPrefab };
        FREERUN_GAME.instance.checkPointBotPrefab = new GameObject("checkpointPrefab").transform;
        PlayerPrefsHelper.SetInt("RandomBot", 2);
        var hero = Hero("hero"); hero.tag = "Player";

        BotGameControl race = null;
        EngineHost.Build(() =>
        {
            race = Make<BotGameControl>();
            race.textScoreBot = Text<Text>("bot"); race.textScorePlayer = Text<Text>("player");
            race.textRound = Text<Text>("round"); race.textRound2 = Text<Text>("round2"); race.textAllPoints = Text<Text>("all");
            race.checkpointsTweenColor = Text<TweenColorCanvas>("color");
            race.sliderPlayer = Make<Slider>();
            var start = new GameObject("CheckPoint_3");
            race.GetType().GetField("startCheckPoints", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(race, new List<GameObject> { start });
            race.GetType().GetField("pointsInScene", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(race, new GameObject("points"));
        });
        EngineHost.Frame();
        Assert.Equal(new Vector3(0, 1, 0), race.aiControl.transform.position);
        Assert.Single(race.aiControl.listPoint);

        EngineHost.RunSeconds(7.5f);
        Assert.Equal("21", race.textAllPoints.text);
        Assert.NotNull(GameObject.Find("CheckPoint_20"));
        Assert.Equal(new List<Vector3> { Vector3.zero, new Vector3(30, 0, 10) }, race.aiControl.listPoint);
        Assert.True(hero.GetComponent<ThirdPersonUserControl>().enabled);
    }

    [Fact]
    public void JoystickDragFeedsTheAxesWithinItsRangeAndReleaseCentresThem()
    {
        Joystick stick = null;
        EngineHost.Build(() => { stick = Make<Joystick>(); stick.transform.position = new Vector3(100, 100, 0); });
        int range = 100 * Screen.width / 1024;
        stick.OnDrag(new PointerEventData(null) { position = new Vector2(100 + 3 * range, 100 + range / 2) });
        Assert.Equal(1f, CrossPlatformInputManager.GetAxis("Horizontal"), 3);
        Assert.Equal((range / 2) / (float)range, CrossPlatformInputManager.GetAxis("Vertical"), 3);
        Assert.Equal(new Vector3(100 + range, 100 + range / 2, 0), stick.transform.position);

        stick.OnPointerUp(new PointerEventData(null));
        Assert.Equal(0f, CrossPlatformInputManager.GetAxis("Horizontal"));
        Assert.Equal(0f, CrossPlatformInputManager.GetAxis("Vertical"));
        Assert.Equal(new Vector3(100, 100, 0), stick.transform.position);
    }

    [Fact]
    public void CharacterReportsTheActionItsAnimationCallsByName()
    {
        var hero = Hero("hero");
        var seen = new List<int>();
        ThirdPersonCharacter.ActionStateEvent onAction = (ident, state) => seen.Add(state);
        ThirdPersonCharacter.ActionStateChanged += onAction;
        try
        {
            hero.SendMessage("Flip");
            hero.SendMessage("Dive");
            Assert.Equal(new[] { (int)Character.State.Flip, (int)Character.State.Dive }, seen);
        }
        finally { ThirdPersonCharacter.ActionStateChanged -= onAction; }
    }
}
