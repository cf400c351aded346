using Luminosity.IO;
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(CapsuleCollider))]
[RequireComponent(typeof(Animator))]
public class ThirdPersonCharacter : Character
{
    public delegate void ActionStateEvent(Identification ident, int state);
    public static event ActionStateEvent ActionStateChanged = delegate { };

    public delegate void RotateEvent(float rotate);
    public static event RotateEvent RotateChanged = delegate { };

    public delegate void CrouchingEvent(Identification ident, bool stateCrouch);
    public static event CrouchingEvent CrouchingChanged = delegate { };

    public delegate void DeadEvent(Identification ident, bool dead, Transform hips);
    public static event DeadEvent DeadOrAlive = delegate { };

    public delegate void ObstCheckingEvent(bool isChecking);
    public static event ObstCheckingEvent ObstacleChecking = delegate { };

    public delegate void IKEvent(Identification ident, Vector3 HandsPos, float smooth);
    public static event IKEvent SetIK = delegate { };

    public delegate void IKOffEvent(Identification ident);
    public static event IKOffEvent IK_Off = delegate { };

    public delegate void ClimbEvent(Identification ident, bool isClimbing);
    public static event ClimbEvent ClimbInfoSender = delegate { };

    public delegate void GetObstacleHeightEvent(Identification ident);
    public static event GetObstacleHeightEvent GetObstacleHeight = delegate { };

    public delegate void LeapOfFaithEvent();
    public static event LeapOfFaithEvent LeapOfFaith = delegate { };

    [SerializeField] State state = State.Normal;
    public Identification identification;

    [Header("Stairs Effect")]
    [SerializeField] bool stairsEffect;
    [Header("Automatic Crouch")]
    public bool autoCrouch;
    State stateOld;

    public float m_MovingTurnSpeed = 360; //Скорость вращения персонажа при движении
    public float m_StationaryTurnSpeed = 180; //Скорость вращения персонажа при стоянии
    float m_MovingTurnSpeedOrig;
    float m_StationaryTurnSpeedOrig;
    [SerializeField] float m_SlowTurnSpeed = 90;
    [SerializeField] float m_JumpPower = 12f;
    [Range(1f, 4f)] [SerializeField] float m_GravityMultiplier = 2f;
    [SerializeField] float m_RunCycleLegOffset = 0.2f; //определяет величину смещения ног при движении
    public float m_MoveSpeedMultiplier = 1f;
    float m_MoveSpeedMultiplierOrig = 1f;
    float m_MoveSpeedMultiplierMax = 1.2f;
    [SerializeField] float m_AnimSpeedMultiplier = 1f;
    [SerializeField] float m_GroundCheckDistance = 2.2f;
    [Range(-1f, 2f)] [SerializeField] float m_WallCheckHeight = 1.4f, m_WallCheckHeightAdv = 1.4f;
    [SerializeField] float m_WallCheckDistance = 0.5f;
    [SerializeField] float m_WallCorrectCoef = 0.3f;
    public float DeathVelocity = 16;

    Transform _transform;
    Rigidbody m_Rigidbody;
    Animator m_Animator;
    [Header("Y Velocity coeficient")]
    [SerializeField] float m_coefY = 1f;
    Vector3 vector3zeroY = new Vector3(1f, 0f, 1f);
    [SerializeField] bool m_IsGrounded;
    [SerializeField] bool m_IsGroundedOld;
    float m_OrigGroundCheckDistance;
    const float k_Half = 0.5f;
    float m_TurnAmount;
    float m_ForwardAmount;
    float m_forwardMultiply;

    Vector3 m_GroundNormal; //Направление сегмента пола
    float m_CapsuleHeight; //Отслеживает высоту капсулы в методе ScaleCapsulaForCrouching 
    Vector3 m_CapsuleCenter;
    CapsuleCollider m_Capsule;

    public bool MoreGravity;
    public float force;
    Rect textArea = new Rect(Screen.width * .5f, 20f, 100f, 40f);
    public bool player;
    [HideInInspector]
    public GameObject m_Rig;
    bool DownForce;
    [SerializeField] bool startAlignToWall;
    [SerializeField] bool momentAlignToWall;
    Vector3 hitpoint;
    Vector3 hitnormal;
    [HideInInspector]
    public float obstcleHeight;
    Vector3 oldVelocity;
    Vector3 oldAngularVelocity;
    bool GravityAndDownForce;
    bool ProjectOnPlane;
    bool alignToObstacleHeight;
    [SerializeField] float alignBooster = 5f;
    Vector3 alignPosition;
    Vector3 HandsPos;
    IKControl IKControl;

    float CenterOfMassCorrection;
    Vector3 CorrectionVector;
    bool ifCollision;

    int ActionState;
    float h, v;

    bool isCanDeath = true;

    bool isForwardMultiply;
    float forwardAmountNormal = 1f;
    float forwardAmountMax = 1.2f;

    float forwardAmountMultiplyDecrementStep = 0.0005f;

    float forwardAmountMultiplyIncrementStep = 0.05f;

    [HideInInspector]
    public RaycastHit currentHitInfo;

