/*
 * Turns a jump toward a high ledge into a brace-and-climb sequence. Each frame Update watches the
 * jump animation and the object and top detectors; outside a climbable jump it caches the feet
 * position and ledge height, and once the head rises high enough it makes the body kinematic,
 * fires a brace trigger and starts a coroutine that slides the character onto the ledge. That
 * coroutine then fires the climb-up trigger, and Update restores physics when the configured end
 * animation finishes. The character's IsCoroutinePlaying flag is also checked by the ledge and
 * movement code.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[DisallowMultipleComponent]
public class HalfClimbHigh : CharAbility
{
    [Space(15)]
    [Header("Climb Animations Parameters")]
    [Space(10)]
    [Tooltip("Animator parameter to start climbing")]
    [SerializeField]
    protected string startClimbAnimParam;

    [SerializeField] private string braceFromUpStartAnimParam = "BraceFromTop";
    [SerializeField] private string braceFromDownStartAnimParam = "BraceFromDown";

    [Space(15)]
    private float climbMoveMultiplier = 1f;

    public string endAnimationName = string.Empty;

    [Tooltip("Distance from ledge surface to set character y pos before start climbing")]
    [SerializeField]
    protected float verticalDeltaFromLedge = 1f;

    [Tooltip("Distance from ledge to set character horizontal position before start climbing")]
    [SerializeField]
    protected float horizontalDeltaFromLedge = 0.3f;

    [Tooltip("Time to set character position on ledge")]
    [SerializeField]
    protected float timeToClimb = 10f;

    public float ClimbMoveMultiplier
    {
        get { return climbMoveMultiplier; }
    }

    public bool IsClimbing
    {
        get { return isClimbing; }
    }

    public bool WallOnFoot
    {
        get { return bWallOnFoot; }
    }

    private bool bWallOnFoot;
    public MoveAbility _moveAbility;
    public ClimbingHandIK _handIK;
    public ClimbingFootIK _footIK;
    private bool isClimbing = false;
    private bool isActiveCheck = false;

    public JumpController jumpController;

    private bool isBlock = false;

    private bool climbCheckerActive = false;
    public float delta;

    private bool isActiveCheckerAnimationState = false;

    /// <summary>
    /// Hands the body over to scripted movement by switching off gravity and physics simulation.
    /// </summary>
    private void OnRunAnimation()
    {
        playerObjectObserver.character.rb.useGravity = false;
        playerObjectObserver.character.rb.isKinematic = true;
    }

    /// <summary>
    /// Returns control to physics, re-enables the ground check and drops the character back to
    /// Idle.
    /// </summary>
    private void OnEndAnimation()
    {
        playerObjectObserver.character.rb.useGravity = true;
        playerObjectObserver.character.rb.isKinematic = false;
        playerObjectObserver.character.ActiveCheckGround();
        playerObjectObserver.character.ChangeState(CharacterState.States.Idle);
    }

    private const float MINTOPHEIGHT = 1.5f;
    private float topHeight;
    private Vector3 currentFeet;

    private void Update()
    {
        AnimatorStateInfo stateInfoJumpState = playerObjectObserver.character.anim.GetCurrentAnimatorStateInfo(0);
        bool isInAirStateJump = stateInfoJumpState.IsName("Base Layer.Air.Jump");

        // While a wall is detected, neither the climb start nor the end-animation watch below runs
        // this frame.
        if (playerObjectObserver.wallDetector.isCheck)
            return;

        if (isInAirStateJump &&
            playerObjectObserver.objectDetector.IsCheck() &&
            !playerObjectObserver.topDetector.IsCheck &&
            jumpController.CanClimb)
        {
            // Cached values come from the last frame outside the jump condition. Example: feet
            // cached at y 0 and topHeight 2 trigger once the head reaches 1.5, since 1.5 + 0.5 =
            // 2; ledges 1.5 high or lower never trigger.
            if (Mathf.Abs(playerObjectObserver.character.head.position.y + 0.5f - currentFeet.y) >= topHeight &&
                topHeight > MINTOPHEIGHT)
            {
                climbCheckerActive = true;
            }

            if (climbCheckerActive)
            {
                // Falling faster than 3 units per second selects the brace-from-top animation,
                // otherwise the brace-from-below one.
                if (playerObjectObserver.character.rb.velocity.y < -3)
                    startClimbAnimParam = braceFromUpStartAnimParam;
                else
                    startClimbAnimParam = braceFromDownStartAnimParam;

                jumpController.AbortAnimation();
                OnRunAnimation();
                playerObjectObserver.character.anim.SetTrigger(startClimbAnimParam);
                StartCoroutine(UpdateCharacterPos());
                climbCheckerActive = false;
            }
        }
        else
        {
            currentFeet = playerObjectObserver.character.transform.position;
            topHeight = playerObjectObserver.objectDetector.TopHeight;
        }

        AnimatorStateInfo stateInfoEndAnimation = playerObjectObserver.characterAnimator.GetCurrentAnimatorStateInfo(0);
        bool  isInState = stateInfoEndAnimation.IsName(endAnimationName) && !playerObjectObserver.characterAnimator.IsInTransition(0);

        // Edge detection over frames: the flag is set on entering the end state, and
        // OnEndAnimation runs once on the first frame after leaving it.
        if (isInState && !isActiveCheckerAnimationState)
        {
            isActiveCheckerAnimationState = true;
        }
        else
        {
            if (!isInState && isActiveCheckerAnimationState )
            {
                isActiveCheckerAnimationState = false;
                OnEndAnimation();
                playerObjectObserver.character.rb.useGravity = true;
                isBlock = false;
            }
        }
    }

    private IEnumerator UpdateCharacterPos()
    {        
        // If another coroutine is already positioning the character, this climb start does nothing
        // further.
        if (!playerObjectObserver.character.IsCoroutinePlaying)
        {
            playerObjectObserver.character.IsCoroutinePlaying = true;

            Vector3 newPos = CalculatePositionOnLedge();
            playerObjectObserver.character.ChangeState(CharacterState.States.Climb);

            // t is a speed in units per second; with the default 10 and a fixedDeltaTime of 0.02,
            // each frame moves at most 0.2 units. The first distance check uses the target without
            // the vertical offset, which the loop adds.
            float t = timeToClimb;
            Vector3 pos = newPos + playerObjectObserver.character.transform.forward * horizontalDeltaFromLedge;
            // The target is recomputed each frame from the current facing; the loop ends when the
            // remaining distance is within delta.
            while (Vector3.Distance(playerObjectObserver.character.transform.position, pos) > delta &&
                   !Mathf.Approximately(Vector3.Distance(playerObjectObserver.character.transform.position, pos), delta))
            {
                pos = newPos + playerObjectObserver.character.transform.forward * horizontalDeltaFromLedge;
                pos.y += verticalDeltaFromLedge;

                playerObjectObserver.character.transform.position = Vector3.MoveTowards(
                    playerObjectObserver.character.transform.position, pos, t * Time.fixedDeltaTime);
                yield return null;
            }

            // Finishing hands motion back to root motion, releases the shared guard and fires the
            // climb-up trigger.
            playerObjectObserver.character.ChangeRootMotion(true);
            playerObjectObserver.character.IsCoroutinePlaying = false;
            isClimbing = false;
            playerObjectObserver.character.anim.SetTrigger("ClimbUp");
            isBlock = true;
        }
    }
    /// <summary>
    /// Subtracting and re-adding verticalDeltaFromLedge cancels, so the result is the top point
    /// lowered by the capsule height: a point at y 3 with height 1.8 yields y 1.2.
    /// </summary>
    private Vector3 CalculatePositionOnLedge()
    {
        Vector3 point = playerObjectObserver.objectDetector.TopTargetPoint;
        point.y -= playerObjectObserver.character.capsuleCollider.height + verticalDeltaFromLedge;

        point.y += verticalDeltaFromLedge;

        return point;
    }
}
