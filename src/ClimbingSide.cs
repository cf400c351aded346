/*
 * Moves the character sideways along a ledge while hanging. FixedUpdate acts only when airborne,
 * in Climb, and after ClimbingAbility reports IsClimbing. It converts move input to local space
 * and asks CanClimbSide whether that input keeps the hands on the current ledge. If it does not,
 * the animator bool Looking follows whether the feet are on the wall. OnJumpSidePressed starts a
 * side hop only while Looking is set, and OnJumpSide then lets go through Fall and launches
 * sideways. CanClimbSide may also block input during a corner-turn timer or nudge the character
 * back from the ledge end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ClimbingSide : CharAbility
{
    private MoveAbility _moveAbility;
    private ClimbingAbility _climbingAbility;
    private ClimbingHandIK _handIK;

    [Tooltip("Float anim parameter that blend climbing in a blend tree")]
    [SerializeField] private string horClimbAnimParam = "HorizontalClimb";

    [Space(15), Header(" Capsule Cast Parameters"), SerializeField, Tooltip("Value must be less than Side Distance From Char Origin to cast works fine")]
    private float capsuleCastRadius = .1f;
    [SerializeField] private float capsuleCastHeight = .3f;
    [Tooltip("Max Distance from character position to check a ledge"), SerializeField] private float maxDistanceToCast = 1;
    [Tooltip("Distance from character position that should start cast in horizontal direction"), SerializeField] private float sideDistanceFromCharOrigin = 0.5f;
    [Tooltip("Distance from ledge limit to set new position for character"), SerializeField] private float charPositionOnSide = .3f;


    [Space(15), Tooltip("Time in seconds during a turning in a ledge"), SerializeField] private float timeToTurnLedge = 1.7f;
    [Tooltip("Horizontal speed on side jump"), SerializeField] private float horSpeedOnJump = 4.5f;
    [Tooltip("Vertical speed on side jump"), SerializeField] private float verSpeedOnJump = 4;
    private bool canMove = true;
    private float direction = 1;

    private void Start()
    {
        // FindObjectOfType returns the first matching component in the scene, not necessarily one
        // on this object.
        _moveAbility = FindObjectOfType<MoveAbility>();
        _climbingAbility = FindObjectOfType<ClimbingAbility>();
        _handIK = FindObjectOfType<ClimbingHandIK>();
    }

    private void FixedUpdate()
    {
        if (playerObjectObserver.character.isGrounded || playerObjectObserver.character.CharState != CharacterState.States.Climb || !_climbingAbility.IsClimbing)
        {
            return;
        }
        GetInput();
    }

    private void GetInput()
    {
        if (!canMove)
        {
            return;
        }
        Vector3 move = _moveAbility.Move;
        // In local space, x is the sideways part of the input.
        move = transform.InverseTransformDirection(move);

        // True covers no side input, the ledge continuing, or a corner turn starting; each of
        // these clears Looking.
        if (CanClimbSide(move.x, true))
        {
            playerObjectObserver.character.anim.SetBool("Looking", false);
        }
        else
        {
            LookToJumpSide(move);
        }
    }

    private void LookToJumpSide(Vector3 move)
    {
        if (_climbingAbility.WallOnFoot)
        {
            playerObjectObserver.character.anim.SetBool("Looking", true);
        }
        else
        {
            playerObjectObserver.character.anim.SetBool("Looking", false);
        }
    }

    public void OnJumpSidePressed()
    {
        if(playerObjectObserver.characterAnimator.GetBool("Looking"))
        {
            playerObjectObserver.characterAnimator.SetTrigger("HopUp");
            playerObjectObserver.character.ChangeState(CharacterState.States.Blocked);
            playerObjectObserver.character.allowRootMotionInYAxis = true;
            Vector3 move = _moveAbility.Move;
            move = transform.InverseTransformDirection(move);
            // Zero sideways input counts as left (-1).
            direction = move.x > 0 ? 1 : -1;
            
        }
        
    }

    public void OnJumpSide()
    {
        _climbingAbility.Fall();
        playerObjectObserver.character.allowRootMotionInYAxis = false;
        
        // Example with defaults: 4.5 units/s along local right times direction, and 4 upward.
        Vector3 velocity = transform.right * horSpeedOnJump * direction;
        // A vertical speed of 0 keeps the current vertical velocity instead of overriding it.
        velocity.y = verSpeedOnJump == 0 ? playerObjectObserver.character.rb.velocity.y: verSpeedOnJump;
        playerObjectObserver.character.rb.velocity = velocity;
        playerObjectObserver.character.rb.useGravity = true;
        playerObjectObserver.character.ChangeState(CharacterState.States.Jump);
    }

    private bool CanClimbSide(float hordirection, bool canTurn)
    {
        // Without side input no casts run and the move is allowed.
        if (Mathf.Approximately(hordirection, 0))
        {
            return true;
        }

        Vector3 colliderTop = transform.position + Vector3.up * 1.5f;

        float direction = hordirection > 0 ? 1 : -1;
        // Example with defaults: the probe sits 0.5 to the side, spanning heights 1.35 to 1.65
        // around the 1.5 level.
        Vector3 capsuleCheckOriginBottom = transform.position + transform.right * direction * sideDistanceFromCharOrigin;
        capsuleCheckOriginBottom.y = colliderTop.y - capsuleCastHeight * .5f;
        Vector3 capsuleCheckOriginTop = capsuleCheckOriginBottom + Vector3.up * capsuleCastHeight;

        RaycastHit hit;

        // A forward cast from the side point that still hits the current ledge means the ledge
        // continues there, so the move is allowed.
        if (Physics.CapsuleCast(
                capsuleCheckOriginBottom,
                capsuleCheckOriginTop,
                capsuleCastRadius,
                transform.forward,
                out hit,
                maxDistanceToCast,
                _climbingAbility.ClimbingMask | (1 << 21)
                )
                && hit.transform == _climbingAbility.CurrentLedgeTransform
            )
        {
            return true;
        }

        // Moves the probe over the ledge by HorizontalDeltaFromLedge, then sweeps back toward the
        // character to find where the ledge ends.
        capsuleCheckOriginBottom += transform.forward * _climbingAbility.HorizontalDeltaFromLedge;
        capsuleCheckOriginTop += transform.forward * _climbingAbility.HorizontalDeltaFromLedge;

        Vector3 targetPoint = Vector3.zero;

        RaycastHit[] hits = Physics.CapsuleCastAll(
                capsuleCheckOriginBottom,
                capsuleCheckOriginTop,
                capsuleCastRadius,
                -transform.right * direction,
                sideDistanceFromCharOrigin,
                _climbingAbility.ClimbingMask
            );

        foreach (RaycastHit hitRay in hits)
        {
            if (hitRay.transform == _climbingAbility.CurrentLedgeTransform)
            {
                // A zero point is what the sweep reports for a collider already overlapping at its
                // start, and it ends the check with false.
                if (hitRay.point == Vector3.zero)
                {
                    return false;
                }

                targetPoint = transform.InverseTransformPoint(hitRay.point);
                targetPoint.z = 0;
                targetPoint.y = 0;
                // Example: ledge end at local x 0.45 moving right with charPositionOnSide 0.3
                // gives a target at x 0.15, on the character's own height and depth.
                targetPoint.x -= charPositionOnSide * direction;
                targetPoint = transform.TransformPoint(targetPoint);
                break;
            }
        }




        if (canTurn)
        {
            Vector3 turnRaycastOriginTop = capsuleCheckOriginBottom + transform.forward * (capsuleCastRadius + playerObjectObserver.character.capsuleCollider.radius);
            Vector3 turnRaycastOriginBottom = capsuleCheckOriginTop + transform.forward * (capsuleCastRadius + playerObjectObserver.character.capsuleCollider.radius);

            // True when nothing, triggers included, overlaps the space just past the ledge, which
            // is where the corner sweep runs.
            bool hasFoundSomeLedge = !Physics.CheckCapsule(turnRaycastOriginTop, turnRaycastOriginBottom, capsuleCastRadius, -1, QueryTriggerInteraction.Collide);

            if (hasFoundSomeLedge && Physics.CapsuleCast(
                turnRaycastOriginTop,
                turnRaycastOriginBottom,
                capsuleCastRadius,
                -transform.right * direction,
                out hit,
                maxDistanceToCast,
                _climbingAbility.ClimbingMask
                    )
                    && hit.transform == _climbingAbility.CurrentLedgeTransform
                )
            {
                // Turn time is timeToTurnLedge scaled by 1 + Body: 1.7 s with Body 0 and 3.4 s
                // with Body 1.
                StartCoroutine(TurnCharacterOnLedge(direction, Time.fixedTime + timeToTurnLedge * (1 + playerObjectObserver.character.anim.GetFloat("Body"))));
                // GetInput ignores input until TurnCharacterOnLedge sets this back.
                canMove = false;
                return true;
            }
        }

        // A zero target means no ledge end was found, so nothing moves.
        if (targetPoint != Vector3.zero)
        {
            StartCoroutine(FixCharacterPosition(targetPoint));
        }
        return false;
    }

    private IEnumerator TurnCharacterOnLedge(float direction, float timeToFinish)
    {

        // Only waits until fixedTime reaches the deadline before allowing movement again.
        while (timeToFinish > Time.fixedTime)
        {
            yield return null;
        }

        canMove = true;
    }

    private IEnumerator FixCharacterPosition(Vector3 target)
    {
        // The shared flag keeps moves from overlapping; a target that arrives while one is running
        // is dropped.
        if (!playerObjectObserver.character.IsCoroutinePlaying)
        {
            playerObjectObserver.character.IsCoroutinePlaying = true;
            // Speed covers the distance in 0.05 s. Example: 0.15 away gives 3 units/s; with a 0.02
            // step that is three passes of 0.06, and MoveTowards stops at the target.
            float speed = Vector3.Distance(target, transform.position) / .05f;

            float time = 0;
            while (time < .05f)
            {
                transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.fixedDeltaTime);
                time += Time.fixedDeltaTime;
                yield return null;
            }
            playerObjectObserver.character.IsCoroutinePlaying = false;
        }
    }
}
