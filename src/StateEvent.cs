/*
 * Animator state behaviour whose inspector flags choose which static events to raise, and whether
 * to set the "Action" bool, when its state or sub-state machine is entered or exited. Every event
 * is static and shared by all animators, so each event passes the animator and listeners can tell
 * which character it concerns. Each event starts with an empty delegate, so raising it without
 * subscribers does not throw.
 */
using UnityEngine;

public class StateEvent : StateMachineBehaviour {
    public delegate void ObstCheckingEvent(Animator animator, bool isChecking);
    public static event ObstCheckingEvent ObstacleChecking = delegate { };

    public delegate void ClimbEvent(Animator animator, bool climb);
    public static event ClimbEvent ClimbChanged = delegate { };

    public delegate void ClingEvent(Animator animator, bool cling);
    public static event ClingEvent ClingChanged = delegate { };
    public static event ClingEvent ClingChanged2 = delegate { };

    public delegate void JumpUpEvent(Animator animator, float obstHeight,bool running);
    public static event JumpUpEvent StartJumpUp = delegate { };

    public delegate void JumpUpEndEvent(Animator animator);
    public static event JumpUpEndEvent EndJumpUp = delegate { };

    public delegate void FallEvent(Animator animator, bool fall);
    public static event FallEvent FallChanged = delegate { };
    
    public delegate void ActionEvent(Animator animator);
    public static event ActionEvent ActionStart = delegate { };

    [Header("Set \"Action\"")]
    public bool Value;

    [Header("on State")]
    public bool Enter;
    public bool Exit;
    [Space]
    [Header("Need to Start Obstacle Checking?")]
    public bool obstacleChecking;
    [Header("Need to Start Climb?")]
    public bool startClimb;
    [Header("Need to Reset Climb?")]
    public bool resetClimb;
    [Header("Need to Start Cling?")]
    public bool startCling;
    [Header("Need to Exit Cling?")]
    public bool exitCling;
    [Header("Need to Exit Jump?")]
    public bool exitJump;
    [Header("Need to Reset Cling?")]
    public bool resetCling;
    [Header("Start JumpUp?")]    
    public bool jumpUp;
    [Header("Start JumpUp Running?")]
    public bool jumpUpRunning;
    [Header("Need to fall event?")]
    public bool fall;
    [Header("Need to Action ")]
    public bool startAction;

    void InitIdentification()
    {
     
    }
    
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
       
       // Order matters to listeners. With both resetCling and startCling set, ClingChanged arrives
       // as false and then true, and Action is already set when the events fire.
       SetActionOnEnter(animator);
       StartObstacleChecking(animator);
       ResetClimbOnEnterState(animator);
       StartJumpUpOnEnter(animator);
       ResetClingOnEnter(animator);
       // When the fall flag is set, listeners get true on state entry and false on exit.
       Fall(animator, true);
       StartClingOnEnter(animator);
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        
        // Runs only when the Exit flag is set, and writes the same Value used on entry.
        SetActionOnExit(animator);        
        Fall(animator, false);
        CloseClingOnExit(animator);
        EndJumpOnExit(animator);
    }
        
    /// <summary>
    /// Called when a sub-state machine is entered. Climb starts only from here, while reset and
    /// cling start can also come from plain state entry.
    /// </summary>
    override public void OnStateMachineEnter(Animator animator, int stateMachinePathHash) {
        SetActionOnEnter(animator);
        StartClimbOnEnterStateMachine(animator);
        StartClingOnEnter(animator);
    }
    
    void SetActionOnEnter(Animator animator)
    {        
        if (Enter)
            animator.SetBool("Action", Value);
    }
    void SetActionOnExit(Animator animator)
    {
        if (Exit)
            animator.SetBool("Action", Value);
    }

    void StartObstacleChecking(Animator animator)
    {
        if (obstacleChecking)
            ObstacleChecking(animator, true);
    }

    void StartClimbOnEnterStateMachine(Animator animator)
    {
        if (startClimb)
        {
            ClimbChanged(animator, true);
        }
    }

    void ResetClimbOnEnterState(Animator animator)
    {
        // ClimbChanged(false) is sent only while the "Climb" parameter is still true.
        if (resetClimb && animator.GetBool("Climb"))
        {
            ClimbChanged(animator, false);   
        }
    }

    void StartJumpUpOnEnter(Animator animator)
    {
        // The obstacle height is read from the animator at entry. With both flags set, two events
        // fire, the non-running one first.
        if(jumpUp)
        StartJumpUp(animator, animator.GetFloat("ObstacleHeight"),false);
        if (jumpUpRunning)
            StartJumpUp(animator, animator.GetFloat("ObstacleHeight"), true);
    }

    void EndJumpOnExit(Animator animator)
    {
        if (exitJump)
        {          
            EndJumpUp(animator);
        }
    }

    void StartClingOnEnter(Animator animator)
    {
        if (startCling)
        {
            ClingChanged(animator, true);
        }
    }

    void CloseClingOnExit(Animator animator)
    {
        if (exitCling)
        {
            ClingChanged(animator, false);
        }
    }

    void ResetClingOnEnter(Animator animator)
    {
        if (resetCling)
        {
            // Sends the same false event as an exit cling, but on entry.
            ClingChanged(animator, false);
        }
    }

    void Fall(Animator animator,bool _fall)
    {
        // this.fall is the inspector flag, while _fall is the value passed to listeners.
        if (this.fall)
        {
            FallChanged(animator,_fall);
        }
    }

    void StartActionOnEnter(Animator animator)
    {
        if (startAction)
        {
            ActionStart(animator);
        }
    }
}
