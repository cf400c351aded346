/*
 * Drives a physics-based humanoid from a Rigidbody and an Animator. Each call to Move or
 * AlternativeMove turns input into local turn and forward amounts, probes the ground and the wall
 * ahead with raycasts and sphere casts, and writes animator parameters; OnAnimatorMove then turns
 * root-motion deltas into Rigidbody velocity. Static events broadcast action-state codes, crouch
 * changes, climb state, IK targets and death. Handlers for other classes' events first filter by
 * Identification or Animator instance, then switch gravity, constraints, capsule radius and wall
 * alignment. A fall faster than DeathVelocity swaps the animated body for the rig under the first
 * child, copying the last recorded velocity; Resurrect swaps back. Awake caches the transform and
 * rig, and Start caches the components that every later call uses.
 */
using UnityEngine;

/// A simple third person character controller with a modular script.

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(CapsuleCollider))]
[RequireComponent(typeof(Animator))]
public class ThirdPersonCharacterDynamic : Character
{
    /// <summary>
    /// Each static event starts with an empty delegate, so it can be raised without a null check.
    /// Every instance raises the same static event, so receivers tell characters apart by the
    /// Identification or Animator argument.
    /// </summary>
    public delegate void ActionStateEvent(Character.Identification ident, int state);
    public static event ActionStateEvent ActionStateChanged = delegate { };

    /// <summary>
    /// Carries only the smoothed horizontal input; AlternativeMove raises it for the Player when
    /// that input is nonzero.
    /// </summary>
    public delegate void RotateEvent(float rotate);
    public static event RotateEvent RotateChanged = delegate { };

    /// <summary>
    /// CheckCrouch raises this only when the crouch flag differs from the value recorded on the
    /// previous movement call.
    /// </summary>
    public delegate void CrouchingEvent(Character.Identification ident, bool stateCrouch);
    public static event CrouchingEvent CrouchingChanged = delegate { };

    /// <summary>
    /// hips is the first child of the rig object, sent by DeathOn.
    /// </summary>
    public delegate void DeadEvent(Character.Identification ident, bool dead, Transform hips);
    public static event DeadEvent DeadOrAlive = delegate { }; 

    public delegate void ObstCheckingEvent(bool isChecking);
    public static event ObstCheckingEvent ObstacleChecking = delegate { };

    /// <summary>
    /// RootMotionOff raises this with a world-space hand position and a smoothing value of 1, and
    /// only when an IKControl component is present.
    /// </summary>
    public delegate void IKEvent(Identification ident, Vector3 HandsPos, float smooth);
    public static event IKEvent SetIK = delegate { };

    public delegate void IKOffEvent(Identification ident);
    public static event IKOffEvent IK_Off = delegate { };

    public delegate void ClimbEvent(Identification ident, bool isClimbing);
    public static event ClimbEvent ClimbInfoSender = delegate { };

    /// <summary>
    /// Raised when leaving cling, before the Cling animator bool is cleared.
    /// </summary>
    public delegate void GetObstacleHeightEvent(Identification ident);
    public static event GetObstacleHeightEvent GetObstacleHeight = delegate { };


    /////////////////////////////////////////////////////

    public Character.Identification identification;

    /// <summary>
    /// When set, a sphere cast above the body keeps the character crouched under low ceilings; in
    /// Move, crouch is updated only when this is on.
    /// </summary>
    [Header("Automatic Crouch")]
    public bool autoCrouch;

    /// <summary>
    /// When set, the local move vector is projected onto the plane of the last recorded ground
    /// normal before the turn and forward amounts are taken from it.
    /// </summary>
    [Header("Stairs Effect")]
    [SerializeField] bool stairsEffect;

    [SerializeField] Character.State state = State.Normal;
    private Character.State stateOld;
    
    /// <summary>
    /// Turn speeds in degrees per second, blended by ApplyExtraTurnRotation according to the
    /// forward amount.
    /// </summary>
    [SerializeField] float m_MovingTurnSpeed = 360;
    [SerializeField] float m_StationaryTurnSpeed = 180;
    [SerializeField] float m_SlowTurnSpeed = 90;
    [SerializeField] float m_JumpPower = 12f;
    /// <summary>
    /// While airborne and neither climbing nor clinging, a force of gravity times (multiplier − 1)
    /// is added, so 2 doubles the effective gravity.
    /// </summary>
    [Range(1f, 4f)] [SerializeField] float m_GravityMultiplier = 2f;
    [SerializeField] float m_RunCycleLegOffset = 0.2f; //animation running cycle offset(0-1)
    /// <summary>
    /// Scales the animation's root-motion delta in OnAnimatorMove before it becomes Rigidbody
    /// velocity.
    /// </summary>
    [SerializeField] float m_MoveSpeedMultiplier = 1f;
    /// <summary>
    /// Applied to Animator.speed only while grounded with nonzero input; otherwise the speed is
    /// reset to 1.
    /// </summary>
    [SerializeField] float m_AnimSpeedMultiplier = 1f;
    /// <summary>
    /// Length of the main ground ray. HandleAirborneMovement shortens it to 0.01 while falling
    /// faster than 1 unit per second, and it is restored from m_OrigGroundCheckDistance.
    /// </summary>
    [SerializeField] float m_GroundCheckDistance = 2.2f;
    [Range(-1f, 2f)] [SerializeField] float m_WallCheckHeight = 1.4f; // normal 
    [Range(-1f, 2f)] [SerializeField] float m_WallCheckHeightAdv = 1.4f; // when player cling
    /// <summary>
    /// Length of both forward wall rays in CheckWallStatus.
    /// </summary>
    [SerializeField] float m_WallCheckDistance = 0.5f;
    /// <summary>
    /// Distance from the wall, along its normal, that AlignTransformToWall holds the character at.
    /// </summary>
    [SerializeField] float m_WallCorrectCoef = 0.3f;
    /// <summary>
    /// Downward speed above which a movement call runs DeathOn, unless the character is inside a
    /// ThereIsNoDeath trigger; with 16, a velocity.y of −17 kills.
    /// </summary>
    [SerializeField] float DeathVelocity = 16f;

    /// <summary>
    /// Base turn speeds saved in Start, so slow mode halves a fixed value instead of halving again
    /// on every call.
    /// </summary>
    private float m_MovingTurnSpeedOrig;
    private float m_StationaryTurnSpeedOrig;
    private Transform _transform;
    private Rigidbody m_Rigidbody;
    private Animator m_Animator;
    [SerializeField] bool m_IsGrounded;
    /// <summary>
    /// Value of m_IsGrounded from the previous CheckGroundStatus, used to detect the false-to-true
    /// landing transition.
    /// </summary>
    [SerializeField] bool m_IsGroundedOld;
    private float m_OrigGroundCheckDistance;
    /// <summary>
    /// Used for the half capsule height and the half radius in the headroom sphere casts.
    /// </summary>
    const float k_Half = 0.5f;
    
