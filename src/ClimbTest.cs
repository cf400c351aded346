/*
 * Drives a climbing animation on top of BaseAnimation. Starting it puts the character into
 * HalfClimb with gravity and the collider off, and its end event turns them back on. While the
 * jump controller reports playing, each Update snaps the character to the position from
 * CalculatePosition on the detected ledge and passes the wall-on-foot flag to the animator. When
 * they are assigned, the hand and foot IK components then place the limbs.
 */
using UnityEngine;

public class ClimbTest : BaseAnimation
{
    protected Transform lastLedgeTransform;
    protected Transform currentLedgeTransform;
    public ClimbingHandIK _handIK;
    public ClimbingFootIK _footIK;
    private bool bWallOnFoot = false;
    [SerializeField] protected LayerMask climbingMask;
    [SerializeField] private string wallOnFootAnimParam = "WallOnFoot";
    public JumpController jumpController;

    /// <summary>
    /// Y root motion is allowed and the collider is disabled, so the animation rather than physics
    /// moves the body vertically while it climbs.
    /// </summary>
    protected override void OnRunAnimation()
    {
        playerObjectObserver.character.ChangeState(CharacterState.States.HalfClimb);
        playerObjectObserver.character.allowRootMotionInYAxis = true;
        playerObjectObserver.character.rb.isKinematic = false;
        playerObjectObserver.character.rb.useGravity = false;
        playerObjectObserver.character.capsuleCollider.enabled = false;
        Debug.Log("OnRunAnimation");
    }

    protected override void OnEndAnimation()
    { 
        
        Debug.Log("OnEndAnimation");
    }

    protected override void OnRunAnimationEvent()
    {
       
        Debug.Log("OnRunAnimationEvent");
    }

    protected override void OnEndAnimationEvent()
    {
        // Undoes OnRunAnimation's physics changes and resets the capsule scale to 1, so a capsule
        // shrunk elsewhere, such as by crouching, is full size again.
        playerObjectObserver.character.capsuleCollider.enabled = true;
        playerObjectObserver.character.rb.useGravity = true;
        playerObjectObserver.character.rb.isKinematic = false;
        playerObjectObserver.character.ScaleCapsule(1);
        playerObjectObserver.character.allowRootMotionInYAxis = false;
        Debug.Log("OnEndAnimationEvent");
    }

    private void Update()
    {
        if (jumpController.IsPlaying)
        {
            ManageClimbing();
        }
    }

    private void ManageClimbing()
    { 
        // The ledge is read again from the detector's current hit every frame, so it follows
        // whatever the detector last hit.
        currentLedgeTransform = playerObjectObserver.objectDetector.targetHit.transform;
        SetCharacterPositionOnLedge();

        playerObjectObserver.character.anim.SetBool(wallOnFootAnimParam, bWallOnFoot);

        if (_handIK != null)
        {
            _handIK.SetHandsPositionOnLedge(playerObjectObserver.objectDetector.targetHit, climbingMask, currentLedgeTransform);
        }

        if (_footIK != null)
        {
            _footIK.SetFootIK();
        }
    }
    protected void SetCharacterPositionOnLedge()
    {
        playerObjectObserver.character.allowRootMotionInYAxis = true;
        playerObjectObserver.character.rb.useGravity = false;

        // The transform is written directly every frame, so during climbing this placement
        // overrides any rigidbody movement.
        playerObjectObserver.character.transform.position = CalculatePosition();
    }
}
