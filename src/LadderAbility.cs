/*
 * Drives ladder climbing for the player in fixed steps. Pressing Jump near a detected ladder makes
 * the body kinematic and starts the ladder animation; while attached, each step aligns and
 * positions the character, then checks for jumping off, reaching the top or stepping off at the
 * bottom. CheckEndAnimation restores physics once the climbing animation finishes. Subclasses swap
 * the detector and the alignment and positioning rules through the virtual methods.
 */
using UnityEngine;
using DG.Tweening;
using Luminosity.IO;

public class LadderAbility : CharAbility
{
    [SerializeField]
    protected bool isActiveLadder;
    [SerializeField]
    protected bool isJumpFromWall;
    protected Transform ladder;
    public bool isShowLog = false;

    [SerializeField]
    protected float moveSpeed = 10;
    [SerializeField]
    protected float rotationSpeed = 10;
    [SerializeField]
    protected string m_StartLadderTrigger = "StartLadder";
    [SerializeField]
    protected string m_FinishLadderTrigger = "FinishLadder";

    public bool isActiveCheckerAnimationState = false;

    protected LadderDetector ladderDetector;

    public float horizantal;


    /// <summary>
    /// Called from OnEnable, so playerObjectObserver must already be set when the component is
    /// enabled; subclasses point this at other detectors.
    /// </summary>
    protected virtual void ChangeDetector()
    {
        ladderDetector = playerObjectObserver.ladderDetector;
    }

    protected void OnEnable()
    {
        ChangeDetector();
    }


    /// <summary>
    /// Undoes the attach: collider back on, physics back, capsule scale reset to 1 and state Idle.
    /// </summary>
    protected void OnEndAnimation()
    {
        playerObjectObserver.character.capsuleCollider.enabled = true;
        playerObjectObserver.character.rb.useGravity = true;
        playerObjectObserver.character.rb.isKinematic = false;
        playerObjectObserver.character.ScaleCapsule(1);
        playerObjectObserver.character.ChangeState(CharacterState.States.Idle);
    }

    protected virtual void ChangePosition()
    {
        // Targets the ladder's origin offset by horizantal along the character's facing, at the
        // character's own height; with moveSpeed 10 and a 0.02 step the character closes 20
        // percent of the gap per step.
        Vector3 newPosition = ladder.position + playerObjectObserver.character.transform.forward * horizantal;
        newPosition.y = playerObjectObserver.character.transform.position.y;
        playerObjectObserver.character.transform.position =
            Vector3.Lerp(playerObjectObserver.character.transform.position, newPosition, moveSpeed * Time.deltaTime);
    }

    protected virtual void ChangeAngle()
    {
        Vector3 newRotation = playerObjectObserver.character.transform.eulerAngles;
        newRotation.y = ladder.eulerAngles.y;
        playerObjectObserver.character.transform.eulerAngles = newRotation;
    }

    protected void FixedUpdate()
    {
        // Only objects tagged Player are processed; while a wall jump is pending and the character
        // is airborne, the method exits before any ladder logic or the end-animation check.
        if (playerObjectObserver.character.gameObject.tag == "Player")
        {

            if (playerObjectObserver.character.isGrounded)
            {
                isJumpFromWall = false;
            }

            if (isJumpFromWall)
            {
                return;
            }


            if (InputManager.GetButtonDown("Jump", PlayerID.One) && ladderDetector.isCheck && !isActiveLadder)
            {
                // The attach step returns early, so alignment and the end-animation check begin on
                // the next step.
                ladder = ladderDetector.ladderHit.transform;
                playerObjectObserver.character.rb.useGravity = false;
                playerObjectObserver.character.rb.isKinematic = true;
                playerObjectObserver.character.ChangeState(CharacterState.States.OnLadder);
                playerObjectObserver.character.anim.SetTrigger(m_StartLadderTrigger);
                isActiveLadder = true;
                return;
            }
            else if (isActiveLadder)
            {
                ChangeAngle();
                ChangePosition();

                // The three exit checks are independent, so more than one can fire in the same
                // step.
                if (InputManager.GetButtonDown("Jump", PlayerID.One) && !playerObjectObserver.character.isGrounded && !ladderDetector.bottomCheck)
                {
                    playerObjectObserver.characterAnimator.SetTrigger("JumpFromWall");
                    playerObjectObserver.character.ChangeState(CharacterState.States.Idle);
                    playerObjectObserver.character.rb.useGravity = true;
                    playerObjectObserver.character.rb.isKinematic = false;
                    isActiveLadder = false;
                    isJumpFromWall = true;
                }

                if (ladderDetector.topCheck)
                {
                    isActiveLadder = false;
                    playerObjectObserver.character.ChangeState(CharacterState.States.Blocked);
                    playerObjectObserver.character.anim.SetTrigger("ClimbUp");
                    playerObjectObserver.character.capsuleCollider.enabled = false;
                    playerObjectObserver.character.anim.applyRootMotion = true;                   
                }

                // Setting the animation flag here means CheckEndAnimation calls OnEndAnimation on
                // the first step the climbing state is no longer current.
                if (InputManager.GetAxis("Vertical", PlayerID.One) < -0.5f && ladderDetector.bottomCheck)
                {
                    playerObjectObserver.character.ChangeState(CharacterState.States.Blocked);
                    playerObjectObserver.character.anim.SetTrigger(m_FinishLadderTrigger);
                    playerObjectObserver.character.capsuleCollider.enabled = false;
                    isActiveCheckerAnimationState = true;
                    isActiveLadder = false;
                }

            }

            CheckEndAnimation();
        }
    }

    /// <summary>
    /// Watches the ladder state on layer 0, ignoring transitions: entering sets the flag, and the
    /// first step outside it afterwards calls OnEndAnimation once.
    /// </summary>
    protected virtual void CheckEndAnimation()
    {
        AnimatorStateInfo stateInfo = playerObjectObserver.characterAnimator.GetCurrentAnimatorStateInfo(0);
        bool isInState = stateInfo.IsName("Base Layer.Climbing Ladder") && !playerObjectObserver.characterAnimator.IsInTransition(0);
        if (isShowLog)
        {
            Debug.Log(isInState);
        }
        if (isInState && !isActiveCheckerAnimationState)
        {
            isActiveCheckerAnimationState = true;
        }
        else
        {
            if (!isInState && isActiveCheckerAnimationState)
            {
                isActiveCheckerAnimationState = false;

                OnEndAnimation();
            }
        }

    }


}