    private float m_TurnAmount;
    private float m_ForwardAmount;
    private float m_forwardMultiply;

    private Vector3 m_GroundNormal;
    private float m_CapsuleHeight;
    private Vector3 m_CapsuleCenter;
    private CapsuleCollider m_Capsule;
    /// <summary>
    /// While alive and using gravity, FixedUpdate adds force as an instant velocity change each
    /// physics step; force 0.1 adds 0.1 units per second downward every step.
    /// </summary>
    public bool MoreGravity;
    public float force;
    /// <summary>
    /// First child of the character: the physics rig, kept inactive until death.
    /// </summary>
    [HideInInspector] public GameObject m_Rig;
    
    /// <summary>
    /// Chooses which OnAnimatorMove branch runs, and whether sphere-cast ground hits update
    /// m_GroundNormal.
    /// </summary>
    private bool DownForce;
    
    /// <summary>
    /// startAlignToWall lerps toward the wall on every CheckWallStatus. momentAlignToWall snaps
    /// rotation on every call until StopAlignToWall clears both.
    /// </summary>
    [SerializeField] bool startAlignToWall;
    [SerializeField] bool momentAlignToWall;
    /// <summary>
    /// Last wall hit accepted by CheckWallStatus; the align methods steer toward these values.
    /// </summary>
    private Vector3 hitpoint;
    private Vector3 hitnormal;
    /// <summary>
    /// Velocity snapshots copied onto every rig body when the character dies.
    /// </summary>
    private Vector3 oldVelocity;
    private Vector3 oldAngularVelocity;
    /// <summary>
    /// Scales the vertical velocity kept by OnAnimatorMove while grounded with down force on.
    /// </summary>
    [Header("Y Velocity coeficient"), SerializeField] float m_coefY = 1f;
    Vector3 vector3zeroY = new Vector3(1, 0, 1);
    
    /// <summary>
    /// Tracks whether gravity and down force are both on, so HandleAirborneMovement restores them
    /// only once.
    /// </summary>
    private bool GravityAndDownForce;
    
    private bool ProjectOnPlane;

    /// <summary>
    /// While set, each movement call lerps localPosition toward alignPosition by deltaTime ×
    /// alignBooster of the remaining gap. With a value of 5 and a delta time of 0.02, that is 10%
    /// per call.
    /// </summary>
    private bool alignToObstacleHeight;
    private Vector3 alignPosition;
    [SerializeField] private float alignBooster = 5;
    /// <summary>
    /// Only checked for presence; the IK events are raised only when this component exists.
    /// </summary>
    private IKControl IKControl;
    /// <summary>
    /// Set from the CapsuleController event; CorrectionVector shifts every ground and wall ray
    /// origin down by this amount.
    /// </summary>
    float CenterOfMassCorrection;
    Vector3 CorrectionVector;
    /// <summary>
    /// Set by any collision enter and cleared by any collision exit. CorrectVelocity reads it.
    /// </summary>
    bool ifCollision;
    /// <summary>
    /// HandleAirborneMovement compares this with the climb code 7.
    /// </summary>
    int ActionState;

    bool m_Crouching;
    /// <summary>
    /// Recorded after each movement call, so a crouch change is broadcast once.
    /// </summary>
    bool m_Crouching_old;
    /// <summary>
    /// dead stops extra gravity and velocity snapshots; isCanDeath is toggled by ThereIsNoDeath
    /// triggers.
    /// </summary>
    bool dead, isCanDeath = true;
    public float obstcleHeight;

    /// <summary>
    /// Smoothed input axes kept between AlternativeMove calls.
    /// </summary>
    private float h;
    private float v;
    /// <summary>
    /// Lerp factor applied to the input on every AlternativeMove call: 0.2 moves h a fifth of the
    /// way to the new input, and 1 means no smoothing.
    /// </summary>
    public float acceleration;
    /// <summary>
    /// Last hit of the primary wall ray; SetParentPlatform parents the character to this hit's
    /// parent.
    /// </summary>
    private RaycastHit currentHitInfo;

    /// <summary>
    /// Runs from Awake. CenterOfMassCorrection is still 0 here, so CorrectionVector stays zero
    /// until the CapsuleController event arrives. The rig is read as child 0, so a first child is
    /// required.
    /// </summary>
    void Buffering()
    {
        _transform = transform;
        IKControl = GetComponent<IKControl>();
        
        CorrectionVector = Vector3.down * CenterOfMassCorrection;

        m_Rig = transform.GetChild(0).gameObject;
    }

    /// <summary>
    /// Hides the rig so that only the animated body is live at start.
    /// </summary>
    void Initialization()
    {
        m_Rig.SetActive(false);
    }

    void Awake()
    {
        // Buffering must come first, because Initialization uses m_Rig.
        Buffering();
        Initialization();
    }

    void Subscribe()
    {
        // Two ChangeCling overloads are subscribed: the Identification one to FindObstacles and
        // the Animator one to StateEvent.
        FindObstacles.ObstacleInfo += new FindObstacles.ObstacleInfoEvent(ActionObstacle);
        CapsuleController.CorrectForCenterOfMass += new CapsuleController.CorrectEvent(CapsuleController_CorrectForCenterOfMass);

        FindObstacles.ChangeCling += new FindObstacles.ClingEvent(ChangeCling);

        StateEvent.ClimbChanged += StateEvent_ClimbChanged;

        StateEvent.StartJumpUp += StateEvent_StartJumpUp;
        StateEvent.ClingChanged += ChangeCling;
    }

    void UnSubscribe()
    {
        // Delegates compare by target and method, so removing by method group undoes the handlers
        // that were added with new.
        FindObstacles.ObstacleInfo -= ActionObstacle;
        CapsuleController.CorrectForCenterOfMass -= CapsuleController_CorrectForCenterOfMass;

        FindObstacles.ChangeCling -= ChangeCling;

        StateEvent.ClimbChanged -= StateEvent_ClimbChanged;

        StateEvent.StartJumpUp -= StateEvent_StartJumpUp;
        StateEvent.ClingChanged -= ChangeCling;
    }

    private void OnEnable()
    {
        // Pairs with the unsubscribe in OnDisable, so the static events stop reaching a disabled
        // instance. The handlers compare against m_Animator, which Start assigns.
        Subscribe();
    }

    private void OnDisable()
    {
        UnSubscribe();
    }

    private void StateEvent_ClimbChanged(Animator animator, bool climb)
    {
        // The static event fires for every character, so only a matching Animator instance is
        // handled.
        if (animator.GetInstanceID() != m_Animator.GetInstanceID())
            return;

        if (climb)
            ModeActivate_Climb();
        else
            ModeDeActivate_Climb();
    }

    private void ChangeCling(Identification ident, bool cling)
    {
        if (ident != identification)
            return;

        if (cling)
            ActivateCling();
        else
            DeActivateCling();
    }

