/*
 * Works out each physics step whether the character is standing on ground by combining a short
 * downward raycast with upward-facing collision contacts, and publishes the result as isGrounded
 * and groundNormal. Putting the character into the Jump state through ChangeState turns the ground
 * check off. FixedUpdate turns it back on once the rigidbody's vertical velocity is zero or below.
 * OnCollisionStay only raises a contact flag, which the next FixedUpdate reads and then clears.
 * The class also scales the capsule relative to its size at Awake and applies animator root-motion
 * movement itself.
 */
using UnityEngine;
using UnityEngine.Events;

public class Character: MonoBehaviour
{   
    public enum Identification
    {
        Player,
        Enemy1,
        Enemy2,
        Enemy3,
        Enemy4,
        Null
    }
    
    public enum State
    {
        Crouching,
        Normal,
        Climbing,
        Clinging,
        Airborne,
        Action,
        Dead,
        Climb,
        Dive,
        Flip,
        Jump,
        JumpDown,
        JumpUp,
        Slide
    }

    public Rigidbody rb;
    public CapsuleCollider capsuleCollider;
    public Animator anim;
    public Transform head;
    [SerializeField] private float groundCheckDistance = 0.3f;
    [SerializeField] private string groundedStateName = "Base Layer.Grounded";
    [SerializeField] private string ladderStateName = "Base Layer.Climbing Ladder";
    public bool allowRootMotionInYAxis;
    public bool allowRotationRootMotion;
    public bool isGrounded;
    public Vector3 groundNormal = Vector3.up;
    /// <summary>
    /// Written only through ChangeState.
    /// </summary>
    public CharacterState.States CharState { get; private set; }
    public bool IsCoroutinePlaying { get; set; }

    /// <summary>
    /// Captured once in Awake, so ScaleCapsule always multiplies the original size and calls never
    /// compound; scale 0.5 followed by scale 1 restores the original capsule.
    /// </summary>
    private float capsuleHeight;
    private Vector3 capsuleCenter;
    /// <summary>
    /// False from a jump until FixedUpdate sees the character falling, or until ActiveCheckGround
    /// is called.
    /// </summary>
    private bool checkGround = true;
    /// <summary>
    /// Set by OnCollisionStay and cleared at the end of every FixedUpdate, so a contact counts only
    /// for the step that follows it.
    /// </summary>
    private bool groundContact;

    private void Awake()
    {
        if (rb == null) rb = GetComponent<Rigidbody>();
        if (capsuleCollider == null) capsuleCollider = GetComponent<CapsuleCollider>();
        if (anim == null) anim = GetComponent<Animator>();
        // Needs a CapsuleCollider, either assigned or on this object; otherwise these reads throw.
        capsuleHeight = capsuleCollider.height;
        capsuleCenter = capsuleCollider.center;
    }

    public void ChangeState(CharacterState.States newState)
    {
        CharState = newState;
        // Leaving the ground switches the check off until the character falls again.
        if (newState == CharacterState.States.Jump)
        {
            checkGround = false;
            isGrounded = false;
        }
    }

    public void ActiveCheckGround()
    {
        // Turns the check on immediately, without waiting for the velocity test in FixedUpdate.
        checkGround = true;
    }

    /// <summary>
    /// Scales the capsule from its height at Awake; the center moves with it so the feet stay put.
    /// </summary>
    public void ScaleCapsule(float scale)
    {
        capsuleCollider.height = capsuleHeight * scale;
        capsuleCollider.center = capsuleCenter * scale;
    }

    public void ChangeRootMotion(bool active)
    {
        anim.applyRootMotion = active;
    }

    public bool isAnimationGrounded()
    {
        // Checks layer 0's current state against the full path name, including the "Base Layer."
        // prefix.
        return anim.GetCurrentAnimatorStateInfo(0).IsName(groundedStateName);
    }

    public bool isAnimationClimbingLadder()
    {
        return anim.GetCurrentAnimatorStateInfo(0).IsName(ladderStateName);
    }

    private void FixedUpdate()
    {
        // Going up after a jump never counts as ground; falling turns the check back on.
        if (!checkGround && rb.velocity.y <= 0)
        {
            checkGround = true;
        }
        RaycastHit hit;
        // The ray starts 0.1 above the pivot and travels 0.3 by default, so it finds ground down
        // to 0.2 below the pivot; trigger colliders are ignored.
        bool rayHit = Physics.Raycast(transform.position + Vector3.up * 0.1f, Vector3.down, out hit, groundCheckDistance, Physics.AllLayers, QueryTriggerInteraction.Ignore);
        // Either source counts as ground, but neither counts while the check is off.
        isGrounded = checkGround && (rayHit || groundContact);
        if (rayHit)
        {
            groundNormal = hit.normal;
        }
        else if (!isGrounded)
        {
            groundNormal = Vector3.up;
        }
        groundContact = false;
    }

    private void OnCollisionStay(Collision collision)
    {
        for (int i = 0; i < collision.contactCount; i++)
        {
            // A contact facing up under the feet is ground, walls and ceilings are not.
            if (collision.GetContact(i).normal.y > 0.5f)
            {
                groundContact = true;
                groundNormal = collision.GetContact(i).normal;
            }
        }
    }

    private void OnAnimatorMove()
    {
        if (!anim.applyRootMotion)
        {
            // Without root motion, movement is left to the rigidbody.
            return;
        }
        Vector3 delta = anim.deltaPosition;
        if (!allowRootMotionInYAxis)
        {
            // Vertical movement is discarded, so height comes from physics alone.
            delta.y = 0;
        }
        // Moves the transform directly rather than through the rigidbody.
        transform.position += delta;
    }
}
