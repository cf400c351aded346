/*
 * Keeps a character's capsule collider shaped for its current movement state. Start turns the
 * inspector offsets into collider centers, and action-state, crouch and fall events pick the
 * target center, target height and gravity setting for the character whose identification or
 * animator matches. Each physics step eases the collider toward that target unless the character
 * is crouching. Crouching instead sets the collider to its final shape at once. When enabled, the
 * center-of-mass option lowers the target center by a fixed amount and is broadcast once through a
 * static event.
 */
using UnityEngine;

public class CapsuleController : MonoBehaviour {
    /// <summary>
    /// Starts with an empty handler, so raising it with no subscribers does not throw.
    /// </summary>
    public static event CorrectEvent CorrectForCenterOfMass = (correction) => { };
    private Character.Identification identification;
    private CapsuleCollider capsule;
    private BoxCollider box;
    private Rigidbody body;
    private int animatorID;

    private Vector3 capsuleJumpPos;
    private Vector3 capsuleDivePos;
    private Vector3 capsuleRunPos;
    private Vector3 capsuleSlidePos;
    private Vector3 capsuleSlideInJumpDownPos;
    private Vector3 capsuleCrouchPos;
    private Vector3 capsuleClimbPos;
    private Vector3 moveVector;

    [Header("Capsule Height")]
    public float normalHeight;
    public float jumpHeight;
    public float diveHeight;
    public float slideHeight;
    private float moveHeight;

    [Header("Capsule PosY")]
    public float capsuleRunPosY;
    public float capsuleJumpPosY;
    public float capsuleDivePosY;
    public float capsuleSlidePosY;
    public float capsuleSlideInJumpDownPosY;
    public float capsuleClimbPosZ;

    private bool crouch;

    [SerializeField]
    private bool CenterOfMass;

    /// <summary>
    /// Recomputed every physics step from the two serialized fields, so toggling the option at
    /// runtime takes effect on the next step.
    /// </summary>
    private float CenterOfMassCorection;

    [SerializeField][Range(0, 2f)]
    private float CenterOfMassCorectionOrig;

    #region [Events]

    public delegate void CorrectEvent(float correction);

    private void Subscribe() {
        ThirdPersonCharacter.ActionStateChanged += ChangeMoveVector;
        ThirdPersonCharacter.CrouchingChanged += ChangeCrouching;
        StateEvent.FallChanged += StateEvent_FallChanged;
    }

    private void UnSubscribe() {
        ThirdPersonCharacter.ActionStateChanged -= ChangeMoveVector;
        ThirdPersonCharacter.CrouchingChanged -= ChangeCrouching;
        StateEvent.FallChanged -= StateEvent_FallChanged;
    }

    private void OnEnable() {
        Subscribe();
    }

    private void OnDisable() {
        UnSubscribe();
    }

    #endregion

    #region [MonoBehaviours]

    private void InitIdentification() {
        identification = GetComponent<ThirdPersonCharacter>().identification;
    }

    private void Start() {
        InitIdentification();

        // Raised once at start with the inspector value, before any collider is fetched.
        if (CenterOfMass) {
            CorrectForCenterOfMass(CenterOfMassCorectionOrig);
        }

        capsule = GetComponent<CapsuleCollider>();
        body = GetComponent<Rigidbody>();
        // Kept so that fall events, which identify the character by its Animator, can be matched
        // without keeping the component itself.
        animatorID = GetComponent<Animator>().GetInstanceID();

        capsuleJumpPos = Vector3.up * capsuleJumpPosY;
        capsuleDivePos = Vector3.up * capsuleDivePosY;
        capsuleRunPos = Vector3.up * capsuleRunPosY;
        capsuleSlidePos = Vector3.up * capsuleSlidePosY;
        capsuleSlideInJumpDownPos = Vector3.up * capsuleSlideInJumpDownPosY;
        // Points downward and is 1.5 times the slide offset: a slide Y of 0.4 gives a crouch
        // center of (0, -0.6, 0).
        capsuleCrouchPos = Vector3.down * capsuleSlidePosY * 1.5f;
        // Unlike the other positions, it also has a forward offset on Z while keeping the run
        // height on Y.
        capsuleClimbPos = new Vector3(0, capsuleRunPosY, capsuleClimbPosZ);

        // Begins in the run shape, the same state Run and fall events return to.
        moveVector = capsuleRunPos;
        moveHeight = normalHeight;
    }