    private void ChangeCling(Animator animator, bool cling)
    {
        if (animator.GetInstanceID() != m_Animator.GetInstanceID())
            return;

        if (cling)
            ActivateCling();
        else
            DeActivateCling();
    }

    /// <summary>
    /// Runs only while ReadyToClimb is false and base layer 0 is in the Airborne state. It stops
    /// all velocity and freezes Y so the character hangs in place. It shrinks the radius to 0.2,
    /// turns gravity and down force off, marks the character grounded, starts continuous wall
    /// alignment, and parents the character to the wall's parent.
    /// </summary>
    void ActivateCling()
    {
        if (!m_Animator.GetBool("ReadyToClimb"))
        {
            if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Airborne"))
            {
                m_Animator.SetBool("Cling", true);

                m_Rigidbody.velocity = Vector3.zero;

                m_Rigidbody.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation;

                m_Capsule.radius = 0.2f;

                GravityAndDownForceOff();

                m_IsGrounded = true;
                startAlignToWall = true;

                SetParentPlatform(true);
            }
        }
    }

    /// <summary>
    /// Runs only while Cling is true. It asks for the obstacle height, clears Cling, restores a
    /// radius of 0.4 and frees Y. A positive Forward starts the climb-up and leaves gravity off;
    /// otherwise gravity returns and the character drops.
    /// </summary>
    void DeActivateCling()
    {
        if (m_Animator.GetBool("Cling"))
        {
            GetObstacleHeight(identification);

            m_Animator.SetBool("Cling", false);

            m_Rigidbody.constraints = RigidbodyConstraints.FreezeRotation;

            m_Capsule.radius = 0.4f;

            if (m_Animator.GetFloat("Forward") > 0)
                ActionClimbGetUp();
            else
                GravityAndDownForceOn();

            startAlignToWall = false;
        }
    }
        
    /// <summary>
    /// The new correction moves every later ray origin; a correction of 0.3 starts each ray 0.3
    /// lower.
    /// </summary>
    void CapsuleController_CorrectForCenterOfMass(float correction)
    {
        CenterOfMassCorrection = correction;
        CorrectionVector = Vector3.down * CenterOfMassCorrection;
    }

    /// <summary>
    /// Snaps rotation to the wall on the next CheckWallStatus and parents the character to the
    /// platform.
    /// </summary>
    void StateEvent_StartJumpUp(Animator animator, float obstHeight, bool running)
    {
        if (animator.GetInstanceID() != m_Animator.GetInstanceID())
            return;

        momentAlignToWall = true;
        SetParentPlatform(true);
    }

    void GravityAndDownForceOff()
    {
        GravityOff();
        DownForceOff();
        GravityAndDownForce = false;
    }

    void GravityAndDownForceOn()
    {
        GravityOn();
        DownForceOn();
        GravityAndDownForce = true;
    }

    /// <summary>
    /// Without a high obstacle and with overcome set, this climbs up. Otherwise, with no low
    /// obstacle, it leaves climb mode: for example, obstHigh true and obstLow false calls
    /// ModeDeActivate_Climb.
    /// </summary>
    void ActionObstacle(Identification ident, bool obstHigh, bool obstMid, bool obstLow, bool overcome, float obstHeight)
    {
        if (ident != identification)
            return;

        if (!obstHigh && overcome)
            ActionClimbGetUp();
        else if (!obstLow)
        {
            ModeDeActivate_Climb();
        }
    }

    void Action()
    {
        m_Animator.SetBool("Action", true);
    }

    void ActionJumpUp(float obstHeight)
    {
        momentAlignToWall = true;
    }

    void ActionJumpUpCling()
    {
        if (m_Animator.GetBool("Cling"))
        {
            momentAlignToWall = true;
        }
    }

    /// <summary>
    /// ModeDeActivate_Climb clears this bool.
    /// </summary>
    void ActionClimbGetUp()
    {
        m_Animator.SetBool("ClimbGetUp", true);
    }

    /// <summary>
    /// Vector3 is a struct, so this returns a modified copy and the caller's vector is unchanged.
    /// </summary>
    private Vector3 ResetVectorY(Vector3 velocity)
    {
        Vector3 tempVel = velocity;
        tempVel.y = 0; // установить 0, потому что персонаж не двигается ни в каком направлении по Y
        return tempVel;
    }
    
    /// <summary>
    /// Gravity and down force are turned off separately, and the GravityAndDownForce flag is left
    /// as it was.
    /// </summary>
    void ModeActivate_Climb()
    {
        GravityOff();
        DownForceOff();

        ActionStateChanged(identification, 7);
        m_Animator.SetBool("Climb", true);
        ClimbInfoSender(identification, true);
    }

    void ActivateOnGround()
    {
        m_IsGrounded = true;
    }

    /// <summary>
    /// Stops continuous alignment but leaves momentAlignToWall as it is; broadcasts action state 0.
    /// </summary>
    void ModeDeActivate_Climb()
    {
        GravityOn();
        DownForceOn();

        ActionStateChanged(identification, 0);

        startAlignToWall = false;

        m_Animator.SetBool("ClimbGetUp", false);
        m_Animator.SetBool("Climb", false);
        ClimbInfoSender(identification, false);
    }

    void StartAlignToWall()
    {
        momentAlignToWall = true;
    }

    /// <summary>
    /// Clears both alignment modes, so CheckAlign stops moving or rotating the character.
    /// </summary>
    void StopAlignToWall()
    {
        startAlignToWall = false;
        momentAlignToWall = false;
    }

    void DownForceOff()
    {
        DownForce = false;
    }

    void DownForceOn()
    {
        DownForce = true;
    }

    /// <summary>
    /// Jump through Climb each broadcast a fixed action-state code: 0 Run, 1 Jump, 2 Dive, 3 Slide,
    /// 4 JumpUp, 5 JumpDown, 6 Flip, 7 Climb.
    /// </summary>
    void Jump()
    {
        ActionStateChanged(identification, 1);
    }

    /// <summary>
    /// CheckGroundStatus calls this on landing; it also turns obstacle checking on.
    /// </summary>
    void Run()
    {
        ActionStateChanged(identification, 0);
        ObstacleChecking(true);
    }

    void Dive()
    {
        ActionStateChanged(identification, 2);
    }

    void Slide()
    {
        ActionStateChanged(identification, 3);
    }

    void JumpUp()
    {
        ActionStateChanged(identification, 4);
    }

    void JumpDown()
    {
        ActionStateChanged(identification, 5);
    }

    void Flip()
    {
        ActionStateChanged(identification, 6);
    }

    void Climb()
    {
        ActionStateChanged(identification, 7);
    }
    
    void GravityOn()
    {
        m_Rigidbody.useGravity = true;
    }

    void GravityOff()
    {
        m_Rigidbody.useGravity = false;
    }

    /// <summary>
    /// Turns gravity on only when the character is not grounded; otherwise it does nothing.
    /// </summary>
    void ifGroundGravityOn()
    {
        if (!m_IsGrounded)
            m_Rigidbody.useGravity = true;
    }

