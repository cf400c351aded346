/*
 * Base menu button that holds the inspector-set target state, sub-state and Index, and broadcasts
 * them through static events when ChangeState or ChangeSubState is called; subclasses override
 * ChangeSubState to add checks.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyButton : MonoBehaviour {

    public ManagerMenuDesktop.MenuState ActivateState;
    public ManagerMenuDesktop.SubMenuState ActivateSubState;

    public int Index;

	public static event SetStateEvent SetState = delegate { };
	public delegate void SetStateEvent(ManagerMenuDesktop.MenuState _state);

	public static event SetSubStateEvent SetSubState = delegate { };
	public delegate void SetSubStateEvent(ManagerMenuDesktop.SubMenuState _substate);

	public virtual void ChangeState()
	{
		SetState(ActivateState);
	}

    public virtual void ChangeSubState()
    {
        ChangeSubStateEvent();
    }

    public void ChangeSubStateEvent()
    {
        SetSubState(ActivateSubState);
    }
}
