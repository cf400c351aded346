using UnityEngine;

/// <summary>
/// Put on an animator state: entering the state reports its action to the players' achievements,
/// the session's scoring and the camera.
/// </summary>
public class ActionEvents : StateMachineBehaviour
{
    public enum Actions
    {
        Normal = 1,
        Crouch = 3,
        Jump,
        JumpDown,
        JumpOnTheSpot,
        JumpTrick0,
        JumpTrick1,
        JumpTrick2,
        Dive,
        Slide,
        Flip,
        Climb,
        Cling
    }

    public Actions action;

    public delegate void ActionEvent(Animator animator, Actions action);
    public static event ActionEvent PlayerAction = delegate { };
    public static event ActionEvent ScoringChecking = delegate { };
    public static event ActionEvent CorrectionCameraChecking = delegate { };

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        PlayerAction(animator, action);
        ScoringChecking(animator, action);
        CorrectionCameraChecking(animator, action);
    }
}