    void KinematicOn()
    {
        m_Rigidbody.isKinematic = true;
    }

    void KinematicOff()
    {
        m_Rigidbody.isKinematic = false;
    }

    #region Forward animation multiply

    /// <summary>
    /// The multiplier rests at 0.8 and climbs by 0.05 per IncrementForwardMultiply, so about four
    /// calls reach 1.0. It decays by 0.0005 per decrement, so the return takes roughly 400
    /// decrements.
    /// </summary>
    private float
        forwardAmountNormal = 0.8f,
        forwardAmountMax = 1.0f,
        forwardAmountMultiplyDecrementStep = 0.0005f,
        forwardAmountMultiplyIncrementStep = 0.05f;

    // Если RuntimeAnimatorController содержит в своем имени "v2",
    // то значит для него требуется использование множителя проигрывания forward-анимации
    bool isForwardMultiply;
    /// <summary>
    /// Requires a runtime controller. Without "v2", the multiplier is fixed at 1.0, and the
    /// increment and decrement methods return at once.
    /// </summary>
    void InitForwardMultiply()
    {
        isForwardMultiply = m_Animator.runtimeAnimatorController.name.Contains("v2") ? true : false;

        m_forwardMultiply = isForwardMultiply ? forwardAmountNormal : forwardAmountMax;
    }

    /// <summary>
    /// Incrementation animation coef for adaptable
    /// for animation playback velocity
    /// to rigidbody velocity
    /// </summary>
    public void IncrementForwardMultiply(float coef)
    {
        if (!isForwardMultiply) return;

        // The cap test happens before the step, so the value can pass 1.0 by less than one step
        // before being clamped on the next call.
        m_forwardMultiply =
        m_forwardMultiply < forwardAmountMax ?
        m_forwardMultiply + forwardAmountMultiplyIncrementStep :
        forwardAmountMax;

        // Above an animator SpeedZ of 5, this also pushes the body ahead by velocity × coef: at 8
        // units per second forward with coef 0.05, that is 0.4 units.
        if (m_Animator.GetFloat("SpeedZ") > 5)
            m_Rigidbody.MovePosition(_transform.position
            + m_Rigidbody.velocity * coef);

        var bank = Bank.instance.GetLeader(_transform);
    }

    /// <summary>
    /// Called from both FixedUpdate and AlternativeMove, so decay happens on physics steps and on
    /// input calls.
    /// </summary>
    void DecrementForwardMultiply()
    {
        if (!isForwardMultiply) return;

        m_forwardMultiply =
        m_forwardMultiply > forwardAmountNormal ?
        m_forwardMultiply - forwardAmountMultiplyDecrementStep :
        forwardAmountNormal;
    }
    #endregion
    
    /// <summary>
    /// Runs after Awake and OnEnable. It caches components and capsule size, and freezes rotation
    /// so physics never tips the character. Root motion, down force and the gravity flag start on.
    /// </summary>
    void Start()
    {   
        m_MovingTurnSpeedOrig = m_MovingTurnSpeed;
        m_StationaryTurnSpeedOrig = m_StationaryTurnSpeed;

        m_Animator = GetComponent<Animator>();
        m_Rigidbody = GetComponent<Rigidbody>();
        m_Capsule = GetComponent<CapsuleCollider>();

        m_CapsuleHeight = m_Capsule.height;
        m_CapsuleCenter = m_Capsule.center;

        m_Rigidbody.constraints = RigidbodyConstraints.FreezeRotation;

        m_OrigGroundCheckDistance = m_GroundCheckDistance;

        m_Animator.applyRootMotion = true;
        DownForce = true;
        GravityAndDownForce = true;

        InitForwardMultiply();
    }

    private void FixedUpdate()
    {
        DecrementForwardMultiply();

        // Uses a velocity change, so the push does not depend on mass.
        if (MoreGravity && !dead && m_Rigidbody.useGravity == true)
            m_Rigidbody.AddForce(Vector3.down * force, ForceMode.VelocityChange);

        // The snapshot is skipped after death, so the values copied to the rig stay the ones from
        // before the body went kinematic.
        if (!dead)
        {
            oldVelocity = m_Rigidbody.velocity;
            oldAngularVelocity = m_Rigidbody.angularVelocity;
        }
    }

    /// <summary>
    /// Takes a world-space move vector. It runs the ground and wall probes before reading
    /// m_IsGrounded, and the death check comes before the grounded and airborne handling.
    /// </summary>
    public void Move(Vector3 move, bool crouch, bool action, bool slow)
    {
        if (slow)
        {
            // Halves the input and the moving turn speed.
            move *= 0.5f;

            m_MovingTurnSpeed = m_MovingTurnSpeedOrig * 0.5f;
            m_StationaryTurnSpeed = m_StationaryTurnSpeedOrig * 0.5f;
        }
        else
        {
            m_MovingTurnSpeed = m_MovingTurnSpeedOrig;
            m_StationaryTurnSpeed = m_StationaryTurnSpeedOrig * 0.5f;
        }

        // convert the world relative moveInput vector into a local-relative
        // turn amount and forward amount required to head in the desired
        // direction.       
        move = transform.InverseTransformDirection(move);

        if (stairsEffect)
            move = Vector3.ProjectOnPlane(move, m_GroundNormal);

        // Ground is probed before the wall, and m_IsGrounded as set here decides the branch below.
        CheckGroundStatus(move);
        CheckWallStatus();

        // For local move (1, 0, 1), Atan2 gives 0.785 rad, half a right angle. While climbing or
        // clinging, the raw sideways input is used instead.
        if (!m_Animator.GetBool("Climb") && !m_Animator.GetBool("Cling"))
            m_TurnAmount = Mathf.Atan2(move.x, move.z);
        else
            m_TurnAmount = move.x;

        // Unlike AlternativeMove, this does not scale by m_forwardMultiply.
        m_ForwardAmount = move.z;
        // Skipped while climbing or clinging, so wall alignment alone controls rotation.
        if (!m_Animator.GetBool("Climb") && !m_Animator.GetBool("Cling"))
        ApplyExtraTurnRotation();

        // control and velocity handling is different when grounded and airborne:
        /// 
        /// смерть!!
        /// 
        if (m_Rigidbody.velocity.y < -DeathVelocity && this.isCanDeath)
        {
            DeathOn();
        }
        else if (m_IsGrounded) // не умер и стоит на земле
            HandleGroundedMovement(crouch, action);
        else
            HandleAirborneMovement(action);

        // Applied after the branch each call, in parent space.
        if (alignToObstacleHeight)
            _transform.localPosition = Vector3.Lerp(_transform.localPosition, alignPosition, Time.deltaTime * alignBooster);

        // The order is: set crouch, check headroom, broadcast the change while gravity is on, then
        // record it. With gravity off, a change is recorded without being broadcast.
        if (autoCrouch)
        {
            ScaleCapsuleForCrouching(crouch);
            PreventStandingInLowHeadroom();

            if (m_Rigidbody.useGravity == true)
                CheckCrouch(m_Crouching);

            m_Crouching_old = m_Crouching;
        }

        // The local move is passed on, and its magnitude decides the animation speed.
        UpdateAnimator(move);

        oldVelocity = m_Rigidbody.velocity;
    }

