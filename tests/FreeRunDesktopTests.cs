/*
 * Drives the desktop main menu through its pages in a freshly built scene. MakeMenu builds the
 * manager with collapsed scale-tween panels and the test's own cards or buttons, then runs 0.3
 * simulated seconds so the first page has opened. Each test then calls the handlers a click, hover
 * or key press would reach, such as ChangeSubState, ChangeState, OnPointerEnter and Escape. It
 * advances time so panel tweens finish before checking which panels sit at full scale. The menu
 * field is assigned inside the build callback and is shared by the helpers and assertions of one
 * test.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Sub = ManagerMenuDesktop.SubMenuState;
using State = ManagerMenuDesktop.MenuState;

public class FreeRunDesktopTests : EngineTest
{
    ManagerMenuDesktop menu;

    /// <summary>
    /// Panels start collapsed and idle: scale zero, a 0.1 s tween from zero, and the tween
    /// disabled. Shown stays false until the menu plays the tween, so the tests wait 0.2 s, twice
    /// the duration, before checking.
    /// </summary>
    static TweenScale Panel(string name, GameObject parent = null)
    {
        var t = Make<TweenScale>(name, parent);
        t.from = Vector3.zero;
        t.duration = 0.1f;
        t.transform.localScale = Vector3.zero;
        t.enabled = false;
        return t;
    }

    /// <summary>
    /// Only exact unit scale counts as shown, so a tween stopped partway reads as hidden.
    /// </summary>
    static bool Shown(UITweener panel) => panel.transform.localScale == Vector3.one;

    /// <summary>
    /// Builds a card with every panel and label it references. leadsTo is the sub-state a click
    /// asks for, State.None keeps the top-level state unchanged, and a nonzero price makes the card
    /// lockable against the PayScores balance.
    /// </summary>
    static MenuModeElement Card(int index, Sub leadsTo, int price = 0)
    {
        var c = new GameObject("card", typeof(RectTransform), typeof(TweenScale)).AddComponent<MenuModeElement>();
        c.Index = index;
        c.ActivateSubState = leadsTo;
        c.ActivateState = State.None;
        c.ValueToUnlock = price;
        c.TopScorePanel = (RectTransform)new GameObject("score", typeof(RectTransform)).transform;
        c.BestTimePanel = (RectTransform)new GameObject("time", typeof(RectTransform)).transform;
        c.LockedPanel = new GameObject("locked");
        c.ValueElement = Make<Text>();
        return c;
    }

    /// <summary>The desktop menu scene past its first start, with the test's own parts; runs until the first page shows.</summary>
    void MakeMenu(System.Action parts)
    {
        // Stored before Build, so the value is already in prefs when the menu starts.
        PlayerPrefsHelper.SetInt("notFirst2", 1);
        EngineHost.Build(() =>
        {
            Make<SoundPlayer>();
            menu = Make<ManagerMenuDesktop>();
            menu.GameModePanel = Panel("modes");
            menu.LocationsPanel = Panel("locations");
            menu.CharacterPanel = Panel("characters");
            menu.SettingsPanel = Panel("settings");
            menu.RealyExitPanel = Panel("exit");
            menu.VignetteFullscreen = Panel("vignette");
            menu.VignetteUpper = Panel("upper");
            menu.PayScores = Make<Text>();
            // Test-specific parts are created inside the same build, so they exist alongside the
            // menu when the scene starts.
            parts();
        });
        // 0.3 s is three times the first page's 0.1 s tween, so the modes panel is fully shown
        // before any assertion.
        EngineHost.RunSeconds(0.3f);
    }

    /// <summary>
    /// Escape is held for exactly one frame and then released, so each call is one press and
    /// consecutive calls step back one page each.
    /// </summary>
    static void Escape()
    {
        Input.SetKey(KeyCode.Escape, true);
        EngineHost.Frame();
        Input.SetKey(KeyCode.Escape, false);
    }

    [Fact]
    public void OpenModeLocationAndCharacterAreChosenThenTheGameLoads()
    {
        // 50 coins against the locked card's price of 100, so clicking that card must keep the
        // menu on ChooseMode and show the lock with "100".
        PlayerPrefsHelper.SetInt("PayScores", 50);
        MenuModeElement locked = null, mode = null, location = null, hero = null;
        MenuCharacter model = null;
        var lit = new Material((Shader)null);
        MakeMenu(() =>
        {
            locked = Card(1, Sub.ChooseLocation, 100);
            mode = Card(0, Sub.ChooseLocation);
            location = Card(0, Sub.ChooseCharacter);
            hero = Card(2, Sub.Loading);
            model = Make<MenuCharacter>("model", new GameObject("2"));
            model.meshGameobject = Make<SkinnedMeshRenderer>().gameObject;
            model.activeMaterial = lit;
        });
        Assert.True(Shown(menu.GameModePanel));
        locked.ChangeSubState();
        Assert.Equal(Sub.ChooseMode, menu.SubState);
        Assert.True(locked.LockedPanel.activeSelf && locked.ValueElement.text == "100");

        mode.ChangeSubState();
        mode.ChangeSubState();
        EngineHost.RunSeconds(0.2f);
        Assert.True(Shown(menu.LocationsPanel));
        location.ChangeSubState();
        EngineHost.RunSeconds(0.2f);
        Assert.Equal(Sub.ChooseCharacter, menu.SubState);
        Assert.True(Shown(menu.CharacterPanel) && !Shown(menu.GameModePanel) && !Shown(menu.LocationsPanel));
        // The hovered card has Index 2 and the model's parent is named "2"; the test expects
        // activeMaterial to be applied to that model's mesh on hover.
        hero.OnPointerEnter();
        Assert.Equal(lit, model.meshGameobject.GetComponent<SkinnedMeshRenderer>().sharedMaterial);

        // An empty scene is registered so the load started by the character card finishes within
        // the next frame.
        EngineHost.RegisterScene("FREERUN_GAME", () => { });
        hero.ChangeSubState();
        EngineHost.Frame();
        // The chosen character is saved as the card's index, 2.
        Assert.Equal(2, PlayerPrefsHelper.GetInt("ChosenCharacter", 0));
        Assert.Equal("FREERUN_GAME", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TopButtonsSwitchPagesMovingTheLineButtonScaleAndHint()
    {
        // Initialized before the build so the hint reads localized text: "Exit [Esc]" on the first
        // page and "Back [Esc]" on the settings page.
        Localizator.Init();
        var buttons = new CustomeButton[2];
        Text hint = null;
        ActiveButtonLine line = null;
        MakeMenu(() =>
        {
            for (int i = 0; i < 2; i++)
            {
                buttons[i] = new GameObject("button", typeof(RectTransform)).AddComponent<CustomeButton>();
                // Buttons sit at x = 0 and x = 100, so after each switch the line's expected x
                // equals the active button's x.
                buttons[i].transform.localPosition = new Vector3(100f * i, 0f, 0f);
                buttons[i].ActivateState = i == 0 ? State.Freerun : State.Settings;
                // The child scale panel acts as each button's highlight; only the active button's
                // is expected at full scale.
                Panel("scale", buttons[i].gameObject);
            }
            line = new GameObject("line", typeof(RectTransform), typeof(TweenPosition)).AddComponent<ActiveButtonLine>();
            line.GetComponent<TweenPosition>().duration = 0.1f;
            line.Buttons = new[] { buttons[0].transform, buttons[1].transform };
            hint = Make<Text>().gameObject.AddComponent<ShiftHint>().GetComponent<Text>();
        });
        Assert.Equal("Exit [Esc]", hint.text);

        buttons[1].ChangeState();
        EngineHost.RunSeconds(0.2f);
        Assert.True(Shown(menu.SettingsPanel));
        // The third argument is decimal precision, so x is matched to 100.000 after the 0.1 s
        // position tween.
        Assert.Equal(100f, line.transform.localPosition.x, 3);
        Assert.True(Shown(buttons[1].GetComponentInChildren<TweenScale>()) && !Shown(buttons[0].GetComponentInChildren<TweenScale>()));
        Assert.Equal("Back [Esc]", hint.text);

        // Escape from settings returns to the first page: the panel hides, the line goes back to x
        // = 0 and the hint returns to Exit.
        Escape();
        EngineHost.RunSeconds(0.2f);
        Assert.False(Shown(menu.SettingsPanel));
        Assert.Equal(0f, line.transform.localPosition.x, 3);
        Assert.Equal("Exit [Esc]", hint.text);
    }

    [Fact]
    public void EscapeWalksBackToTheExitPromptAsTheCameraLeavesTheCharacters()
    {
        // A 1600 by 1200 screen is a 4:3 aspect, which feeds the camera position expected below.
        DeviceState.SetScreenSize(1600, 1200);
        Transform cam = null;
        MenuModeElement mode = null, location = null;
        MakeMenu(() =>
        {
            cam = Make<Camera>("camera").transform;
            cam.gameObject.AddComponent<TweenPosition>();
            cam.gameObject.AddComponent<CameraMenu>();
            mode = Card(0, Sub.ChooseLocation);
            location = Card(0, Sub.ChooseCharacter);
        });
        mode.ChangeSubState();
        location.ChangeSubState();
        // Expected z is 94 + (16/9 − 4/3) × 2.5 = 94 + 0.444 × 2.5 ≈ 95.111 for the 4:3 screen set
        // above, checked within 0.001. The position tween stays disabled, so the camera is placed
        // directly.
        Assert.True(Vector3.Distance(new Vector3(94f, -3f, 94f + (16f / 9f - 4f / 3f) * 2.5f), cam.position) < 1e-3f);
        Assert.False(cam.GetComponent<TweenPosition>().enabled);

        // One Escape steps back to locations. Right after it the camera sits at the location-page
        // point and its position tween is running.
        Escape();
        Assert.Equal(Sub.ChooseLocation, menu.SubState);
        Assert.Equal(new Vector3(105.1f, 10.6f, 94.75f), cam.position);
        Assert.True(cam.GetComponent<TweenPosition>().enabled);

        // Two more presses go back to modes and then to the exit prompt. After 0.2 s only the
        // prompt is at full scale, and RealyExit_Back brings the modes page back.
        Escape();
        Escape();
        EngineHost.RunSeconds(0.2f);
        Assert.True(Shown(menu.RealyExitPanel) && !Shown(menu.GameModePanel));
        menu.RealyExit_Back();
        EngineHost.RunSeconds(0.2f);
        Assert.True(Shown(menu.GameModePanel) && !Shown(menu.RealyExitPanel));
    }
}