    [HideInInspector]
    public Vector3 hitpointOnPressed;
    [HideInInspector]
    public Vector3 hitnormalOnPressed;
    [HideInInspector]
    public Transform JumpUpPositionObject;



    bool m_Crouching;
    bool m_Crouching_old;

    bool dead;

    private bool rotate180;
    private float storageStep180;

    private float tapForce;

    private void InitJumpUpPositionObject()
    {
        JumpUpPositionObject = new GameObject().transform;
        JumpUpPositionObject.parent = null;
        JumpUpPositionObject.name = "JumpUpPosition_" + transform.name;
    }
    private void Buffering()
    {
        _transform = transform;
        IKControl = GetComponent<IKControl>();
        CorrectionVector = Vector3.down * CenterOfMassCorrection;

        m_Rig = transform.GetChild(0).gameObject;
    }
    private void Initialization()
    {
        m_Rig.SetActive(false);
        m_MoveSpeedMultiplierOrig = m_MoveSpeedMultiplier;
        InitJumpUpPositionObject();
    }
    private void Awake()
    {
        Buffering();
        Initialization();
    }


    private void Subscribe()
    {
        FindObstacles.ObstacleInfo += ActionObstacle;
        CapsuleController.CorrectForCenterOfMass += CapsuleController_CorrectForCenterOfMass;
        FindObstacles.ChangeCling += ChangeCling;
        StateEvent.ClimbChanged += StateEvent_ClimbChanged;
        StateEvent.StartJumpUp += StateEvent_StartJumpUp;
        StateEvent.ClingChanged += ChangeCling;
        StateEvent.FallChanged += StateEvent_FallChanged;
        StateEvent.ClingChanged += StateEvent_ClingChanged;
        FREERUN_GAME.ResurrectCheck += Resurrect;
        FREERUN_GAME.ResurrectCheck += RestartPlayerAnim;
        FREERUN_GAME.RestartPlayerCheck += RestartPlayerAnim;
    }

    private void UnSubscribe()
    {
        FindObstacles.ObstacleInfo -= ActionObstacle;
        CapsuleController.CorrectForCenterOfMass -= CapsuleController_CorrectForCenterOfMass;
        FindObstacles.ChangeCling -= ChangeCling;
        StateEvent.ClimbChanged -= StateEvent_ClimbChanged;
        StateEvent.StartJumpUp -= StateEvent_StartJumpUp;
        StateEvent.ClingChanged -= ChangeCling;
        StateEvent.FallChanged -= StateEvent_FallChanged;
        StateEvent.ClingChanged -= StateEvent_ClingChanged;
        FREERUN_GAME.ResurrectCheck -= Resurrect;
        FREERUN_GAME.ResurrectCheck -= RestartPlayerAnim;
        FREERUN_GAME.RestartPlayerCheck -= RestartPlayerAnim;
    }
    private void OnEnable()
    {
        Subscribe();
    }
    private void OnDisable()
    {
        UnSubscribe();
    }
    private void StateEvent_ClimbChanged(Animator animator, bool climb)
    {
        if (animator.GetInstanceID() != m_Animator.GetInstanceID()) return;
        if (climb) ModeActivate_Climb(); else ModeDeActivate_Climb();
    }

    private void ChangeCling(Identification ident, bool cling)
    {
        if (ident != identification) return;
        if (cling) ActivateCling(); else DeActivateCling();
    }
    private void ChangeCling(Animator animator, bool cling)
    {
        if (animator.GetInstanceID() != m_Animator.GetInstanceID()) return;
        if (cling) ActivateCling(); else DeActivateCling();
    }
    private void ActivateCling()
    {
        if (!m_Animator.GetBool("ReadyToClimb"))
        {
            if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Airborne"))
            {
                GetObstacleHeight(identification);
                m_Animator.SetBool("Cling", true);
                m_Rigidbody.velocity = Vector3.zero;
                m_Rigidbody.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
                m_Capsule.radius = 0.2f;
                GravityAndDownForceOff();
                m_IsGrounded = true;
                startAlignToWall = true;
                SetParentPlatform(true);
            }
        }
    }

    private void DeActivateCling()
    {
        if (m_Animator.GetBool("Cling"))
        {
            GetObstacleHeight(identification);
            m_Animator.SetBool("Cling", false);
            m_Rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
            m_Capsule.radius = 0.4f;
            if (m_Animator.GetFloat("Forward") > 0)
            {
                ActionClimbGetUp();
            }
            else
            {
                GravityAndDownForceOn();
            }
            startAlignToWall = false;
        }
    }
    private void CapsuleController_CorrectForCenterOfMass(float correction)
    {
        CenterOfMassCorrection = correction;
        CorrectionVector = Vector3.down * CenterOfMassCorrection;
    }
    private void StateEvent_StartJumpUp(Animator animator, float obstHeight, bool running)
    {
        if (animator.GetInstanceID() != m_Animator.GetInstanceID()) return;
        if (!running)
        {
            momentAlignToWall = true;
        }
        GetObstacleHeight(identification);
        SetHandsObjectPosition();
        SetParentPlatform(true);
    }
    private void StateEvent_EndJumpUp(Animator animator, bool empty)
    {
        if (animator.GetInstanceID() != m_Animator.GetInstanceID()) return;
        GetObstacleHeight(identification);
        SetHandsObjectPosition();
        SetParentPlatform(true);
    }
    private void GravityAndDownForceOff()
    {
        GravityOff();
        DownForceOff();
        GravityAndDownForce = false;
    }
    private void GravityAndDownForceOn()
    {
        GravityOn();
        DownForceOn();
        GravityAndDownForce = true;
    }
    private void ActionObstacle(Identification ident, bool obstHigh, bool obstMid, bool obstLow, bool overcome, float obstHeight)
    {
        if (ident != identification) return;
        if (!obstHigh && overcome)
        {
            ActionClimbGetUp();
        }
        else
        if (!obstLow)
        {
            ModeDeActivate_Climb();
        }

    }