    /// <summary>
    /// Устранить перекос верхней части тела
    /// </summary>
    /// <param name="_action"> есть возможность давать возможность только при состоянии Action </param>
    void FixSkew(bool _action)
    {
        // A nonzero quaternion x or z component means pitch or roll; the rotation is rebuilt
        // keeping only the yaw angle.
        if (_action)
        {
            if (_transform.rotation.x != 0 || _transform.rotation.z != 0f)
            {
                _transform.rotation =
                    Quaternion.Euler(0, _transform.rotation.eulerAngles.y, 0);
            }
        }
    }

    /// <summary>
    /// Takes raw axes, smooths them, and builds a camera-relative move. Normal movement reshapes
    /// the input through SmoothMovement, climbing and clinging use a plain dead zone, and without a
    /// camera world axes are used. The rest mirrors Move, except the forward amount is scaled and
    /// crouch is always updated.
    /// </summary>
    public void AlternativeMove(float _h, float _v, float ratio_H_to_V, float deadZone, bool crouch, bool action, bool slow, Transform m_Cam)
    {
        /// Устранить перекос верхней части тела
        FixSkew(action);

        Vector3 m_CamForward = Vector3.one;
        Vector3 move = Vector3.zero;

        // For example, with acceleration 0.5, h at 0 and input 1, h becomes 0.5 on this call.
        h = Mathf.Lerp(h, _h, acceleration);
        v = Mathf.Lerp(v, _v, acceleration);

        if (m_Cam != null)
        {
            // Flattening onto XZ and normalising keeps camera pitch from shrinking forward speed.
            m_CamForward = Vector3.Scale(m_Cam.forward, new Vector3(1, 0, 1)).normalized;

            if (m_Animator.GetBool("Climb") || m_Animator.GetBool("Cling"))
            {
                if (Mathf.Abs(h) < deadZone)
                    h = 0;

                if (Mathf.Abs(v) < deadZone)
                    v = 0;

                move = v * m_CamForward + h * m_Cam.right;
            }
            else
            {
                // ---- плавное нажатие на рычаг джостика ----
                // будет снижена интенсивность анимации от центра,
                // к краям экрана(более грубо - по пересекаемым гистерезисам в DeadZone)
                SmoothMovement(deadZone, ratio_H_to_V);
                                               
                // Pulling back past the dead zone gives sideways motion only. With h zeroed, h
                // takes v, so v = −0.6 moves along −0.6 × camera right.
                if (v < -deadZone)
                {
                    // ---- для управления по горизонтали движением вперед-назад ----

                    // при вынутом джостике (h == 0 позволяет исключить скачки в управлении)
                    if (h == 0)
                    {
                        h = v;
                    }
                    // глубины релевантна камере, управлять только по горизонтали
                    move = h * m_Cam.right;
                }
                else
                {
                    // или обычное управление вперед-назад-лево-право в глубину-ввысь,
                    // но без диагональных ходов
                    move = v * m_CamForward + h * m_Cam.right;
                }
            }
        }
        else
        {
            // No camera: plain dead zone on world forward and right, with no SmoothMovement curve.
            if (Mathf.Abs(h) < deadZone)
                h = 0;

            if (Mathf.Abs(v) < deadZone)
                v = 0;

            // этот метод, для относительно камеры, здесь не может участвовать
            move = v * Vector3.forward + h * Vector3.right;
        }

        // Raised for the Player whenever smoothed h is nonzero.
        if (identification == Identification.Player && h != 0)
            RotateChanged(h);


        if (slow)
        {
            move *= 0.5f;

            m_MovingTurnSpeed = m_MovingTurnSpeedOrig * 0.5f;
            m_StationaryTurnSpeed = m_StationaryTurnSpeedOrig * 0.5f;
        }
        else
        {
            m_MovingTurnSpeed = m_MovingTurnSpeedOrig;
            m_StationaryTurnSpeed = m_StationaryTurnSpeedOrig * 0.5f;
        }

        // convert the world relative moveInput vector into a local-relative
        // turn amount and forward amount required to head in the desired
        // direction.       
        move = transform.InverseTransformDirection(move);

        if (stairsEffect)
            move = Vector3.ProjectOnPlane(move, m_GroundNormal);

        CheckGroundStatus(move);
        CheckWallStatus();

        if (!m_Animator.GetBool("Climb") && !m_Animator.GetBool("Cling"))
            m_TurnAmount = Mathf.Atan2(move.x, move.z);
        else
            m_TurnAmount = move.x;

        // move.z of 1 with the multiplier at 0.8 gives a Forward of 0.8.
        m_ForwardAmount = move.z * m_forwardMultiply;
        DecrementForwardMultiply();

        if (!m_Animator.GetBool("Climb") && !m_Animator.GetBool("Cling"))
            ApplyExtraTurnRotation();

        // control and velocity handling is different when grounded and airborne:
        if (m_Rigidbody.velocity.y < -DeathVelocity && this.isCanDeath)
            DeathOn();
        else if (m_IsGrounded)
            HandleGroundedMovement(crouch, action);
        else
            HandleAirborneMovement(action);

        if (alignToObstacleHeight)
            _transform.localPosition = Vector3.Lerp(_transform.localPosition, alignPosition, Time.deltaTime * alignBooster);

        // Runs regardless of autoCrouch; only the headroom cast inside it depends on that flag.
        ScaleCapsuleForCrouching(crouch);

        if (autoCrouch)
            PreventStandingInLowHeadroom();

        if (m_Rigidbody.useGravity == true)
            CheckCrouch(m_Crouching);

        UpdateAnimator(move);

        // Recorded after UpdateAnimator, so the next call's CheckCrouch compares against this
        // value.
        m_Crouching_old = m_Crouching;

        oldVelocity = m_Rigidbody.velocity;
    }

    /// <summary>
    /// The ratio num is computed from v before v is remapped. With a dead zone of 0.2, a ratio of
    /// 1, h = 0.5 and v = 0.6: num = 0.6, v becomes 0.5 and h becomes 0.5 × 0.5 × 0.6 = 0.15. If v
    /// sits inside the dead zone, num is 0.01, so h = 0.5 yields only 0.0025. h × |h| keeps the
    /// sign and squares the magnitude.
    /// </summary>
    void SmoothMovement(float _deadZone, float _ratio_H_to_V)
    {
        float num = 1f;

        if (Mathf.Abs(h) < _deadZone)
        {
            h = 0;

            if (v < -_deadZone)
                /// Zoom
                num = 0.01f;
        }
        else if (Mathf.Abs(v) < _deadZone)
            /// Zoom
            num = 0.01f;
        else
            num = Mathf.Abs(v) * _ratio_H_to_V;

        // плавное включение(50%(num/2)) бега при выходе за DeadZone в глубину-ввысь
        if (v >= _deadZone)
        {
            // 1 + dz/(1 − dz) equals 1/(1 − dz), so v maps from the range [dz, 1] onto [0, 1]:
            // with dz 0.2, v 0.6 becomes 0.5 and 1 stays 1.
            v = (v - _deadZone) * (1 + _deadZone / (1 - _deadZone));
        }

        // обнулить вперед-назад в DeadZone
        else if (v > -_deadZone && v < _deadZone)
        {
            v = 0;
        }

        // плавное нажатие на рычаг джостика по горизонтали
        h = h * Mathf.Abs(h) * num;
    }

