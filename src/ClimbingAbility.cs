/*
 * Each physics step, FixedUpdate decides whether the airborne character grabs a ledge. When
 * HasFoundLedge reports one that is not the ledge just left, it refreshes the feet-against-wall
 * flag and starts a climb if no ground lies just below the lip. While the state is Climb, it holds
 * the body, hands and feet on that ledge. lastLedgeTransform guards against regrabbing:
 * ClimbUpLedge, Fall and HopUp set it to the current ledge, and landing or a short timer clears
 * it. climbMoveMultiplier is raised to 2 by ClimbUpLedge and drops back to 1 once its deadline
 * passes.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class ClimbingAbility : ClimbBaseAbility
{
    [Space(15), Header("Climb Animations Parameters"), Space(10), SerializeField] private string jumpingHangingAnimParam = "JumpingHanging";
    [SerializeField] private string braceFromUpStartAnimParam = "BraceFromTop";
    [SerializeField] private string braceFromDownStartAnimParam = "BraceFromDown";
    [SerializeField] private string hangStartAnimParam = "BeginHang";
    [SerializeField] private string hopUpAnimParam = "HopUp";
    [SerializeField] private string wallOnFootAnimParam = "WallOnFoot";
    [SerializeField] private string horClimbAnimParam = "HorizontalClimb";

    /// <summary>
    /// Seconds that climbMoveMultiplier stays at 2 after ClimbUpLedge runs without enough forward
    /// input.
    /// </summary>
    [Space(15), SerializeField] private float timeToResetFastClimb = .75f;

    public LayerMask FeetLayers;
    /// <summary>
    /// Time.fixedTime deadline after which FixedUpdate restores climbMoveMultiplier to 1.
    /// </summary>
    private float resetClimbFast;
    /// <summary>
    /// Set by WallOnFeet, and only when both side casts agree, so a mixed result keeps the previous
    /// value.
    /// </summary>
    private bool bWallOnFoot;

    [Tooltip("Jump power for climbing"), SerializeField] private float climbJumpPower = 8;

    private float climbMoveMultiplier = 1;

    public MoveAbility _moveAbility;

    public ClimbingHandIK _handIK;
    public ClimbingFootIK _footIK;

    public ClimbUp climbUp;
    public DromFromHang drop;

    public float ClimbMoveMultiplier { get => climbMoveMultiplier; }
    public bool IsClimbing { get => isClimbing; }
    private bool isClimbing;
    public bool WallOnFoot { get => bWallOnFoot; }

    public override void OnRunAnimation()
    {
        // Hands the rigidbody over to climbing control. Clearing isClimbing means ManageClimbing
        // must run again before ClimbingSide accepts input.
        playerObjectObserver.character.rb.useGravity = false;
        playerObjectObserver.character.rb.isKinematic = true;
        isClimbing = false;
    }

    void FixedUpdate()
    {
        if (playerObjectObserver.character.isGrounded)
        {
            // Landing clears the guard, so the ledge just left can be grabbed again on a later
            // jump.
            ResetLedgeTransform();
            return;
        }

        if (HasFoundLedge(out frontHit))
        {
            //will not climb in same ledge
            if (lastLedgeTransform == topHit.transform)
            {
                return;
            }

            // Must run before BeginClimb, because BeginClimb picks its start animation from
            // bWallOnFoot.
            WallOnFeet();

            // A hit below the lip means ground is within reach, so no climb starts; ManageClimbing
            // uses the same test to drop.
            if (!IsThereGroundBellow(topHit.point))
            {
                // Runs on every step that passes these checks, not only the first. Its state check
                // stops the start animation being re-picked, but OnRunAnimation and
                // base.BeginClimb still run each time.
                BeginClimb();
            }

            if (playerObjectObserver.character.CharState == CharacterState.States.Climb)
            {
                ManageClimbing();
            }
        }

        // Checked every step, even when no ledge is found, so the fast-climb bonus always expires.
        if (resetClimbFast <= Time.fixedTime)
        {
            climbMoveMultiplier = 1;
        }
        if(playerObjectObserver.character.CharState != CharacterState.States.Climb)
        {
            // Keeps IsClimbing false outside Climb, which ClimbingSide requires before moving
            // sideways.
            isClimbing = false;
        }
    }

    #region Ledge Follower
    //when the player is climbing, this method keeps the character and its hands and feet on the current ledge
    private void ManageClimbing()
    {
        // Setting this lets ClimbingSide start reading side input.
        isClimbing = true;
        // Fall, HopUp and ClimbUpLedge copy this into lastLedgeTransform, and ClimbingSide
        // compares its cast hits against it.
        currentLedgeTransform = topHit.transform;

        SetCharacterPositionOnLedge();
        playerObjectObserver.character.anim.SetBool(wallOnFootAnimParam, bWallOnFoot);

        // Both IK helpers are optional; a null reference just skips that limb.
        if(_handIK != null)
            _handIK.SetHandsPositionOnLedge(topHit, climbingMask, currentLedgeTransform);
        if(_footIK != null)
            _footIK.SetFootIK();
        
        if (IsThereGroundBellow(topHit.point))
        {
            // Ground appearing under the lip while hanging ends the climb through the drop
            // animation.
            Drop();
        }
    }
    #endregion

    #region Make States or Actions
    public override void BeginClimb()
    {
        // Example with verticalDeltaFromLedge 1.5 and the character at y 0: a ledge top at 1.2
        // gives true (1.5 > 1.2), while one at 2 gives false.
        bool isTopHigher = (playerObjectObserver.character.transform.position.y + verticalDeltaFromLedge) > topHit.point.y;

        // The start animation is chosen only when entering a climb; a Blocked character keeps its
        // current animation.
        if (playerObjectObserver.character.CharState != CharacterState.States.Climb && playerObjectObserver.character.CharState != CharacterState.States.Blocked)
        {
            ResetAllTriggerAnimations();
            if (bWallOnFoot)
            {
                // With the feet on the wall, falling faster than 3 units/s downward with the ledge
                // top within reach picks the brace from above. Otherwise the brace from below is
                // used, and with no wall at the feet a plain hang is used.
                if (isTopHigher && playerObjectObserver.character.rb.velocity.y < -3)
                {
                    startClimbAnimParam = braceFromUpStartAnimParam;
                }
                else
                {
                    startClimbAnimParam = braceFromDownStartAnimParam;
                }
            }
            else
            {
                startClimbAnimParam = hangStartAnimParam;
            }

        }

        OnRunAnimation();

        base.BeginClimb();
    }

    public void ClimbUpLedge()
    {
        // Re-queries the ledge so this action always uses fresh hit data.
        if (HasFoundLedge(out frontHit))
        {
            //will not climb in same ledge
            if (lastLedgeTransform == topHit.transform)
            {
                return;
            }

            // An animator float MovementZ above 0.7 tries to climb over the top; anything lower
            // only speeds up climbing for a moment.
            if (playerObjectObserver.character.anim.GetFloat("MovementZ") > 0.7f)
            {
                if (FreeAboveLedge())
                {
                    climbUp.RunAnimation();
                    // Stops FixedUpdate from regrabbing the ledge being climbed over.
                    lastLedgeTransform = currentLedgeTransform;
                    isClimbing = false;
                }
                else
                    if (bWallOnFoot)
                        playerObjectObserver.character.anim.SetTrigger(hopUpAnimParam);
            }
            else
            {
                climbMoveMultiplier = 2;
                // Example: called at fixedTime 10 with 0.75, the multiplier stays 2 until 10.75,
                // then FixedUpdate resets it.
                resetClimbFast = Time.fixedTime + timeToResetFastClimb;
            }

        }
    }

    public void Drop()
    {
        drop.RunAnimation();

    }

    public void Fall()
    {
        playerObjectObserver.character.rb.useGravity = true;
        // Gives physics back control. Recording the ledge keeps the next FixedUpdate from grabbing
        // it again until the character is grounded.
        playerObjectObserver.character.allowRootMotionInYAxis = false;
        playerObjectObserver.character.allowRotationRootMotion = false;

        lastLedgeTransform = currentLedgeTransform;

        // Only a climbing character is moved to Idle; any other state is left as it is.
        if (playerObjectObserver.character.CharState == CharacterState.States.Climb)
        {
            playerObjectObserver.character.ChangeState(CharacterState.States.Idle);
        }
    }

    public void HopUp()
    {
        if (playerObjectObserver.character.CharState == CharacterState.States.Climb)
        {
            // Replaces any velocity with a straight upward launch of climbJumpPower.
            playerObjectObserver.character.rb.velocity = new Vector3(0, climbJumpPower, 0);
            playerObjectObserver.character.rb.useGravity = true;
            lastLedgeTransform = currentLedgeTransform;
            // Clears the same-ledge guard after 0.2 s, so the ledge cannot be regrabbed at the
            // instant of the hop but can be caught again mid-jump.
            Invoke("ResetLedgeTransform", .2f);
            playerObjectObserver.character.ChangeState(CharacterState.States.Jump);
        }
    }
    #endregion Make States or Actions

    #region Checks

    void WallOnFeet()
    {
        // Starts behind the character by two capsule radii, for example 0.2 with the default
        // radius of 0.1.
        Vector3 castOrigin = playerObjectObserver.character.transform.position - playerObjectObserver.character.transform.forward * capsuleRadius * 2;

        RaycastHit hit;
        Vector3 dirFeetToHipCast = (frontHit.point - playerObjectObserver.character.transform.position).normalized;
        dirFeetToHipCast.y = 0;

        // Two sphere casts, offset 0.25 along world x on each side, reach maxDistanceToFindLedge
        // plus 0.7 with radius 0.1.
        bool hasHittedSomeWallOffFeet = Physics.SphereCast(castOrigin + Vector3.right * 0.25f, capsuleRadius, dirFeetToHipCast, out hit, maxDistanceToFindLedge + capsuleRadius * 2 + 0.5f, (int)FeetLayers);
        bool hasHittedSomeWallOffFootRight = Physics.SphereCast(castOrigin + Vector3.left * 0.25f, capsuleRadius, dirFeetToHipCast, out hit, maxDistanceToFindLedge + capsuleRadius * 2 + 0.5f, (int)FeetLayers);

        if (hasHittedSomeWallOffFeet && hasHittedSomeWallOffFootRight)
        {
            bWallOnFoot = true;
        }
        if (!hasHittedSomeWallOffFeet && !hasHittedSomeWallOffFootRight)
        {
            bWallOnFoot = false;
        }
    }

    bool IsThereGroundBellow(Vector3 hitPoint)
    {
        // The line starts horizontalDeltaFromLedge back from the lip toward the character and runs
        // down verticalDeltaFromLedge + 0.3. With defaults that is 0.3 back and 1.8 down, against
        // all layers while ignoring triggers.
        Vector3 lineStart = hitPoint - playerObjectObserver.character.transform.forward * horizontalDeltaFromLedge;
        Vector3 lineEnd = lineStart + Vector3.down * (verticalDeltaFromLedge + 0.3f);
        return Physics.Linecast(lineStart, lineEnd, -1, QueryTriggerInteraction.Ignore);
    }

    #endregion Checks

    #region Reset Methods

    void ResetLedgeTransform()
    {
        lastLedgeTransform = null;
    }

    void ResetAllTriggerAnimations()
    {
        // Clears stale triggers so a queued hop or jumping hang cannot fire at the start of a new
        // climb.
        playerObjectObserver.character.anim.ResetTrigger(hopUpAnimParam);
        playerObjectObserver.character.anim.ResetTrigger(jumpingHangingAnimParam);
    }

    // Reset method only run on in editor mode, but never on game runtime
    void Reset()
    {
        // Only a placeholder; BeginClimb overwrites it before base.BeginClimb uses it.
        startClimbAnimParam = "You don't need change this parameter. It will be changed during runtime";
        capsuleRadius = .1f;
        linecastStartPoint = 2.2f;
        linecastEndPoint = 1.3f;
        updateCastByVerticalSpeed = true;
        verticalDeltaFromLedge = 1.5f;
        horizontalDeltaFromLedge = .3f;
        smoothTimeToSetPosition = .07f;

    }
    #endregion Reset Methods

}