    private void Action()
    {
        m_Animator.SetBool("Action", true);
    }

    private void SetHandsObjectPosition()
    {
        Vector3 fixedHitPoint = hitpointOnPressed;
        fixedHitPoint.y = _transform.position.y + obstcleHeight - m_Capsule.height * .7f;
        fixedHitPoint -= _transform.forward * 0.2f;
        JumpUpPositionObject.position = fixedHitPoint;
        JumpUpPositionObject.parent = currentHitInfo.transform != null && currentHitInfo.transform.CompareTag("Platform") ? currentHitInfo.transform.parent : null;
        Debug.Log("SetHandsObjectPosition");
    }

    private void ActionJumpUp(float obstHeight)
    {
        momentAlignToWall = true;
    }
    private void ActionJumpUpCling()
    {
        if (m_Animator.GetBool("Cling"))
        {
            momentAlignToWall = true;
        }
    }


    private void ActionClimbGetUp()
    {
        m_Animator.SetBool("ClimbGetUp", true);
    }
    private Vector3 ResetVectorY(Vector3 velocity)
    {
        Vector3 vect = velocity;
        vect.y = 0;
        return vect;
    }

    private void ModeActivate_Climb()
    {
        GravityOff(); DownForceOff();
        ActionStateChanged(identification, (int)State.Climb);
        m_Animator.SetBool("Climb", true);
        ClimbInfoSender(identification, true);
        SetAnimatorParameter_Rotation(false);

    }
    private void ActivateOnGround()
    {
        m_IsGrounded = true;
    }

    private void ModeDeActivate_Climb()
    {
        GravityOn(); DownForceOn();
        ActionStateChanged(identification, (int)State.Normal);
        startAlignToWall = false;
        m_Animator.SetBool("ClimbGetUp", false);
        m_Animator.SetBool("Climb", false);
        ClimbInfoSender(identification, false);
        SetAnimatorParameter_Rotation(true);
    }

    private void StartAlignToWall() { momentAlignToWall = true; }
    private void StopAlignToWall() { startAlignToWall = false; momentAlignToWall = false; }
    private void DownForceOff() { DownForce = false; }
    private void DownForceOn() { DownForce = true; }
    private void Jump()
    {
        ActionStateChanged(identification, (int)State.Jump);
    }
    private void Run()
    {
        ActionStateChanged(identification, (int)State.Normal);
        SetAnimatorParameter_Rotation(true);

        ObstacleChecking(true);
    }

    private void Dive()
    {
        ActionStateChanged(identification, (int)State.Dive);
    }

    private void Slide()
    {
        ActionStateChanged(identification, (int)State.Slide);
        SetAnimatorParameter_Rotation(false);
    }
    private void JumpUp()
    {
        ActionStateChanged(identification, (int)State.JumpUp);
    }
    private void JumpDown()
    {
        ActionStateChanged(identification, (int)State.JumpDown);
    }
    private void Flip()
    {
        ActionStateChanged(identification, (int)State.Flip);
    }

    private void Climb()
    {
        ActionStateChanged(identification, (int)State.Climb);
    }
    private void GravityOn() { m_Rigidbody.useGravity = true; }
    private void GravityOff() { m_Rigidbody.useGravity = false; }
    private void ifGroundGravityOn() { if (!m_IsGrounded) { m_Rigidbody.useGravity = true; } }
    private void KinematicOn() { m_Rigidbody.isKinematic = true; }
    private void KinematicOff() { m_Rigidbody.isKinematic = false; }

    private void InitForwardMultiply()
    {
        isForwardMultiply = m_Animator.runtimeAnimatorController.name.Contains("v2") ? true : false;
        m_forwardMultiply = isForwardMultiply ? forwardAmountNormal : forwardAmountMax;
        m_forwardMultiply = forwardAmountMax;
    }

    public void IncrementForwardMultiply(float coef)
    {
        if (!isForwardMultiply) return;
        m_forwardMultiply = m_forwardMultiply < forwardAmountMax ? m_forwardMultiply + forwardAmountMultiplyIncrementStep : forwardAmountMax;
        m_MoveSpeedMultiplier = m_MoveSpeedMultiplier < m_MoveSpeedMultiplierMax ? m_MoveSpeedMultiplier + forwardAmountMultiplyIncrementStep : m_MoveSpeedMultiplierMax;
        Bank.instance.GetLeader(_transform);
    }