    /// <summary>
    /// The rig is activated before SaveVelocity, because GetComponentsInChildren without
    /// includeInactive returns nothing from an inactive hierarchy. The body is made kinematic after
    /// that, so only the rig keeps simulating.
    /// </summary>
    void DeathOn()
    {
        m_Animator.enabled = false;
        m_Capsule.enabled = false;

        m_Rig.SetActive(true);

        dead = true;

        SaveVelocity();
        m_Rigidbody.isKinematic = true;

        DeadOrAlive(identification, true, m_Rig.transform.GetChild(0));
    }

    /// <summary>
    /// Every rig body receives the same linear and angular velocity, taken from the last snapshot.
    /// </summary>
    void SaveVelocity()
    {
        Rigidbody[] rigidBodys = m_Rig.GetComponentsInChildren<Rigidbody>();
        foreach (Rigidbody rb in rigidBodys)
        {
            rb.velocity = oldVelocity;
            rb.angularVelocity = oldAngularVelocity;
        }
    }

    void CheckCrouch(bool new_crouch)
    {
        if (m_Crouching_old != new_crouch)
            CrouchingChanged(identification, new_crouch);
    }

    /// <summary>
    /// Only sets m_Crouching; the capsule is not resized. For a height of 1.8 and a radius of 0.4,
    /// the cast is 1.8 × 0.5 − 0.4 × 0.5 = 0.7 long, with a sphere of radius 0.2 cast up from the
    /// Rigidbody position on all layers, ignoring triggers.
    /// </summary>
    void ScaleCapsuleForCrouching(bool crouch)
    {
        if (m_IsGrounded && crouch)
        {
            if (m_Crouching) return;

            m_Crouching = true;

        }
        else
        {
            if (autoCrouch)
            {
                Vector3 crouchRayOrigin = m_Rigidbody.position;
                Ray crouchRay = new Ray(crouchRayOrigin, Vector3.up);
                float crouchRayLength = m_CapsuleHeight * k_Half - m_Capsule.radius * k_Half;

                if (Physics.SphereCast(crouchRay, m_Capsule.radius * k_Half, crouchRayLength, ~0, QueryTriggerInteraction.Ignore))
                {
                    m_Crouching = true;
                    return;
                }
            }

            m_Crouching = false;
        }
    }

    /// <summary>
    /// The same cast as above, but it only ever turns crouching on, and only when the character is
    /// not already crouching.
    /// </summary>
    void PreventStandingInLowHeadroom()
    {
        // prevent standing up in crouch-only zones
        if (!m_Crouching)
        {
            Vector3 crouchRayOrigin = m_Rigidbody.position;
            Ray crouchRay = new Ray(crouchRayOrigin, Vector3.up);
            float crouchRayLength = m_CapsuleHeight * k_Half - m_Capsule.radius * k_Half;

            if (Physics.SphereCast(crouchRay, m_Capsule.radius * k_Half, crouchRayLength, ~0, QueryTriggerInteraction.Ignore))
            {
                m_Crouching = true;
            }
        }
    }

    /// <summary>
    /// The float parameters use a damp time of 0.1 s. SpeedZ is the forward component of velocity
    /// in local space. Jump is written only while airborne and JumpLeg only while grounded.
    /// </summary>
    void UpdateAnimator(Vector3 move)
    {
        // update the animator parameters
        m_Animator.SetFloat("Forward", m_ForwardAmount, 0.1f, Time.deltaTime);
                
        m_Animator.SetFloat("Turn", m_TurnAmount, 0.1f, Time.deltaTime);

        m_Animator.SetBool("Crouch", m_Crouching);
        m_Animator.SetBool("OnGround", m_IsGrounded);

        /// Здесь отрабатывается и параметр актуален без действия параметра "Fly"
        m_Animator.SetFloat("SpeedY", m_Rigidbody.velocity.y, 0.1f, Time.deltaTime);
        m_Animator.SetFloat("SpeedZ", _transform.InverseTransformDirection(m_Rigidbody.velocity).z, 0.1f, Time.deltaTime);

        if (!m_IsGrounded)
        {
            m_Animator.SetFloat("Jump", m_Rigidbody.velocity.y);
        }

        // calculate which leg is behind, so as to leave that leg trailing in the jump animation
        // (This code is reliant on the specific run cycle offset in our animations,
        // and assumes one leg passes the other at the normalized clip times of 0.0 and 0.5)
        float runCycle = Mathf.Repeat(
            m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime + m_RunCycleLegOffset, 1);
        // A normalizedTime of 2.4 plus the 0.2 offset repeats to 0.6, which is at least 0.5, so
        // jumpLeg is −Forward.
        float jumpLeg = (runCycle < k_Half ? 1 : -1) * m_ForwardAmount;
        if (m_IsGrounded)
        {
            m_Animator.SetFloat("JumpLeg", jumpLeg);
        }

        // the anim speed multiplier allows the overall speed of walking/running to be tweaked in the inspector,
        // which affects the movement speed because of the root motion.
        if (m_IsGrounded && move.magnitude > 0)
        {
            m_Animator.speed = m_AnimSpeedMultiplier;
        }
        else
        {
            // don't use that while airborne
            m_Animator.speed = 1;
        }
    }

    /// <summary>
    /// Falling faster than 1 unit per second shrinks the ground ray to 0.01; rising or falling
    /// slowly keeps the original length.
    /// </summary>
    void HandleAirborneMovement(bool action)
    {
        // apply extra gravity from multiplier:
        if (!m_Animator.GetBool("Climb") && !m_Animator.GetBool("Cling"))
        {
            if (!GravityAndDownForce)
                GravityAndDownForceOn();

            Vector3 extraGravityForce = (Physics.gravity * m_GravityMultiplier) - Physics.gravity;
            m_Rigidbody.AddForce(extraGravityForce);
        }

        m_GroundCheckDistance = m_Rigidbody.velocity.y > -1f ? m_OrigGroundCheckDistance : 0.01f;
                
        if (action && ActionState == 7)
            Action();
    }

