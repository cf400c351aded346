/*
 * Subclasses call HasFoundLedge, which stores the ledge top in topHit. FreeAboveLedge and
 * SetCharacterPositionOnLedge then read that topHit, so a successful HasFoundLedge must come
 * first. BeginClimb puts the character into climbing and lets root motion move it vertically. The
 * ledge transform fields are only read here, through properties.
 */
using UnityEngine;

/// <summary>
/// Finding a ledge ahead and holding the character on it. The casts run from the character's
/// position: forward between linecastEndPoint and linecastStartPoint above the feet to find the
/// wall (frontHit), then down onto its top (topHit).
/// </summary>
public abstract class ClimbBaseAbility : CharAbility
{
    [Tooltip("Animator parameter to start climbing"), SerializeField] protected string startClimbAnimParam;
    [SerializeField] protected LayerMask climbingMask;
    [SerializeField] protected float capsuleRadius = .1f;
    [SerializeField] protected float maxDistanceToFindLedge = .5f;
    [Tooltip("Height above the feet where the casts start"), SerializeField] protected float linecastStartPoint = 2.2f;
    [Tooltip("Lowest height above the feet where a ledge is taken"), SerializeField] protected float linecastEndPoint = 1.3f;
    [Tooltip("Move the casts by this frame's vertical movement"), SerializeField] protected bool updateCastByVerticalSpeed = true;
    [Tooltip("Distance from ledge surface to set character y pos"), SerializeField] protected float verticalDeltaFromLedge = 1.5f;
    [Tooltip("Distance from ledge to set character horizontal position"), SerializeField] protected float horizontalDeltaFromLedge = .3f;
    [SerializeField] protected float smoothTimeToSetPosition = .07f;

    protected RaycastHit frontHit;
    protected RaycastHit topHit;
    protected Transform lastLedgeTransform;
    protected Transform currentLedgeTransform;
    private Vector3 positionVelocity;

    public Transform CurrentLedgeTransform { get { return currentLedgeTransform; } }
    public Transform LastLedgeTransform { get { return lastLedgeTransform; } }
    public LayerMask ClimbingMask { get { return climbingMask; } }
    public float HorizontalDeltaFromLedge { get { return horizontalDeltaFromLedge; } }

    public abstract void OnRunAnimation();

    public virtual void BeginClimb()
    {
        // Outside Climb and Blocked only, so a repeated call doesn't restart the climb animation
        // or override a blocked character.
        if (playerObjectObserver.character.CharState != CharacterState.States.Climb && playerObjectObserver.character.CharState != CharacterState.States.Blocked)
        {
            playerObjectObserver.character.anim.SetTrigger(startClimbAnimParam);
            playerObjectObserver.character.ChangeState(CharacterState.States.Climb);
        }
        // This is set on every call, even when the state stays the same.
        playerObjectObserver.character.allowRootMotionInYAxis = true;
    }

    protected bool HasFoundLedge(out RaycastHit hit)
    {
        Transform character = playerObjectObserver.character.transform;
        // This is the physics step's vertical travel. Falling at -5 with 0.02 s steps lowers both
        // cast ends by 0.1.
        float shift = updateCastByVerticalSpeed ? playerObjectObserver.character.rb.velocity.y * Time.fixedDeltaTime : 0;
        Vector3 bottom = character.position + Vector3.up * (linecastEndPoint + shift);
        Vector3 top = character.position + Vector3.up * (linecastStartPoint + shift);
        // The capsule sweeps forward from the wall-finding heights, ignoring triggers. Its hit is
        // the wall face.
        if (!Physics.CapsuleCast(bottom, top, capsuleRadius, character.forward, out hit, maxDistanceToFindLedge, climbingMask, QueryTriggerInteraction.Ignore))
        {
            return false;
        }
        // The top is searched from above the wall hit, just past its face.
        Vector3 above = hit.point + character.forward * capsuleRadius;
        above.y = top.y;
        // The drop equals the span between the heights (0.9 by default), so a top lower than
        // linecastEndPoint is missed.
        return Physics.SphereCast(above, capsuleRadius, Vector3.down, out topHit, linecastStartPoint - linecastEndPoint, climbingMask, QueryTriggerInteraction.Ignore);
    }

    /// <summary>
    /// True when a standing capsule fits on top of the ledge.
    /// </summary>
    protected bool FreeAboveLedge()
    {
        CapsuleCollider capsule = playerObjectObserver.character.capsuleCollider;
        Vector3 bottom = topHit.point + playerObjectObserver.character.transform.forward * capsule.radius + Vector3.up * (capsule.radius + .05f);
        // For height 2 and radius 0.5, the capsule covers 0.05 to 2.05 above the ledge, clearing
        // the surface itself.
        Vector3 top = bottom + Vector3.up * (capsule.height - capsule.radius * 2);
        return !Physics.CheckCapsule(bottom, top, capsule.radius, -1, QueryTriggerInteraction.Ignore);
    }

    protected void SetCharacterPositionOnLedge()
    {
        Transform character = playerObjectObserver.character.transform;
        Vector3 target = topHit.point - character.forward * horizontalDeltaFromLedge;
        // A ledge top at y 3 gives a target y of 1.5 with the defaults, so the character hangs
        // below it.
        target.y = topHit.point.y - verticalDeltaFromLedge;
        // SmoothDamp covers only part of the distance per call and keeps its speed in
        // positionVelocity, so it must be called every frame.
        character.position = Vector3.SmoothDamp(character.position, target, ref positionVelocity, smoothTimeToSetPosition);
    }
}
