/*
 * Exercises single free-run components in isolation. Each test builds only the objects a component
 * reads, then drives it directly through its handlers, SendMessage calls or engine frames. Static
 * events and the global controller instance are hooked or set by hand, and the events are unhooked
 * in finally blocks so they cannot leak into later tests. Objects whose components read children
 * or fields on wake are built inactive, filled in, then activated.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class FreeRunPartsTests : EngineTest
{
    /// <summary>A character as the prefabs hold it: the rig as first child.</summary>
    static GameObject Hero(string name)
    {
        // The object is built inactive so ThirdPersonUserControl does not wake until the rig child
        // and the animator controller are in place; Unity defers Awake and OnEnable of components
        // added to an inactive object until it is activated.
        var hero = new GameObject(name);
        hero.SetActive(false);
        new GameObject("rig").transform.SetParent(hero.transform);
        hero.AddComponent<ThirdPersonUserControl>();
        hero.GetComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController { name = "hero" };
        hero.SetActive(true);
        return hero;
    }

    [Fact]
    public void JoystickDragFeedsTheAxesWithinItsRangeAndReleaseCentresThem()
    {
        Joystick stick = null;
        EngineHost.Build(() => { stick = Make<Joystick>(); stick.transform.position = new Vector3(100, 100, 0); });
        // The drag range scales with screen width, 100 pixels at 1024 wide. On a 1024-wide screen
        // the range is 100, so dragging to (400, 150) clamps horizontal to 1 and gives vertical 50
        // / 100 = 0.5, and the knob stops at (200, 150).
        int range = 100 * Screen.width / 1024;
        stick.OnDrag(new PointerEventData(null) { position = new Vector2(100 + 3 * range, 100 + range / 2) });
        Assert.Equal(1f, CrossPlatformInputManager.GetAxis("Horizontal"), 3);
        Assert.Equal((range / 2) / (float)range, CrossPlatformInputManager.GetAxis("Vertical"), 3);
        Assert.Equal(new Vector3(100 + range, 100 + range / 2, 0), stick.transform.position);

        // Release must zero both axes and return the knob to the point it started from.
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
        // The handler keeps only the state argument; the event is static, so it is removed in
        // finally even when an assertion fails.
        ThirdPersonCharacter.ActionStateEvent onAction = (ident, state) => seen.Add(state);
        ThirdPersonCharacter.ActionStateChanged += onAction;
        try
        {
            // SendMessage calls these methods by name as animation events do; each call is
            // expected to raise exactly one state change, in call order.
            hero.SendMessage("Flip");
            hero.SendMessage("Dive");
            Assert.Equal(new[] { (int)Character.State.Flip, (int)Character.State.Dive }, seen);
        }
        finally { ThirdPersonCharacter.ActionStateChanged -= onAction; }
    }

    [Fact]
    public void CameraFollowsThePlayerBehindItsHips()
    {
        CameraController cam = null;
        Transform hero = null;
        EngineHost.Build(() =>
        {
            // The Player tag, the rig whose first child is hips and the Helper_1 child are what
            // the camera has to work with; hips sit 1 m up, Helper_1 2 m up and 4 m back.
            var h = new GameObject("hero") { tag = "Player" };
            var rig = new GameObject("rig"); rig.transform.SetParent(h.transform);
            new GameObject("hips").transform.SetParent(rig.transform);
            rig.transform.GetChild(0).localPosition = new Vector3(0, 1, 0);
            var helper = new GameObject("Helper_1"); helper.transform.SetParent(h.transform); helper.transform.localPosition = new Vector3(0, 2, -4);
            h.AddComponent<ThirdPersonUserControl>();
            h.GetComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController { name = "hero" };
            hero = h.transform;
            new GameObject("Helper_2");
            cam = Make<CameraController>("camera");
            cam.tag = "MainCamera";
            cam.ignorTags = new string[0];
        });
        // Three seconds of frames let the camera settle before its position is checked to within
        // 0.1 m.
        EngineHost.RunSeconds(3);
        Assert.True(Vector3.Distance(new Vector3(0, 1, -4), cam.transform.position) < 0.1f);

        // Moving the hero 10 m along x must carry the settled camera by the same 10 m once it
        // catches up.
        hero.position = new Vector3(10, 0, 0);
        EngineHost.RunSeconds(3);
        Assert.True(Vector3.Distance(new Vector3(10, 1, -4), cam.transform.position) < 0.1f);
    }

    [Fact]
    public void StartWindowHoldsTheGameWaitingUntilEscapeClosesIt()
    {
        // The host is kept inactive so GlobalControllerFR's own wake-up code does not run, and the
        // test assigns Instance itself.
        var gcHost = new GameObject("gc"); gcHost.SetActive(false);
        GlobalControllerFR.Instance = gcHost.AddComponent<GlobalControllerFR>();
        int closed = 0;
        StartWindow.CloseStartWindowEvent onClose = () => closed++;
        StartWindow.CheckCloseStartWindow += onClose;
        try
        {
            var window = Make<StartWindow>();
            // Creating the window pauses the game at once; after one frame the global controller
            // is expected to be in Waiting.
            Assert.Equal(0f, Time.timeScale);
            EngineHost.Frame();
            Assert.Equal(GlobalControllerFR.GlobalControllerFRState.Waiting, GlobalControllerFR.Instance.State);
            // One frame with Escape held must fire the close event once, restore time scale 1 and
            // hide the window.
            Input.SetKey(KeyCode.Escape, true);
            EngineHost.Frame();
            Assert.Equal(1, closed);
            Assert.Equal(1f, Time.timeScale);
            Assert.False(window.gameObject.activeSelf);

            // With a chosen mode of 1 and a saved round value under this key, a new window is
            // expected to hide itself without pausing; time scale is set back to 1 first, so the
            // final check shows the window left it alone.
            PlayerPrefsHelper.SetInt("ChosenMode", 1);
            PlayerPrefsHelper.SetInt("FR_ScoresMode_Loc_0_Round", 2);
            Time.timeScale = 1;
            Assert.False(Make<StartWindow>().gameObject.activeSelf);
            Assert.Equal(1f, Time.timeScale);
        }
        finally { StartWindow.CheckCloseStartWindow -= onClose; }
    }

    [Fact]
    public void CheckpointPopupsShowTheCountInTurnFromThePlayersScreenPoint()
    {
        CheckpointAnimation popups = null;
        EngineHost.Build(() =>
        {
            popups = Make<CheckpointAnimation>();
            popups.globalCamera = Make<Camera>("camera");
            popups.playerTransform = new GameObject("hips").transform;
            popups.playerTransform.position = new Vector3(1, 0, 5);
            // Two text slots, each with its own Animator, are added to the popup's slot list.
            for (int i = 0; i < 2; i++)
            {
                var slot = Make<Text>("slot" + i);
                slot.gameObject.AddComponent<Animator>();
                popups.scoreTransform.Add(slot.transform);
            }
        });
        // Three calls over two slots use slots 0, 1, 0, which leaves scoreTextNumber at 1. Slot 1
        // keeps the text from the second call, which starts with the saved count 3, and slot 0,
        // written last, sits at the player's screen point.
        PlayerPrefsHelper.SetInt("FR_CheckpointCurrent", 3);
        popups.ShowCheckpoint();
        popups.ShowCheckpoint();
        popups.ShowCheckpoint();
        Assert.Equal(1, popups.scoreTextNumber);
        Assert.StartsWith("3 ", popups.scoreTransform[1].GetComponent<Text>().text);
        Assert.Equal(popups.globalCamera.WorldToScreenPoint(new Vector3(1, 0, 5)), popups.scoreTransform[0].position);
    }

    [Fact]
    public void BotClimbingToItsLastPointStaysOnIt()
    {
        var bot = new GameObject("bot");
        bot.SetActive(false);
        new GameObject("rig").transform.SetParent(bot.transform);
        var ai = bot.AddComponent<ThirdPersonAIControl>();
        bot.GetComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController { name = "bot" };
        // Set writes the mode through the test helper before activation, so the bot wakes in that
        // mode; its only point lies 1 m below and 1 m ahead.
        Set(ai, "CurrentMode", ThirdPersonAIControl.Mode.NavMeshTest2);
        ai.listPoint.Add(new Vector3(0, -1, 1));
        bot.SetActive(true);
        // With Climb on, 0.2 s of frames must leave the point index at 0 and raise no exception.
        bot.GetComponent<Animator>().SetBool("Climb", true);
        EngineHost.RunSeconds(0.2f);
        Assert.Equal(0, ai.currentListPoint);
        Assert.Empty(EngineHost.Exceptions);
    }
}