    /// <summary>
    /// Only action without crouch does anything. It restores the ground ray length and fires Action
    /// in the Grounded state while not flying, or in the Climber state.
    /// </summary>
    void HandleGroundedMovement(bool crouch, bool action)
    {
        if (action && !crouch)
        {
            m_GroundCheckDistance = m_OrigGroundCheckDistance;

            if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Grounded") && !m_Animator.GetBool("Flying"))
            {
                Action();
            }
            else if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Climber"))
            {
                Action();
            }
        }
    }

    /// Restriction of the range of character rotation speed,
    /// adapted for fast movement along the camera
    void ApplyExtraTurnRotation()
    {
        // help the character turn faster (this is in addition to root rotation in the animation)
        float turnSpeed = Mathf.Lerp(m_StationaryTurnSpeed, m_MovingTurnSpeed, m_ForwardAmount);
        // Lerp clamps its factor, so a backward amount uses the stationary speed. With 90
        // stationary, 360 moving and a forward amount of 0.5, the speed is 225; a turn of 0.785
        // gives about 177° per second, or 3.5° in a 0.02 s frame.
        _transform.Rotate(0, m_TurnAmount * turnSpeed * Time.deltaTime, 0);
    }

    /// <summary>
    /// Replaces the default root-motion handling. The deltaTime &gt; 0 test avoids division by zero
    /// while paused. A delta of 0.05 over 0.02 s becomes 2.5 units per second.
    /// </summary>
    void OnAnimatorMove()
    {
        if (DownForce)
        {
            if (m_IsGrounded && Time.deltaTime > 0)
            {
                // Horizontal velocity comes from the animation, while gravity's vertical velocity
                // is kept, scaled by m_coefY. CorrectVelocity runs even when the character is not
                // grounded.
                Vector3 deltaVelocity = m_Animator.deltaPosition * m_MoveSpeedMultiplier / Time.deltaTime;
                // We preserve the existing y part of the current velocity.
                deltaVelocity.y = m_Rigidbody.velocity.y * m_coefY;
                m_Rigidbody.velocity = deltaVelocity;
            }

            CorrectVelocity();
                
        }
        else
        {
            // With down force off, the whole velocity, vertical included, comes from the
            // animation.
            if (m_IsGrounded && Time.deltaTime > 0)
            {
                Vector3 deltaVelocity = m_Animator.deltaPosition * m_MoveSpeedMultiplier / Time.deltaTime;
                m_Rigidbody.velocity = deltaVelocity;
            }
        }
    }

    /// <summary>
    /// The sphere starts 0.5 above the feet, plus the correction. With radius 0.2 and distance 0.4,
    /// its lowest point reaches 0.1 below the feet. A hit tagged Player counts as no ground; any
    /// other hit grounds the character and cancels a pending IsGroundedOff.
    /// </summary>
    bool AdditionalSphereCastCheckGround(float radius, float distance)
    {
        Vector3 _pos = _transform.position + Vector3.up * 0.5f + CorrectionVector;

        Ray sphereRay = new Ray(_pos, Vector3.down);

        RaycastHit hit;
        if (Physics.SphereCast(sphereRay, radius, out hit, distance))
        {
            if (hit.transform.tag != "Player")
            {
                if (DownForce)
                {
                    m_GroundNormal = hit.normal;
                }

                IsGroundedOn();

                if (IsInvoking("IsGroundedOff"))
                    CancelInvoke("IsGroundedOff");

                return true;
            }
            else
                return false;
        }
        else return false;
    }

    void CorrectVelocity()
    {
        // When falling while flying, touching something and not clinging, horizontal velocity is
        // dropped and only the vertical part is kept.
        if (!m_Animator.GetBool("Cling") && m_Animator.GetBool("Flying") && m_Animator.GetFloat("SpeedY") < -0.05f && ifCollision)
        {
            m_Rigidbody.velocity = Vector3.up * m_Rigidbody.velocity.y * 1f;
        }
    }

    void OnCollisionEnter(Collision collision) { ifCollision = true; }

    void OnCollisionExit(Collision collision) { ifCollision = false; }

    /// <summary>
    /// Flying uses a short ray from 0.1 above the feet to 0.1 below, then a small sphere cast.
    /// Grounding, while gravity is on and the character is neither climbing nor clinging, uses the
    /// longer ray, then a wider sphere cast, then a delayed IsGroundedOff. Climbing or clinging
    /// always counts as grounded.
    /// </summary>
    void CheckGroundStatus(Vector3 move)
    {
        Vector3 direction = Vector3.down;
        float distance = 0.2f;
        Vector3 origin = _transform.position + Vector3.up * 0.1f + CorrectionVector;
        Vector3 destination = origin + direction * (distance);

        if (Physics.Raycast(origin, direction, distance, ~0, QueryTriggerInteraction.Ignore))
            m_Animator.SetBool("Flying", false);
        else if (AdditionalSphereCastCheckGround(0.2f, 0.4f))
            m_Animator.SetBool("Flying", false);
        else
            m_Animator.SetBool("Flying", true);

        if (m_Rigidbody.useGravity == true)
        {
            if (!m_Animator.GetBool("Climb") && !m_Animator.GetBool("Cling"))
            {
                RaycastHit hitBody;
                if (Physics.Raycast(origin, direction, out hitBody, m_GroundCheckDistance, ~0, QueryTriggerInteraction.Ignore))
                {
                    IsGroundedOn();
                    m_Animator.SetBool("isGround", true);

                    if (IsInvoking("IsGroundedOff"))
                        CancelInvoke("IsGroundedOff");
                }
                else
                {
                    m_Animator.SetBool("isGround", false);

                    // A sphere-cast hit returns here, so m_IsGroundedOld keeps its earlier value
                    // until a later call reaches the end.
                    if (AdditionalSphereCastCheckGround(0.3f, 0.4f)) return;

                    // IsGroundedOff runs after 0.2 s unless a hit cancels it first, so short gaps
                    // such as stair edges do not end grounding.
                    if (m_IsGrounded && !IsInvoking("IsGroundedOff")) Invoke("IsGroundedOff", 0.2f);
                }
            }

            // Fires only on a false-to-true change, that is, on landing.
            if (m_IsGroundedOld != m_IsGrounded
                && !m_IsGroundedOld
                )
            {
                Run();
            }
        }

        if (m_Animator.GetBool("Climb") || m_Animator.GetBool("Cling"))
        {
            IsGroundedOn();
        }

        m_IsGroundedOld = m_IsGrounded;
    }