    private void DecrementForwardMultiply()
    {
        if (!isForwardMultiply) return;
        m_forwardMultiply = m_forwardMultiply > forwardAmountNormal ? m_forwardMultiply - forwardAmountMultiplyDecrementStep : forwardAmountNormal;
        m_MoveSpeedMultiplier = m_MoveSpeedMultiplier > m_MoveSpeedMultiplierOrig ? m_MoveSpeedMultiplier - forwardAmountMultiplyDecrementStep : m_MoveSpeedMultiplierOrig;
    }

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
        SetAnimatorParameter_Rotation(true);
    }

    private void FixedUpdate()
    {
        DecrementForwardMultiply();
        if (MoreGravity && !dead)
        {
            if (m_Rigidbody.useGravity)
                m_Rigidbody.AddForce(Vector3.down * force, ForceMode.VelocityChange);
        }

        if (!dead)
        {
            oldVelocity = m_Rigidbody.velocity;
            oldAngularVelocity = m_Rigidbody.angularVelocity;
        }
        CheckRotate180();

    }

    private void RestartPlayerAnim()
    {
        m_Animator.Play("Grounded");
        CheckGroundStatus(Vector3.zero);
        IK_Off(identification);
        alignToObstacleHeight = false;
        momentAlignToWall = false;
        GravityOn(); DownForceOn();
        m_Animator.SetBool("ClimbGetUp", false);
        m_Animator.SetBool("Climb", false);
        ClimbInfoSender(identification, false);
        GetObstacleHeight(identification);
        m_Animator.SetBool("Cling", false);
        m_Rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
        m_Capsule.radius = 0.4f;
        if (m_Animator.GetFloat("Forward") > 0)
        {
            ActionClimbGetUp();
        }
        else
        {
            GravityAndDownForceOn();
        }
        startAlignToWall = false;
        m_Animator.SetBool("OnGround", true);
        m_Animator.SetBool("Pit", false);
        m_Animator.SetBool("Flying", false);
        ActionStateChanged(identification, (int)State.Normal);
    }

    public void Move(Vector3 move, bool crouch, bool action, bool slow)
    {
        FixSkew(action);
        move = transform.InverseTransformDirection(move);
        if (stairsEffect)
        {
            move = Vector3.ProjectOnPlane(move, m_GroundNormal);
        }
        CheckGroundStatus(move);
        CheckWallStatus();

        if (m_Animator.GetBool("Rotation"))
        {
            m_TurnAmount = Mathf.Atan2(move.x, move.z);
        }
        else
        {
            m_TurnAmount = Mathf.Atan2(move.x, move.z);
        }

        m_ForwardAmount = move.z;

        m_ForwardAmount = Mathf.Clamp(m_ForwardAmount, -1, 1);
        if (m_Animator.GetBool("Rotation")) ApplyExtraTurnRotation();

        if (m_Rigidbody.velocity.y < -DeathVelocity && isCanDeath)
        {
            DeathOn();
        }
        else
        {
            if (m_IsGrounded)
            {
                HandleGroundedMovement(crouch, action);
            }
            else
            {
                HandleAirborneMovement(action);
            }
        }

        if (alignToObstacleHeight)
        {
            _transform.position = Vector3.Lerp(_transform.position, JumpUpPositionObject.position, Time.deltaTime * alignBooster);
        }
        if (autoCrouch)
        {
            ScaleCapsuleForCrouching(crouch);
            PreventStandingInLowHeadroom();
            if (m_Rigidbody.useGravity)
            {
                CheckCrouch(m_Crouching);
            }
            m_Crouching_old = m_Crouching;

        }
        if (action)
        {
            CalculateAlignPosAndHandPos();
        }
        UpdateAnimator(move);
        oldVelocity = m_Rigidbody.velocity;
    }

    private void FixSkew(bool _action)
    {
        if (_action)
        {
            if (_transform.rotation.x != 0 || _transform.rotation.z != 0)
            {
                _transform.rotation = Quaternion.Euler(0f, _transform.rotation.eulerAngles.y, 0f);
            }
        }
    }

    public void AlternativeMove(float _h, float _v, float ratio_H_to_V, float deadZone, bool crouch, bool action, bool slow, Transform m_Cam)
    {
        if (GlobalControllerFR.Instance.State != GlobalControllerFR.GlobalControllerFRState.Normal)
        {
            m_Animator.SetFloat("Forward", 0);
            return;
        }

        FixSkew(action);
        Vector3 camForward;
        Vector3 move = Vector3.zero;
        h = _h;
        v = _v;
        if (m_Cam != null)
        {
            // calculate camera relative direction to move:
            camForward = Vector3.Scale(m_Cam.forward, new Vector3(1, 0, 1)).normalized;
            if (m_Animator.GetBool("Climb") || m_Animator.GetBool("Cling"))
            {
                if (Mathf.Abs(h) < deadZone) h = 0f;
                if (Mathf.Abs(v) < deadZone) v = 0f;
                move = v * camForward + h * m_Cam.right;
            }
            else
            {
                SmoothMovement(deadZone, ratio_H_to_V);
                if (v < -deadZone)
                {
                    if (h == 0) h = v;
                    move = h * m_Cam.right;
                }
                else
                {
                    move = v * camForward + h * m_Cam.right;
                }
            }
        }
        else
        {
            if (Mathf.Abs(h) < deadZone) h = 0f;
            if (Mathf.Abs(v) < deadZone) v = 0f;
            move = v * Vector3.forward + h * Vector3.right;
        }

        if (identification == Identification.Player)
        {
            if (h != 0)
                RotateChanged(h);
        }
        move = transform.InverseTransformDirection(move);
        if (stairsEffect)
        {
            move = Vector3.ProjectOnPlane(move, m_GroundNormal);
        }

        CheckGroundStatus(move);
        CheckWallStatus();

        if (m_Animator.GetBool("Rotation"))
        {
            m_TurnAmount = Mathf.Atan2(move.x, move.z);
        }
        else
        {
            m_TurnAmount = move.x;
        }
        m_ForwardAmount = move.z * m_forwardMultiply;

        DecrementForwardMultiply();
        if (m_Animator.GetBool("Rotation")) ApplyExtraTurnRotation();

        if (m_Rigidbody.velocity.y < -DeathVelocity && isCanDeath)
        {
            DeathOn();
        }
        else
        {
            if (m_IsGrounded)
            {
                HandleGroundedMovement(crouch, action);
            }
            else
            {
                HandleAirborneMovement(action);
            }
        }

        if (alignToObstacleHeight)
        {
            Debug.Log("Alter");
            _transform.localPosition = Vector3.Lerp(_transform.localPosition, JumpUpPositionObject.localPosition, Time.deltaTime * alignBooster);
        }

        ScaleCapsuleForCrouching(crouch);
        if (autoCrouch)
        {
            PreventStandingInLowHeadroom();
        }
        if (m_Rigidbody.useGravity)
        {
            CheckCrouch(m_Crouching);
        }

        UpdateAnimator(move);
        m_Crouching_old = m_Crouching;
        oldVelocity = m_Rigidbody.velocity;
    }

    private void SmoothMovement(float _deadZone, float _ratio_H_to_V)
    {
        float _ratio = 1;

        if (Mathf.Abs(h) < _deadZone)
        {
            h = 0f;
            if (v < -_deadZone)
            {
                _ratio = 0.01f;
            }
        }
        else
        if (Mathf.Abs(v) < _deadZone)
        {
            _ratio = 0.01f;
        }
        else
        {
            _ratio = Mathf.Abs(v) * _ratio_H_to_V;
        }

        if (v >= _deadZone)
        {
            v = (v - _deadZone) * (1 + _deadZone / (1 - _deadZone));
        }
        else if (v > -_deadZone && v < _deadZone)
        {
            v = 0;
        }
        h = h * Mathf.Abs(h) * _ratio;
    }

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
    void SaveVelocity()
    {
        Rigidbody[] rbds = m_Rig.GetComponentsInChildren<Rigidbody>();
        foreach (Rigidbody r in rbds)
        {
            r.velocity = oldVelocity;
            r.angularVelocity = oldAngularVelocity;
        }
    }
    void CheckCrouch(bool new_crouch)
    {
        if (m_Crouching_old != new_crouch)
        {
            CrouchingChanged(identification, new_crouch);
        }
    }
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
                if (Physics.SphereCast(crouchRay, m_Capsule.radius * k_Half, crouchRayLength, Physics.AllLayers, QueryTriggerInteraction.Ignore))
                {
                    m_Crouching = true;
                    return;
                }
            }
            m_Crouching = false;
        }
    }
    void PreventStandingInLowHeadroom()
    {

        // prevent standing up in crouch-only zones
        if (!m_Crouching)
        {
            Vector3 crouchRayOrigin = m_Rigidbody.position;
            Ray crouchRay = new Ray(crouchRayOrigin, Vector3.up);
            float crouchRayLength = m_CapsuleHeight * k_Half - m_Capsule.radius * k_Half;
            if (Physics.SphereCast(crouchRay, m_Capsule.radius * k_Half, crouchRayLength, Physics.AllLayers, QueryTriggerInteraction.Ignore))
            {
                m_Crouching = true;
            }
        }
    }

    void UpdateAnimator(Vector3 move)
    {
        m_Animator.SetBool("Crouch", m_Crouching);
        m_Animator.SetBool("OnGround", m_IsGrounded);
        m_Animator.SetFloat("SpeedY", m_Rigidbody.velocity.y, 0.1f, Time.deltaTime);
        m_Animator.SetFloat("SpeedZ", _transform.InverseTransformDirection(m_Rigidbody.velocity).z, 0.1f, Time.deltaTime);
        if (player)
        {
            m_Animator.SetFloat("Turn", Mathf.Lerp(m_Animator.GetFloat("Turn"), m_TurnAmount, Time.deltaTime));
            if (Luminosity.IO.InputManager.GetButton("Run", PlayerID.One))
            {
                tapForce = Mathf.Lerp(tapForce, 1f, Time.deltaTime * 0.5f);
                tapForce = Mathf.Clamp01(tapForce);
            }
            else
            {
                tapForce = Mathf.Lerp(tapForce, 0f, Time.deltaTime * 4f);
                tapForce = Mathf.Clamp01(tapForce);
            }
            m_Animator.SetFloat("Forward", tapForce * 5f);
            if (!m_IsGrounded) m_Animator.SetFloat("Jump", m_Rigidbody.velocity.y);
        }
        else
        {
            m_Animator.SetFloat("Forward", m_ForwardAmount, 0.1f, Time.deltaTime);
            m_Animator.SetFloat("Turn", m_TurnAmount, 0.1f, Time.deltaTime);
        }
        float runCycle = Mathf.Repeat(m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime + m_RunCycleLegOffset, 1);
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

    void HandleAirborneMovement(bool action)
    {
        // apply extra gravity from multiplier:
        if (!m_Animator.GetBool("Climb") && !m_Animator.GetBool("Cling"))
        {
            if (!GravityAndDownForce)
            {
                GravityAndDownForceOn();
            }
            Vector3 extraGravityForce = (Physics.gravity * m_GravityMultiplier) - Physics.gravity;
            m_Rigidbody.AddForce(extraGravityForce);
        }
        m_GroundCheckDistance = m_Rigidbody.velocity.y > -1f ? m_OrigGroundCheckDistance : 0.01f;
        if (action && ActionState == (int)State.Climb)
        {
            Action();
        }

    }

    void HandleGroundedMovement(bool crouch, bool action)
    {
        if (action && !crouch)
        {
            m_GroundCheckDistance = m_OrigGroundCheckDistance;
            if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Grounded") && (!m_Animator.GetBool("Flying")))
            {
                Action();
            }
            else
            if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Climber"))
            {
                Action();
            }

        }
    }

    void ApplyExtraTurnRotation()
    {
        float turnSpeed = Mathf.Lerp(m_StationaryTurnSpeed, m_MovingTurnSpeed, m_ForwardAmount);
        _transform.Rotate(0, m_TurnAmount * turnSpeed * Time.deltaTime, 0);
    }

    void OnAnimatorMove()
    {
        // we implement this function to override the default root motion.
        // this allows us to modify the positional speed before it's applied.
        if (DownForce)
        {
            if (m_IsGrounded && Time.deltaTime > 0)
            {
                Vector3 v = (m_Animator.deltaPosition * m_MoveSpeedMultiplier) / Time.deltaTime;
                v.y = m_Rigidbody.velocity.y * m_coefY;
                m_Rigidbody.velocity = v;
            }

            CorrectVelocity();
        }
        else
        {
            if (m_IsGrounded && Time.deltaTime > 0)
            {
                Vector3 v = (m_Animator.deltaPosition * m_MoveSpeedMultiplier) / Time.deltaTime;
                m_Rigidbody.velocity = v;
            }
        }

    }

    private bool AdditionalSphereCastCheckGround(float radius, float distance)
    {
        Vector3 startRaycast = _transform.position + Vector3.up * 0.5f + CorrectionVector;
        Ray localGroundChekRay = new Ray(startRaycast, Vector3.down);
        RaycastHit hitInfoCas;
        if (Physics.SphereCast(localGroundChekRay, radius, out hitInfoCas, distance, Physics.AllLayers, QueryTriggerInteraction.Ignore))
        {
            if (hitInfoCas.transform.tag != "Player")
            {
                if (DownForce)
                {
                    m_GroundNormal = hitInfoCas.normal;
                }
                IsGroundedOn();
                if (IsInvoking("IsGroundedOff"))
                {
                    CancelInvoke("IsGroundedOff");
                }
                return true;
            }
            else return false;
        }

        return false;
    }
    void CorrectVelocity()
    {

        if (!m_Animator.GetBool("Cling") && m_Animator.GetBool("Flying") && m_Animator.GetFloat("SpeedY") < -0.05f)
        {
            if (ifCollision)
            {
                m_Rigidbody.velocity = Vector3.up * m_Rigidbody.velocity.y * 1f;
            }
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        ifCollision = true;
    }
    void OnCollisionExit(Collision collision)
    {
        ifCollision = false;
    }

    void CheckClingToGrounded()
    {
        if (m_Animator.GetBool("Cling"))
        {
            DeActivateCling();
            GravityAndDownForceOn();
            SetParentPlatform(false);
        }
    }
    void CheckGroundStatus(Vector3 move)
    {
        // helper to visualise the ground check ray in the scene view
        Vector3 down = Vector3.down;
        float ray_length = 0.2f;

        Vector3 startRaycast = _transform.position + Vector3.up * 0.1f + CorrectionVector;
        Vector3 endRaycast = startRaycast + down * ray_length;

        Debug.DrawLine(startRaycast, endRaycast, Color.magenta);

        if (Physics.Raycast(
            startRaycast, down,
            ray_length,
            Physics.AllLayers, QueryTriggerInteraction.Ignore))
        {
            m_Animator.SetBool("Flying", false);
            CheckClingToGrounded();
        }
        else
        if (AdditionalSphereCastCheckGround(0.2f, 0.4f))
        {
            m_Animator.SetBool("Flying", false);
            CheckClingToGrounded();
        }
        else
        {
            m_Animator.SetBool("Flying", true);
        }

        if (m_Rigidbody.useGravity)
        {
            if (!m_Animator.GetBool("Climb") && !m_Animator.GetBool("Cling"))
            {
                RaycastHit hitInfo;
                if (Physics.Raycast(startRaycast, down, out hitInfo, m_GroundCheckDistance, Physics.AllLayers, QueryTriggerInteraction.Ignore))
                {
                    IsGroundedOn();
                    m_Animator.SetBool("isGround", true);
                    if (IsInvoking("IsGroundedOff"))
                    {
                        CancelInvoke("IsGroundedOff");
                    }

                }
                else
                {
                    m_Animator.SetBool("isGround", false);
                    bool isGround = AdditionalSphereCastCheckGround(0.3f, 0.4f);
                    if (isGround)
                        return;

                    if (m_IsGrounded && !IsInvoking("IsGroundedOff"))
                    {
                        Invoke("IsGroundedOff", 0.2f);
                    }
                }
            }

            if (m_IsGroundedOld != m_IsGrounded && !m_IsGroundedOld)
            {
                Run();
            }
        }

        if (m_Animator.GetBool("Climb") || m_Animator.GetBool("Cling"))
        {
            IsGroundedOn();
        }
        #if UNITY_EDITOR
        if (IsInvoking("IsGroundedOff"))
            Debug.DrawRay(startRaycast, down * ray_length, Color.green);
            else
                Debug.DrawRay(startRaycast, down * ray_length, Color.red);
        #endif
        m_IsGroundedOld = m_IsGrounded;
    }


    void CheckWallStatus()
    {

        // helper to visualise the ground check ray in the scene view

        float HeightCorrect = m_WallCheckHeight;
        if (m_Animator.GetBool("Cling")) HeightCorrect = 1.9f;

        Vector3 _forward = _transform.TransformDirection(Vector3.forward);
        Vector3 CorrectionVector = Vector3.down * CenterOfMassCorrection;
        Vector3 startRaycast = _transform.position + Vector3.up * HeightCorrect + CorrectionVector;
        Vector3 endRaycast = startRaycast + _forward * m_WallCheckDistance;

        Debug.DrawLine(startRaycast, endRaycast, Color.red);
        RaycastHit hitInfo;
        if (Physics.Raycast(startRaycast, _forward, out hitInfo, m_WallCheckDistance, Physics.AllLayers, QueryTriggerInteraction.Ignore))
        {
            if (!hitInfo.transform.CompareTag("ragdoll"))
            {

                hitpoint = hitInfo.point;
                hitnormal = hitInfo.normal;
                currentHitInfo = hitInfo;
                if (m_Animator.GetBool("Climb")) startAlignToWall = true;
                m_Animator.SetBool("wall", true);
            }
        }

        else
        {
            HeightCorrect = m_WallCheckHeightAdv;
            _forward = _transform.TransformDirection(Vector3.forward);
            CorrectionVector = Vector3.down * CenterOfMassCorrection;
            startRaycast = _transform.position + Vector3.up * HeightCorrect + CorrectionVector;
            endRaycast = startRaycast + _forward * m_WallCheckDistance;

            Debug.DrawLine(startRaycast, endRaycast, Color.yellow);
            if (Physics.Raycast(startRaycast, _forward, out hitInfo, m_WallCheckDistance, Physics.AllLayers, QueryTriggerInteraction.Ignore))
            {
                if (!hitInfo.transform.CompareTag("ragdoll"))
                {

                    hitpoint = hitInfo.point;
                    hitnormal = hitInfo.normal;
                    currentHitInfo = hitInfo;
                    if (m_Animator.GetBool("Climb")) startAlignToWall = true;
                    m_Animator.SetBool("wall", true);
                }
            }
            else m_Animator.SetBool("wall", false);
        }
        CheckAlign();
    }

    void CheckAlign()
    {
        if (startAlignToWall) if (m_Animator.GetBool("Climb")) AlignTransformToWall(true, 0, 2f); else AlignTransformToWall(true, -m_Capsule.radius, 13.00f);

        if (momentAlignToWall) { MomentAlignTransformToWall(); }
    }
    void AlignTransformToWall(bool AlignPosition, float offsetForward, float smoothCoef)
    {
        if (m_Animator.GetBool("Cling") || m_Animator.GetBool("Climb"))
        {
            _transform.rotation = Quaternion.Lerp(_transform.rotation, Quaternion.FromToRotation(-_transform.forward, hitnormal) * _transform.rotation, Time.deltaTime * smoothCoef);
            if (AlignPosition)
            {
                Vector3 _hitpoint = hitpoint;

                Vector3 _hitnormal = hitnormal;
                Vector3 _position = _transform.position;
                _position.x = Mathf.Lerp(_position.x, _hitpoint.x + _hitnormal.x * m_WallCorrectCoef + _hitnormal.x * offsetForward, Time.deltaTime * smoothCoef);
                _position.z = Mathf.Lerp(_position.z, _hitpoint.z + _hitnormal.z * m_WallCorrectCoef + _hitnormal.z * offsetForward, Time.deltaTime * smoothCoef);
                _transform.position = _position;
            }
        }
        else
        {
            _transform.rotation = Quaternion.Lerp(_transform.rotation, Quaternion.FromToRotation(-_transform.forward, hitnormalOnPressed) * _transform.rotation, Time.deltaTime * smoothCoef);
        }
    }
    void SetParentPlatform(bool _set)
    {
        if (_set)
        {
            if (currentHitInfo.transform != null && currentHitInfo.transform.CompareTag("Platform"))
                if (_transform.parent == null)
                    _transform.SetParent(currentHitInfo.transform.parent);
        }
        else
        {
            if (_transform.parent != null)
                _transform.SetParent(null);
        }

        Debug.Log("SetParentPlatform = " + _set);

    }

    void MomentAlignTransformToWall()
    {
        _transform.rotation = Quaternion.FromToRotation(-_transform.forward, hitnormal) * _transform.rotation;
    }

    void IsGroundedOff()
    {
        if (m_IsGrounded)
        {
            m_IsGrounded = false;
        }
    }

    void IsGroundedOn()
    {
        if (!m_IsGrounded)
        {
            m_IsGrounded = true;
        }
    }
    void RootMotionOn() { m_Animator.applyRootMotion = true; alignToObstacleHeight = false; }
    void RootMotionOff()
    {
        m_Animator.applyRootMotion = false;

        if (!m_Animator.GetBool("Cling"))
        {
            alignToObstacleHeight = true;
        }
        if (this.IKControl)
        {

            HandsPos = _transform.position + Vector3.up * (m_Animator.GetFloat("ObstacleHeight") - m_Capsule.height * 1.2f) + CorrectionVector + Vector3.up * 1.2f + _transform.forward * 0.4f;
            SetIK(identification, HandsPos, 1);
        }
    }
    void CalculateAlignPosAndHandPos()
    {
        alignPosition = _transform.localPosition + Vector3.up * (m_Animator.GetFloat("ObstacleHeight") - m_Capsule.height * .8f);
        if (this.IKControl)
        {
            HandsPos = alignPosition + CorrectionVector + Vector3.up * 1.2f + _transform.forward * 0.4f;
        }
    }
    void RootMotionOff2()
    {
        m_Animator.applyRootMotion = false;

        if (!m_Animator.GetBool("Cling"))
        {
            alignToObstacleHeight = true;
        }
        startAlignToWall = true;

        alignPosition = hitpointOnPressed;
        alignPosition.y = _transform.localPosition.y + obstcleHeight - m_Capsule.height * 1f;

        if (this.IKControl)
        {
            Vector3 handsPos = JumpUpPositionObject.position + CorrectionVector + Vector3.up * 1.2f + _transform.forward * 0.4f;
            SetIK(identification, handsPos, 1);
        }
    }
    void RootMotionOffCling()
    {
        if (!m_Animator.GetBool("Climb"))
        {
            m_Animator.applyRootMotion = false;
            alignToObstacleHeight = true;
            alignPosition = _transform.localPosition + Vector3.up * (m_Animator.GetFloat("ObstacleHeight") - m_Capsule.height * .7f);
        }
    }
    void IKOff()
    {
        if (this.IKControl)
        {
            IK_Off(identification);
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "ThereIsNoDeath")
        {
            isCanDeath = false;
            if (identification == Identification.Player)
            {
                LeapOfFaith();
            }
        }
    }
    void OnTriggerExit(Collider col)
    {
        if (col.tag == "ThereIsNoDeath")
        {
            isCanDeath = true;
        }
    }
    private void Resurrect()
    {
        m_Animator.enabled = true;
        m_Capsule.enabled = true;
        m_Rig.SetActive(false);
        m_Rigidbody.isKinematic = false;
        dead = false;
    }

    private void SetAnimatorParameter_Rotation(bool rotation)
    {
        m_Animator.SetBool("Rotation", rotation);
    }
    private void StateEvent_FallChanged(Animator animator, bool fall)
    {
        Debug.Log("StateEvent_FallChanged: fall = " + fall);
        if (animator.GetInstanceID() == m_Animator.GetInstanceID())
        {
            if (!m_Animator.GetBool("Cling"))
            {
                SetAnimatorParameter_Rotation(!fall);
                Debug.Log("SetAnimatorParameter_Rotation = " + !fall);
            }
        }
    }
    private void StateEvent_ClingChanged(Animator animator, bool cling)
    {
        Debug.Log("StateEvent_ClingChanged: Cling = " + cling);
        if (animator.GetInstanceID() == m_Animator.GetInstanceID())
        {
            SetAnimatorParameter_Rotation(!cling);
            Debug.Log("SetAnimatorParameter_Rotation = " + !cling);
        }
    }

    private void RotateTransform()
    {

        rotate180 = true;
        if (rotate180)
        {
            storageStep180 = 0f;
            StopAlignToWall();
            ModeDeActivate_Climb();
            m_Rigidbody.velocity = new Vector3(m_Rigidbody.velocity.x, m_JumpPower * 0.5f, m_JumpPower * 50f);
        }
    }

    void Update()
    {
        if (Input.GetKeyDown("6"))
        {
            RotateTransform();
        }
    }

    void CheckRotate180()
    {
        if (rotate180)
        {
            storageStep180 += 10f;

            _transform.Rotate(Vector3.up, 10f);

            if (storageStep180 >= 180f)
            {
                rotate180 = false;
            }
        }
    }
}
