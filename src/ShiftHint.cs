/*
 * Keeps a Text showing the Escape-key hint for the current screen. Each menu state, sub-menu state
 * or in-game controller state maps to one of four hints, and the State overload writes the
 * localised label followed by " [Esc]". Handlers are attached to three static events while enabled
 * and removed when disabled. The chosen mode is read once in Awake, so the continue hint reflects
 * the value stored when the object woke.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShiftHint : MonoBehaviour {

    Text hint;
    /// <summary>
    /// ChosenMode from player prefs; modes 8 and 9 get no continue hint.
    /// </summary>
    int mode;

    enum State
    {
        Back, Exit, None, Continue

    }

    void OnEnable()
    {
        Subscribe();
    }

    /// <summary>
    /// Unsubscribing keeps the static events from writing to a disabled or destroyed text.
    /// </summary>
    void OnDisable()
    {
        UnSubscribe();
    }

    void Subscribe()
    {
        ManagerMenuDesktop.ChangeMenuState += SetHint;
        ManagerMenuDesktop.ChangeSubMenuState += SetHint;
        GlobalControllerFR.ChangeState += SetHint;
    }

    void UnSubscribe()
    {
        ManagerMenuDesktop.ChangeMenuState -= SetHint;
        ManagerMenuDesktop.ChangeSubMenuState -= SetHint;
        GlobalControllerFR.ChangeState -= SetHint;
    }

    void Awake()
    {
        hint = GetComponent<Text>();
		mode = PlayerPrefsHelper.GetInt("ChosenMode", 0);
    }

    /// <summary>
    /// Free run shows the exit hint, settings the back hint, and every other menu state a blank
    /// one.
    /// </summary>
    void SetHint(ManagerMenuDesktop.MenuState newState)
    {
        switch (newState)
        {
            case ManagerMenuDesktop.MenuState.Freerun:
                SetHint(State.Exit);
                break;

            case ManagerMenuDesktop.MenuState.Settings:
                SetHint(State.Back);
                break;

            case ManagerMenuDesktop.MenuState.None:
                SetHint(State.None);
                break;

            default:
                SetHint(State.None);
                break;
        }
    }

    /// <summary>
    /// The mode screen offers exit, the location and character screens offer back, and any later
    /// sub-state shows nothing.
    /// </summary>
    void SetHint(ManagerMenuDesktop.SubMenuState newSubState)
    {
        switch (newSubState)
        {
            case ManagerMenuDesktop.SubMenuState.ChooseMode:
                SetHint(State.Exit);
                break;

            case ManagerMenuDesktop.SubMenuState.ChooseLocation:
                SetHint(State.Back);
                break;

            case ManagerMenuDesktop.SubMenuState.ChooseCharacter:
                SetHint(State.Back);
                break;

            default:
                SetHint(State.None);
                break;
        }
    }

    void SetHint(State _state)
    {
        switch (_state)
        {
            case State.None:
                hint.text = string.Empty;
                break;

            case State.Back:
                hint.text = Localizator.Localize("[back]") + " [Esc]";
                break;

            case State.Exit:
                hint.text = Localizator.Localize("[Exit]") + " [Esc]";
                break;

            case State.Continue:
				// In the waiting state, modes 8 and 9 show nothing; others show the localised
				// [parkour_019] label.
				if (mode == 8 || mode == 9)
                    hint.text = string.Empty;
                else
                    hint.text = Localizator.Localize("[parkour_019]") + " [Esc]";
                break;

            default:
                hint.text = string.Empty;
                break;
        }
    }


    /// <summary>
    /// Settings and pause both offer back, normal play clears the hint, and waiting shows the
    /// continue hint.
    /// </summary>
    void SetHint(GlobalControllerFR.GlobalControllerFRState newState)
    {
        switch (newState)
        {
            case GlobalControllerFR.GlobalControllerFRState.Settings:
                SetHint(State.Back);
                break;

            case GlobalControllerFR.GlobalControllerFRState.Pause:
                SetHint(State.Back);
                break;

            case GlobalControllerFR.GlobalControllerFRState.Normal:
                SetHint(State.None);
                break;

            case GlobalControllerFR.GlobalControllerFRState.Waiting:
                SetHint(State.Continue);
                break;

            default:
                SetHint(State.None);
                break;
        }
    }
}