    /// <summary>
    /// The first ray starts at m_WallCheckHeight, or at 1.9 while clinging; a miss tries
    /// m_WallCheckHeightAdv. A hit on a ragdoll-tagged object changes nothing, leaving "wall" at
    /// its previous value. Only the first ray updates currentHitInfo. CheckAlign runs in every
    /// case.
    /// </summary>
    void CheckWallStatus()
    {
        float wallCheckHeight = m_WallCheckHeight;
        if(m_Animator.GetBool("Cling"))
            wallCheckHeight = 1.9f;

        Vector3 direction = _transform.TransformDirection(Vector3.forward);
        Vector3 origin = _transform.position + Vector3.up * wallCheckHeight + CorrectionVector;
        Vector3 destination = origin + direction * (m_WallCheckDistance);
                
        RaycastHit hit;
        if (Physics.Raycast(origin, direction, out hit, m_WallCheckDistance, ~0, QueryTriggerInteraction.Ignore))
        {
            if (!hit.transform.CompareTag("ragdoll"))
            {
                // alternative for FindObstacles.cs
                hitpoint = hit.point;
                hitnormal = hit.normal;
                currentHitInfo = hit;

                if (m_Animator.GetBool("Climb"))
                    startAlignToWall = true;

                m_Animator.SetBool("wall", true);
            }
        }
        else
        {
            wallCheckHeight = m_WallCheckHeightAdv;
            direction = _transform.TransformDirection(Vector3.forward);
            origin = _transform.position + Vector3.up * wallCheckHeight + CorrectionVector;
            destination = origin + direction * (m_WallCheckDistance);
                     
            if (Physics.Raycast(origin, direction, out hit, m_WallCheckDistance, ~0, QueryTriggerInteraction.Ignore))
            {
                if (!hit.transform.CompareTag("ragdoll"))
                {
                    // alternative for FindObstacles.cs
                    hitpoint = hit.point;
                    hitnormal = hit.normal;

                    if (m_Animator.GetBool("Climb"))
                        startAlignToWall = true;

                    m_Animator.SetBool("wall", true);
                }
            }
            else
            {
                m_Animator.SetBool("wall", false);
            }
        }
                
        CheckAlign();
    }

    /// <summary>
    /// While climbing, the offset is 0 with a smoothing of 1. Otherwise the offset is −radius with
    /// a smoothing of 13: with a clinging radius of 0.2 and a correction of 0.3, the character is
    /// held 0.1 out along the wall normal.
    /// </summary>
    void CheckAlign()
    {
        if (startAlignToWall)
        {
            if (m_Animator.GetBool("Climb"))
                AlignTransformToWall(true, 0, 1);
            else
                AlignTransformToWall(true, -m_Capsule.radius, 13);

        }
        if (momentAlignToWall) MomentAlignTransformToWall();

    }
    
    void AlignTransformToWall(bool AlignPosition, float offsetForward, float smoothCoef)
    {
        // The from-to rotation turns the character's back onto the wall normal, so forward faces
        // into the wall. The factor is deltaTime × smoothCoef, for example 0.02 × 13 = 0.26 of the
        // gap per call.
        _transform.rotation = Quaternion.Lerp(_transform.rotation,
                               Quaternion.FromToRotation(-_transform.forward, hitnormal)
                               * _transform.rotation, Time.deltaTime * smoothCoef);

        Vector3 _hitpoint = hitpoint;
        Vector3 _hitnormal = hitnormal;

        if (AlignPosition)
        {
            Vector3 pos = _transform.position;
            // Only x and z are pulled toward the wall, so height is left to physics and animation.
            pos.x = Mathf.Lerp(pos.x, _hitpoint.x + _hitnormal.x * m_WallCorrectCoef + _hitnormal.x * offsetForward, Time.deltaTime * smoothCoef);
            pos.z = Mathf.Lerp(pos.z, _hitpoint.z + _hitnormal.z * m_WallCorrectCoef + _hitnormal.z * offsetForward, Time.deltaTime * smoothCoef);
            _transform.position = pos;
        }
    }
        
    void SetParentPlatform(bool _set)
    {
        if (_set)
        {
            // Parents only an unparented character that already has a wall hit.
            if (_transform.parent == null && currentHitInfo.transform != null)
            {
                _transform.SetParent(currentHitInfo.transform.parent);
            }
        }
        else
        {
            if (_transform.parent != null)
                _transform.parent = null;
        }

        Debug.Log("SetParentPlatform = " + _set);
    }

    void MomentAlignTransformToWall()
    {
        // Applies the same rotation as AlignTransformToWall in full, without lerping.
        _transform.rotation = Quaternion.FromToRotation(-_transform.forward, hitnormal) * _transform.rotation;
    }

    /// <summary>
    /// Called by name through Invoke and CancelInvoke in the ground checks, so its name must match
    /// those strings.
    /// </summary>
    void IsGroundedOff()
    {
        if (m_IsGrounded)
            m_IsGrounded = false;
    }

    void IsGroundedOn()
    {
        if (!m_IsGrounded)
            m_IsGrounded = true;
    }

    void RootMotionOn()
    {
        m_Animator.applyRootMotion = true;
        // Also ends the obstacle-height lerp that RootMotionOff started.
        alignToObstacleHeight = false;
    }

    void RootMotionOff()
    {
        // With ObstacleHeight 2.0 and a capsule height of 1.8, the target is 0.2 above the current
        // local position. The IK point is 1.4 up, at 0.2 + 1.2 plus the correction, and 0.4 ahead.
        m_Animator.applyRootMotion = false;

        if (!m_Animator.GetBool("Cling"))
            alignToObstacleHeight = true;

        /// Align of obstacle height
        alignPosition = _transform.localPosition + Vector3.up * (m_Animator.GetFloat("ObstacleHeight") - m_Capsule.height);

        // IK on
        if (IKControl)
        {
            Vector3 pos = _transform.position + Vector3.up * (m_Animator.GetFloat("ObstacleHeight") - m_Capsule.height * 1f) + CorrectionVector + Vector3.up * 1.2f + _transform.forward * 0.4f;

            SetIK(identification, pos, 1);
        }
    }

    void RootMotionOffCling()
    {
        // Skipped while climbing. Here 70% of the capsule height is subtracted: with
        // ObstacleHeight 2.0 and a height of 1.8, the lift is 0.74.
        if (!m_Animator.GetBool("Climb"))
        {
            m_Animator.applyRootMotion = false;
            alignToObstacleHeight = true;
            alignPosition = _transform.localPosition + Vector3.up * (m_Animator.GetFloat("ObstacleHeight") - m_Capsule.height * 0.7f);
        }
    }

    void IKOff()
    {
        if (IKControl)
        {
            IK_Off(identification);
        }
    }

    // don't die for DeathPlate
    void OnTriggerEnter(Collider col)
    {
        // Leaving any ThereIsNoDeath trigger re-enables death, even if another such trigger still
        // overlaps.
        if (col.tag == "ThereIsNoDeath") isCanDeath = false;
    }

    void OnTriggerExit(Collider col)
    {
        if (col.tag == "ThereIsNoDeath") isCanDeath = true;
    }

    void Resurrect()
    {
        // Flying is set so the animator starts from its airborne logic. No DeadOrAlive event is
        // raised here.
        m_Animator.enabled = true;
        m_Animator.SetBool("Flying", true);
        m_Capsule.enabled = true;

        m_Rig.SetActive(false);

        m_Rigidbody.isKinematic = false;

        dead = false;
    }
}