    private void FixedUpdate() {
        // Must run before CapsuleAlign so the alignment uses this step's correction.
        IfCenterOfMassCorrectionNeed();
        CapsuleAlign();
    }

    #endregion

    private void IfCenterOfMassCorrectionNeed() {
        CenterOfMassCorection = CenterOfMass == false ? 0 : CenterOfMassCorectionOrig;
    }

    private void CapsuleAlign() {
        // While crouching, easing is skipped so the shape set by CapsuleCrouch is not pulled back
        // toward the run target.
        if (crouch == false)
        {
            // Inside FixedUpdate, Time.deltaTime is the fixed step, so with Unity's default of
            // 0.02 the factor is 0.3 and each step closes 30% of the gap. For example, a run Y of
            // 1.0 with a correction of 0.2 gives a target center Y of 0.8.
            capsule.center = Vector3.Lerp(capsule.center, moveVector + Vector3.down * CenterOfMassCorection, 
                Time.deltaTime * 15);
            capsule.height = Mathf.Lerp(capsule.height, moveHeight, Time.deltaTime * 15);
        }
    }

    #region [ActionState]

    private void ChangeMoveVector(Character.Identification ident, int jumpState) {
        // Events are static and shared by every character, so only the one whose identification
        // matches reacts.
        if (ident == identification) {
            switch (jumpState) {
                case 0:
                    Run();
                    break;
                // States 1 and 4 set the same shape, as do states 2 and 5. Gravity is off in all
                // four.
                case 1:
                    moveVector = capsuleJumpPos;
                    moveHeight = jumpHeight;
                    body.useGravity = false;
                    break;
                case 2:
                    moveVector = capsuleDivePos;
                    moveHeight = diveHeight;
                    body.useGravity = false;
                    break;
                case 3:
                    moveVector = capsuleSlidePos;
                    moveHeight = slideHeight;
                    body.useGravity = true;
                    break;
                case 4:
                    moveVector = capsuleJumpPos;
                    moveHeight = jumpHeight;
                    body.useGravity = false;
                    break;
                case 5:
                    moveVector = capsuleDivePos;
                    moveHeight = diveHeight;
                    body.useGravity = false;
                    break;
                // Only switches gravity off; the current center and height targets stay as they
                // were.
                case 6:                    
                    body.useGravity = false;
                    break;
                // Only moves the center target; height and gravity stay as they were. Values
                // outside 0–7 change nothing.
                case 7:
                    moveVector = capsuleClimbPos;
                    break;
            }
        }
    }

    private void Run() {
        moveVector = capsuleRunPos;
        moveHeight = normalHeight;
        body.useGravity = true;
    }

    private void CapsuleDown() {
        moveVector = capsuleSlidePos;
        moveHeight = slideHeight;
        body.useGravity = true;
    }

    private void CapsuleUp() {

    }

    #endregion

    #region [Crouch]

    private void ChangeCrouching(Character.Identification ident, bool crouching) {
        if (ident == identification) {
            // Stored before CapsuleCrouch, which reads the flag to choose between the two shapes.
            crouch = crouching;
            CapsuleCrouch();
        }
    }

    private void CapsuleCrouch() {
        if (crouch) {
            // Set directly rather than eased: crouch height is normalHeight / 1.8, so 1.8 becomes
            // 1.0.
            capsule.center = capsuleCrouchPos;
            capsule.height = normalHeight / 1.8f;
        } else {
            // Leaving a crouch snaps back to the run shape, and from there FixedUpdate eases
            // toward the current moveVector.
            capsule.center = capsuleRunPos;
            capsule.height = normalHeight;
        }
    }

    #endregion

    #region [Falling]

    private void StateEvent_FallChanged(Animator animator, bool fall) {
        // Reacts only when a fall starts and only for this character's Animator. It restores the
        // run shape and turns gravity back on.
        if (animator.GetInstanceID() == animatorID && fall == true) {
            Run();
            Debug.Log("CapsuleController -> StateEvent_FallChanged");
        }
    }

    #endregion
}
