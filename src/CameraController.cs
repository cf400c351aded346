/*
 * Drives a third-person follow camera from a small state machine that runs every physics tick. The
 * camera never gets its pose written directly. State methods place a helper transform named
 * Helper_2 (cameraCorrection), and MoveCamera then eases the camera toward that helper. The
 * player's child Helper_1 (cameraEqualizer) is the resting pose the helper is reset or eased back
 * to. Static events from the player, action, fall, game and settings classes set flags such as
 * isMoving, isRotate and isFall. ActivateCameraMode turns those flags into a state, and
 * CameraObstruction raycasts from the hips to pull the helper in front of walls.
 */
using UnityEngine;

/// <summary>
/// The scene must contain an object named Helper_2, and the player must have a child named
/// Helper_1. The `.transform` and `.localPosition` reads in SetStartValues and PlayerInit need both
/// lookups to succeed.
/// </summary>
public class CameraController : MonoBehaviour
{
    #region Поля и класс для настроек камер в меню Settings
    /// <summary>
    /// Set mostly by event handlers. In MoveOnPoints and ShowItem, SelectState does no per-tick
    /// work, so the camera stays wherever it was last placed.
    /// </summary>
    public  CameraState state;
    [HeaderAttribute("Указываем тэги которые нужно игнорить")]
    public string[] ignorTags;
    [HeaderAttribute("Указываем слои которые нужно игнорить (указать номер слоя из испектора)")]
    public int[] ignorLayers;
    public enum CameraState
    {
        Normal, 
        Rotation,
        Wait,
        Death, 
        MoveOnPoints, 
        LookAt,
        ShowItem 
    }

    /// <summary>
    /// The Normal value is captured from Helper_1's local angles in PlayerInit. Total is what
    /// NormalizeCamera writes back onto Helper_1, and the Slide action zeroes its pitch (x).
    /// </summary>
    public Vector3 rotateCorrectionNormal = Vector3.zero;
    public Vector3 rotateCorrectionDive = Vector3.zero;
    public Vector3 rotateCorrectionTotal = Vector3.zero;

    /// <summary>
    /// ActivateAction and ActivateFall compare incoming animators to this one by instance ID, so
    /// both need PlayerInit to have run first.
    /// </summary>
    private Animator m_Animator;
    #endregion

    #region Переменные и токи отсечения  
    [HeaderAttribute("Расстояние от камеры до препятствия")]
    public float distanceToTheObstacle;//Регулятор тупо расстояния камеры до препятствия 
    #endregion

    #region Переменные трансформа
    /// <summary>
    /// hips is the first child of the character rig and is the origin of the obstruction ray.
    /// cameraCorrection is the pose the camera chases, and cameraEqualizer is the player's
    /// reference pose.
    /// </summary>
    private Transform cameraCorrection, hips, cameraEqualizer;
    public static Transform positionCorrection;
    #endregion

    #region Переменные для работы скрипта
   
    /// <summary>
    /// Cached in Awake so the per-tick code does not go through the transform property.
    /// </summary>
    private Transform thisTransform, target;
    private CapsuleCollider targetCollider;
    private bool isSlide = false;
    private bool isMoving, isCrouch, isRotate, isDeathCameraMove;
    /// <summary>
    /// True while the obstruction ray is blocked. It triples the easing speed in MoveCamera, and in
    /// the Wait state it freezes the ray origin at startRayCastObstacle.
    /// </summary>
    private bool isRoundingOutTheRaycast = false; //Проверка отсечения камеры
    private bool isFall = false;
    private bool isTurn = false;
    private bool isClimb = false;
    /// <summary>
    /// Raises the ray origin above the hips by r*(r - |collider center y|). For example, r = 1 with
    /// center y = 0.9 gives +0.1.
    /// </summary>
    public float raycastCorrectionVector;
    private float timeTurn = 0;
    #endregion

    #region Переменные для лейкаста
    private float tempDistance;
    private Vector3 tempPosition;
    /// <summary>
    /// Ray origin recorded at the first tick of an obstruction and reused while the idle orbit
    /// runs.
    /// </summary>
    private Vector3 startRayCastObstacle;
    private Vector3 startRayCast;
    #endregion

    #region Переменные и токи возвращения камеры в дефолтное состояние
    [HeaderAttribute("Настройки камеры при бездействии")]
    public float speedRotationIdle;//скорость вращения при бездействии
    /// <summary>
    /// Measured in Countdown calls, not seconds. See Countdown for the exact count.
    /// </summary>
    public float waitIdle;
    private float currentTimeIdle;
    private bool isCountdown;
    [HeaderAttribute("Настройки камеры в положении сидя")]
    public Vector3 offsetCrouch;
    [HeaderAttribute("Координаты при вращении")]
    public Vector3 offsetRotation;
    [HeaderAttribute("Настройка камеры при прыжках")]
    public Vector3 offsetJump;
    [HeaderAttribute("Настройка камеры при подкате")]
    public Vector3 offsetSlide;
    [HeaderAttribute("Настройка камеры нырянии")]
    public Vector3 offsetDive;
    /// <summary>
    /// offsetNormal and offsetRotation are overwritten in PlayerInit, and offsetWait too, so their
    /// inspector values only last until a player is bound.
    /// </summary>
    public Vector3 offsetNormal;
    public Vector3 offsetWait;

    public Vector3 offsetLookAt;
    #endregion

    #region Переменные для поворота камеры
    [HeaderAttribute("Настройки поворотов камеры")]
    public float sensitivity = 3f;
    /// <summary>
    /// SetStartValues forces this into the range 0 to 90.
    /// </summary>
    public float limitY = 80f;
    public float zoom = 0.25f;
    public float zoomMax = 10f;
    public float zoomMin = 3f;
    /// <summary>
    /// Yaw (X) and negated pitch (Y) in degrees. They are written to the helper as (-Y, X, 0) and
    /// read back from its local Euler angles after each snap.
    /// </summary>
    private float X = 0.01f;
    private float Y = 0.01f;
    public float smoothPosition = 5f;
    public float smoothRotation = 5f;
    bool isStart = true, isUserSetCamera = true;
    float deathTime = 0.8f;
    /// <summary>
    /// The inspector value captured in Awake. Settings multiply this value rather than the current
    /// sensitivity, so repeated changes do not compound.
    /// </summary>
    private float sensitivity_original;
    #endregion

    #region Переменные для тача
    [HeaderAttribute("ВЕКТОРА ДЛЯ КОРРЕКТИРОВКИ КАМЕРЫ ПРИ РАЗЛИЧНЫХ УСЛОВИЯХ")]

    public Vector3 offsetTotal = Vector3.zero;
    private Vector2 swipeVect = Vector2.zero; //для расчета плавного поворота

    [HeaderAttribute("Настройка swipe")]
    public float deadZone = 0.2f;
    public float minSwipe;
    public float swipeSpeedRotateX;
    public float swipeSpeedRotateY;
    private Vector2 swipeStartPos0 = Vector2.zero;
    private Vector2 swipeStartPos1 = Vector2.zero;
    private Vector2 swipeStartPosZoom = Vector2.zero;
    private Vector2 oldPosSwipe = Vector2.zero;
    #endregion Переменные для тача

    /// <summary>
    /// Read from the "ControlOption" preference. Values 0 and 2 steer yaw from the look axis, and
    /// any other value steers it from the Horizontal axis.
    /// </summary>
    private int controlType;
    private int invert = 1;

    private ActionEvents.Actions action;

    /// <summary>
    /// Target point for the LookAt state. timerLookAt holds the last time the camera was not yet
    /// aligned with the helper.
    /// </summary>
    public Vector3 pointLookeAt;
    private float timerLookAt;

    #region Старт функции
    /// <summary>
    /// Awake runs before OnEnable and Start, so the original sensitivity is stored before any
    /// settings event can scale it.
    /// </summary>
    void Awake()
    {
        thisTransform = transform;
        sensitivity_original = sensitivity;
        state = CameraState.Normal;
    }
    #endregion Старт функции

    #region Установления связи с классами событий

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps the static events from calling into a
    /// disabled or destroyed camera.
    /// </summary>
    private void OnEnable()
    {
        Subscribe();
    }

    private void OnDisable()
    {
        UnSubscribe();
    }

    /// <summary>
    /// Each += here must have a matching -= in UnSubscribe. Otherwise the static event keeps a
    /// reference to this component after it is disabled.
    /// </summary>
    void Subscribe()
    {
        ActionEvents.CorrectionCameraChecking += ActivateAction;
        ThirdPersonUserControl.PlayerMove += ActivateCamera_NormalMode;
        ThirdPersonUserControl.PlayerStop += ActivateStopMove;
        ThirdPersonUserControl.MoveV += MoveToNormalPosition;
        ThirdPersonCharacter.DeadOrAlive += ActivateCamera_DeathMode;
        StateEvent.FallChanged += ActivateFall;
        MoveOnPoints.NormalChanged += ActiveNormal;
        

        GlobalControllerFR.CheckControlType += ChangeControlType;
        FREERUN_GAME.ResurrectCheck += ActiveNormal;
        FREERUN_GAME.NormalCameraCheck += ActiveNormal2;
        FREERUN_TUTOR.NormalCameraCheck += ActiveNormal;

        BotGameControl.CameraLookAtCheck += LookAtPoint;
        BotGameControl.ViewBotCheck += ActiveShowItem;

        FREERUN_GAME.ViewPlayerInTheEndCheck += ActiveShowItem;

        DesktopSettings.CameraSensChanged += ChangeCameraSens;
        DesktopSettings.CameraInvertChanged += ChangeCameraInvert;

        FREERUN_GAME.InstantiatePlayer += PlayerInit;

    }
    void UnSubscribe()
    {
        ActionEvents.CorrectionCameraChecking -= ActivateAction;
        ThirdPersonUserControl.PlayerMove -= ActivateCamera_NormalMode;
        ThirdPersonUserControl.PlayerStop -= ActivateStopMove;
        ThirdPersonUserControl.MoveV -= MoveToNormalPosition;
        ThirdPersonCharacter.DeadOrAlive -= ActivateCamera_DeathMode;
        StateEvent.FallChanged -= ActivateFall;
        MoveOnPoints.NormalChanged -= ActiveNormal;


        GlobalControllerFR.CheckControlType -= ChangeControlType;
        FREERUN_GAME.ResurrectCheck -= ActiveNormal;
        FREERUN_GAME.NormalCameraCheck -= ActiveNormal2;
        FREERUN_TUTOR.NormalCameraCheck -= ActiveNormal;

        BotGameControl.CameraLookAtCheck -= LookAtPoint;
        BotGameControl.ViewBotCheck -= ActiveShowItem;

        FREERUN_GAME.ViewPlayerInTheEndCheck -= ActiveShowItem;

        DesktopSettings.CameraSensChanged -= ChangeCameraSens;
        DesktopSettings.CameraInvertChanged -= ChangeCameraInvert;

        FREERUN_GAME.InstantiatePlayer -= PlayerInit;

    }

    /// <summary>
    /// For example, an original value of 3 with cameraSens 1.5 gives 4.5.
    /// </summary>
    private void ChangeCameraSens()
    {
        sensitivity = sensitivity_original * DesktopSettings.cameraSens;
    }

    private void ChangeCameraInvert()
    {
        invert = DesktopSettings.cameraInvert;
        Debug.Log("Camera: invert = " + invert);
    }

    /// <summary>
    /// Applies the saved settings values with the same rules as the two change handlers above.
    /// </summary>
    private void InitParametersFromSettings()
    {
        invert = DesktopSettings.GetSavedCameraInvert();
        sensitivity = sensitivity_original * DesktopSettings.GetSavedCameraSens();
    }
    #endregion Установления связи с классами событий

    /// <summary>
    /// Start runs after OnEnable, so the player-spawn event can already bind a player before this
    /// first lookup.
    /// </summary>
    private void Start()
    {
        SetStartValues();
    }

    /// <summary>
    /// Full reset. It looks up the helper and the player again, rebinds, and returns to Normal with
    /// the idle countdown cancelled.
    /// </summary>
    void ActiveNormal()
    {
        isDeathCameraMove = false;
        SetStartValues();
        CountdownReset();
        state = CameraState.Normal;
    }

    /// <summary>
    /// Lighter reset than ActiveNormal. It snaps the helper onto Helper_1 without any lookups and
    /// reads the yaw back into X, so the next NormalView keeps this heading instead of jumping to
    /// the old X.
    /// </summary>
    void ActiveNormal2()
    {
        isDeathCameraMove = false;
        cameraCorrection.position = cameraEqualizer.position;
        cameraCorrection.forward = cameraEqualizer.forward;
        X = cameraCorrection.localEulerAngles.y;
        offsetTotal = offsetNormal;
        isMoving = true;
        isRotate = false;
        CountdownReset();
        state = CameraState.Normal;
    }

    /// <summary>
    /// For example, limitY = -120 becomes 120 and is then capped at 90. If no object is tagged
    /// Player yet, binding waits for the InstantiatePlayer event. X and Y are read from the helper
    /// last, so rotation starts from its current angles.
    /// </summary>
    void SetStartValues()
    {
        limitY = Mathf.Abs(limitY);
        if (limitY > 90)
        {
            limitY = 90;
        }
            
            cameraCorrection = GameObject.Find("Helper_2").transform;

            GameObject temp = GameObject.FindWithTag("Player");
            if (temp)
            {
                PlayerInit(temp.transform);
            }

            ActivateCameraMode();

            X = cameraCorrection.localEulerAngles.y;
            Y = -cameraCorrection.localEulerAngles.x;
            ChangeControlType();
    }

    /// <summary>
    /// The helper is first copied from Helper_1's pose. offsetTotal takes Helper_1's local z and
    /// keeps its own x and y, and that result becomes both the normal and the rotation offset.
    /// </summary>
    private void PlayerInit(Transform _transform)
    {
        target = _transform;

        m_Animator = target.GetComponent<Animator>();
        targetCollider = target.GetComponent<CapsuleCollider>();
        hips = target.GetComponent<ThirdPersonCharacter>().m_Rig.transform.GetChild(0);
        cameraEqualizer = target.Find("Helper_1");
        Debug.Log("target = " + target.name + " cameraEqualizer = " + cameraEqualizer);
        offsetTotal.z = cameraEqualizer.localPosition.z;

        offsetNormal = offsetTotal;
        offsetRotation = offsetNormal;
        offsetWait = cameraEqualizer.localPosition;

        rotateCorrectionTotal = cameraEqualizer.transform.localEulerAngles;
        rotateCorrectionNormal = cameraEqualizer.transform.localEulerAngles;

        // Needed when the spawn event fires before Start has looked up Helper_2.
        if (!cameraCorrection)
        {
            cameraCorrection = GameObject.Find("Helper_2").transform;
        }

        cameraCorrection.localPosition = cameraEqualizer.localPosition;
        cameraCorrection.forward = cameraEqualizer.forward;
    }

    void ChangeControlType()
    {
        // Defaults to 0, the look-axis scheme, when the preference is absent.
        controlType = PlayerPrefsHelper.GetInt("ControlOption", 0);
    }

    /// <summary>
    /// All camera motion runs at the physics rate, so every lerp in the component scales by
    /// fixedDeltaTime.
    /// </summary>
    void FixedUpdate()
    {
        SelectState();
    }

    /// <summary>
    /// Eases the helper toward a point 3 units along world left of Helper_1 at a factor of
    /// fixedDeltaTime*10 (0.2 with a 0.02 s step). The camera aims straight at the target and the
    /// yaw is read back.
    /// </summary>
    private void CameraAlignmentDuringSpread()
    {
        if (target)
        {
            cameraCorrection.position = Vector3.Lerp(cameraCorrection.position, cameraEqualizer.position + Vector3.left*3f, Time.fixedDeltaTime *10);
            cameraCorrection.forward = Vector3.Lerp(cameraCorrection.forward, cameraEqualizer.forward, Time.fixedDeltaTime *10);
            thisTransform.LookAt(target);
            X = cameraCorrection.localEulerAngles.y;
        }
    }
    
    /// <summary>
    /// No camera work happens per frame; all movement is driven from FixedUpdate.
    /// </summary>
    void Update()
    {
        ForTestOnUnity();
    }

    /// <summary>
    /// Any look input beyond the dead zone switches to Rotation once, because isRotate guards
    /// repeats, and cancels the idle countdown. Yaw then grows by axis*3 degrees per tick, so an
    /// axis value of 0.5 adds 1.5 degrees. While climbing, look input pins yaw to 180. Pitch Y is
    /// not changed here.
    /// </summary>
    void NewRotate()
    {
        if (Mathf.Abs(Luminosity.IO.InputManager.GetAxis("LookHorizontal", Luminosity.IO.PlayerID.One)) > deadZone ||
    Mathf.Abs(Luminosity.IO.InputManager.GetAxis("LookVertical", Luminosity.IO.PlayerID.One)) > deadZone)
        {
            if (!isRotate)
            {
                ActivateCamera_RotateMode(true);
                CountdownReset();
            }
        }
        //Камера через пкм
        if (controlType == 0 || controlType == 2)
        {
            if (Mathf.Abs(Luminosity.IO.InputManager.GetAxis("LookHorizontal", Luminosity.IO.PlayerID.One)) > deadZone)
            {
                if (!isClimb)
                {
                    X += Luminosity.IO.InputManager.GetAxis("LookHorizontal", Luminosity.IO.PlayerID.One) * 3;
                }
                else
                {
                    X = 180f;
                }
            }
        }
        else //камера через клавиши
        {
            if (Mathf.Abs(Luminosity.IO.InputManager.GetAxis("Horizontal", Luminosity.IO.PlayerID.One)) > deadZone)
            {
                if (!isClimb)
                {
                    X += Luminosity.IO.InputManager.GetAxis("Horizontal", Luminosity.IO.PlayerID.One) * 3;
                }
            }

        }

    }

    /// <summary>
    /// Order matters: NewRotate updates X before the view method writes the helper, and MoveCamera
    /// eases the camera last. Death runs MoveCamera before DeathView, so the camera follows the
    /// previous tick's aim.
    /// </summary>
    void SelectState()
    {
        switch (state)
        {
            case CameraState.Normal:
                {
                    NewRotate();
                    NormalView();
                    MoveCamera();
                }
                break;
            case CameraState.Rotation:
                {
                    NewRotate();
                    RotationView();
                    MoveCamera();
                }
                break;
            case CameraState.Wait:
                {
                    NewRotate();
                    IdelView();
                    MoveCamera();
                }
                break;
            case CameraState.Death:
                {
                    MoveCamera();
                    DeathView();
                }
                break;
            case CameraState.LookAt:
                {
                    cameraCorrection.LookAt(pointLookeAt);
                    CameraObstruction();
                    // For unit vectors the squared difference is 2 - 2cos θ, so below 0.1 means
                    // cos θ > 0.95, or about 18 degrees. Control returns to Rotation only after
                    // 0.5 s of continuous alignment, because every misaligned tick refreshes
                    // timerLookAt.
                    if (Vector3.SqrMagnitude(cameraCorrection.forward - thisTransform.forward) < 0.1f)
                    {
                        if (timerLookAt + 0.5f < Time.timeSinceLevelLoad)
                        {
                            cameraCorrection.position = cameraEqualizer.position;
                            cameraCorrection.forward = cameraEqualizer.forward;
                            X = cameraCorrection.localEulerAngles.y;
                            Y = -cameraCorrection.localEulerAngles.x;
                            state = CameraState.Rotation;
                            isRotate = true;
                            isMoving = false;
                        }

                    }
                    else
                    {
                        timerLookAt = Time.timeSinceLevelLoad;
                    }
                    MoveCamera();
                }
                break;
            case CameraState.MoveOnPoints:
                {
                    break;
                }
            case CameraState.ShowItem:
                { break; }

        }

    }

    /// <summary>
    /// Each tick covers fixedDeltaTime*smoothPosition of the remaining gap, which is 0.02*5 = 0.1
    /// at defaults. While obstructed or falling it covers three times that, 0.3. While falling, the
    /// helper aims one unit ahead of and below the target, and rotation is eased twice in the same
    /// tick.
    /// </summary>
    void MoveCamera()
    {
        if (isFall && state != CameraState.Death)
        {
            if (target)
            {
                cameraCorrection.LookAt(target.position + target.forward + Vector3.down);
            }
            thisTransform.forward = Vector3.Lerp(thisTransform.forward, cameraCorrection.forward, Time.fixedDeltaTime * smoothRotation);
        }
        if (isRoundingOutTheRaycast || isFall)
        {
            thisTransform.position = Vector3.Lerp(thisTransform.position, cameraCorrection.position, Time.fixedDeltaTime * smoothPosition * 3);
            thisTransform.forward = Vector3.Lerp(thisTransform.forward, cameraCorrection.forward, Time.fixedDeltaTime * smoothRotation * 3);
        }
        else
        {
            thisTransform.position = Vector3.Lerp(thisTransform.position, cameraCorrection.position, Time.fixedDeltaTime * smoothPosition);
            thisTransform.forward = Vector3.Lerp(thisTransform.forward, cameraCorrection.forward, Time.fixedDeltaTime * smoothRotation);
        }
    }

    void ForTestOnUnity()
    {
    }

    #region Метод для расчета вращения камеры
    /// <summary>
    /// A touch counts only on the right two-thirds of the screen, or the left two-thirds when
    /// left-handed. For a width of 1080, integer division gives x &gt; 360, or x &lt; 720 for
    /// left-handed. On Moved, yaw becomes the helper's current yaw plus the x change since the last
    /// event times swipeSpeedRotateX, and the start point advances each event.
    /// </summary>
    public void SwipeControl()
    {
        if (Input.touchCount > 0)
        {
            Touch touch = Input.touches[0];
            //Right
            if ((!PlayerPrefsHelper.GetBool("isLeftHanded") && touch.position.x > Screen.width / 3) || (PlayerPrefsHelper.GetBool("isLeftHanded") && touch.position.x < (Screen.width / 3) * 2))
            {
                switch (touch.phase)
                {
                    case TouchPhase.Began:
                        swipeStartPos0 = touch.position;
                        CountdownReset();

                        break;
                    case TouchPhase.Moved:

                        // Swipe rotation is skipped while the player is moving.
                        if (!isMoving) //Условие на длительное движения пальца по экрану, чтобы не срабатывала перезарядка камеры
                        {

                            if (Mathf.Abs(touch.position.x) >= minSwipe)
                            {
                                ActivateCamera_RotateMode(true);
                                X = cameraCorrection.localEulerAngles.y + (touch.position.x - swipeStartPos0.x) * swipeSpeedRotateX;
                            }
                            swipeStartPos0 = touch.position;
                        }
                        break;
                    case TouchPhase.Ended:
                        // Lifting the finger clears isRotate, so ActivateCameraMode can return to
                        // Normal if the player is moving.
                        ActivateCamera_RotateMode(false);
                        break;
                }
            }

            // With two fingers, the second touch steers yaw the same way, and each finger's Began
            // position is also stored in swipeStartPosZoom.
            if (Input.touchCount == 2)
            {
                //Right

                Touch touch1 = Input.touches[1];

                if ((!PlayerPrefsHelper.GetBool("isLeftHanded") && touch1.position.x > Screen.width / 3) || (PlayerPrefsHelper.GetBool("isLeftHanded") && touch1.position.x < (Screen.width / 3) * 2))
                {
                    switch (touch1.phase)
                    {
                        case TouchPhase.Began:
                            swipeStartPos1 = touch1.position;
                            swipeStartPosZoom = touch1.position;
                            CountdownReset();

                            break;
                        case TouchPhase.Moved:

                            if (Mathf.Abs(touch1.position.x) >= minSwipe)
                            {
                                X = cameraCorrection.localEulerAngles.y + (touch1.position.x - swipeStartPos1.x) * swipeSpeedRotateX;
                                ActivateCamera_RotateMode(true);
                            }
                            swipeStartPos1 = touch1.position;

                            break;
                        case TouchPhase.Ended:
                            ActivateCamera_RotateMode(false);
                            break;
                    }
                }
                if ((!PlayerPrefsHelper.GetBool("isLeftHanded") && touch.position.x > Screen.width / 3) || (PlayerPrefsHelper.GetBool("isLeftHanded") && touch.position.x < (Screen.width / 3) * 2))
                {
                    switch (touch.phase)
                    {
                        case TouchPhase.Began:
                            swipeStartPos0 = touch.position;
                            swipeStartPosZoom = touch.position;
                            CountdownReset();

                            break;
                        case TouchPhase.Moved:

                            if (Mathf.Abs(touch.position.x) >= minSwipe)
                            {
                                X = cameraCorrection.localEulerAngles.y + (touch.position.x - swipeStartPos0.x) * swipeSpeedRotateX;
                                ActivateCamera_RotateMode(true);
                            }
                            swipeStartPos0 = touch.position;
                            break;
                        case TouchPhase.Ended:
                            ActivateCamera_RotateMode(false);
                            break;
                    }
                }
            }
        }
    }
    #endregion Метод для расчета вращения камеры

    /// <summary>
    /// Normal mode only applies the stored yaw and pitch and then resolves obstruction, keeping
    /// whatever offsetTotal the last action set.
    /// </summary>
    void NormalView()
    {
        NewCorrectionPosition();
        CameraObstruction();
    }

    /// <summary>
    /// Returns until a player is bound, because hips is unset before then. The helper is first
    /// placed at the unobstructed offset, then a ray is cast toward it across all layers, ignoring
    /// triggers. The ray length uses only |offsetTotal.z| + 0.01. For example, an offset of (0, 1,
    /// -4) gives 4.01, while the helper is about 4.12 away.
    /// </summary>
    void CameraObstruction()
    {
        if (!hips)
        {
            return;
        }
        RaycastHit hit;
        tempPosition.x = hips.position.x;
        tempPosition.y = hips.position.y + raycastCorrectionVector*(raycastCorrectionVector- Mathf.Abs(targetCollider.center.y));//плюс типо погрешность
        tempPosition.z = hips.position.z;

        // Keeps the ray origin fixed while the idle orbit runs against a wall, so the orbit is not
        // measured from a moving hips point.
        if (isRoundingOutTheRaycast && state == CameraState.Wait)
        {
            tempPosition = startRayCastObstacle;
        }
        // While falling, the ray starts one unit above the target's position instead of at the
        // hips.
        if (isFall)
        {
            tempPosition = target.position + Vector3.up;
        }

        startRayCast = tempPosition;
        cameraCorrection.position = (cameraCorrection.localRotation * offsetTotal) + startRayCast;
        Vector3 dir = cameraCorrection.position - startRayCast;
        if (Physics.Raycast(startRayCast, dir, out hit, Mathf.Abs(offsetTotal.z) + 0.01f, ~0, QueryTriggerInteraction.Ignore))
        {

            // An ignored hit returns before the flag is updated, so isRoundingOutTheRaycast keeps
            // its previous value.
            for (int i = 0; i < ignorTags.Length; i++)
            {
                if (hit.transform.tag == ignorTags[i])
                { return; }
            }

            for (int i = 0; i < ignorLayers.Length; i++)
            {
                if (hit.transform.gameObject.layer == ignorLayers[i])
                { return; }
            }

            cameraCorrection.position = hit.point + hit.normal.normalized * distanceToTheObstacle;
            // Only the first blocked tick records the origin, so startRayCastObstacle stays fixed
            // for the whole obstruction.
            if (!isRoundingOutTheRaycast)
            {
                isRoundingOutTheRaycast = true;
                startRayCastObstacle = startRayCast;
            }
        }
        else if (isRoundingOutTheRaycast)
        {
            isRoundingOutTheRaycast = false;
        }

    }

    /// <summary>
    /// Rotation mode always uses offsetRotation, so any action offset set earlier is replaced while
    /// the player rotates the camera.
    /// </summary>
    void RotationView()
    {
        offsetTotal = offsetRotation;
        RotationCamera();

        CameraObstruction();
    }

    void RotationCamera()
    {
        cameraCorrection.localEulerAngles = new Vector3(-Y, X, 0f);
    }
    #region Метод зума камеры нужен в редакторе для проверки отсечения камеры
    /// <summary>
    /// Clamps the rotation distance to the range -zoomMax to -zoomMin. At the defaults, -12 becomes
    /// -10 and -1 becomes -3. The result is mirrored into offsetNormal.
    /// </summary>
    void Zoom()
    {
        offsetRotation.z = Mathf.Clamp(offsetRotation.z, -Mathf.Abs(zoomMax), -Mathf.Abs(zoomMin));
        offsetNormal.z = offsetRotation.z;
    }

    #endregion
    /// <summary>
    /// Advances yaw from the helper's current angle. Time.deltaTime equals fixedDeltaTime inside
    /// FixedUpdate, so at 0.02 with speed 10 and sensitivity 3 this adds 0.6 degrees per tick.
    /// </summary>
    void IdelView()
    {
        X = cameraCorrection.localEulerAngles.y + Time.deltaTime * speedRotationIdle * sensitivity;
        cameraCorrection.localEulerAngles = new Vector3(-Y, X, 0f);
        CameraObstruction();
    }

    void NewCorrectionPosition()
    {
        cameraCorrection.localEulerAngles = new Vector3(-Y, X, 0f);
    }

    /// <summary>
    /// Uses the hips field bound in PlayerInit, not the transform passed with the death event.
    /// </summary>
    void DeathView()
    {
        cameraCorrection.LookAt(hips);
        
    }

    /// <summary>
    /// Events for characters other than the player are ignored. isDeathCameraMove blocks
    /// MoveToNormalPosition until ActiveNormal or ActiveNormal2 clears it.
    /// </summary>
    void ActivateCamera_DeathMode(Character.Identification ident, bool death, Transform hips)
    {
        if (ident != Character.Identification.Player)
        {
            return;
        }
        state = CameraState.Death;
        isDeathCameraMove = true;
        cameraCorrection.LookAt(hips.position);
    }

    /// <summary>
    /// Scripted states (Death, MoveOnPoints, LookAt and ShowItem) are never overridden here.
    /// Otherwise rotation wins over movement, and with neither flag set the state stays as it was.
    /// </summary>
    void ActivateCameraMode()
    {
        if (state == CameraState.Death || state == CameraState.MoveOnPoints || state == CameraState.LookAt || state == CameraState.ShowItem)
        {
            return;
        }
        if (isRotate)
        {
            state = CameraState.Rotation;
            CountdownReset();
            return;
        }
        if (isMoving )
        {
            state = CameraState.Normal;
            offsetTotal = offsetNormal;
            CountdownReset();
            return;
        }

    }

    /// <summary>
    /// The int argument is not used; the event only signals that the player started moving.
    /// </summary>
    void ActivateCamera_NormalMode(int empty)
    {
        isMoving = true;
        ActivateCameraMode();
    }

    /// <summary>
    /// Only events from this player's animator are applied. Each action sets the offset used by the
    /// view methods, and Crouch, Slide, Climb and the default case also snap the helper back to
    /// Helper_1. The obstruction flag is cleared so the next tick recomputes the ray origin and
    /// uses normal easing.
    /// </summary>
    void ActivateAction(Animator _animator, ActionEvents.Actions _action)
    {
        if (_animator.GetInstanceID() != m_Animator.GetInstanceID())
        {
            return;
        }
        action = _action;
        isSlide = false;
        switch (action)
        {
            // Resets only the pitch part of the rotation correction and does not snap the helper.
            case ActionEvents.Actions.Normal:
                offsetTotal = offsetNormal;
                rotateCorrectionTotal.x = rotateCorrectionNormal.x;
                isClimb = false;
                break;
            // Dive leaves the current offset and rotation correction unchanged.
            case ActionEvents.Actions.Dive:
                break;
            case ActionEvents.Actions.Crouch:
                offsetTotal = offsetCrouch;
                NormalizeCamera();
                break;
            case ActionEvents.Actions.Jump:
                offsetTotal = offsetJump;
                break;
            case ActionEvents.Actions.Slide:
                offsetTotal = offsetSlide;
                rotateCorrectionTotal.x = 0;
                isSlide = true;
                NormalizeCamera();
                break;
            case ActionEvents.Actions.Climb:
                isClimb = true;
                NormalizeCamera();
                break;
            default:
                offsetTotal = offsetNormal;
                rotateCorrectionTotal = rotateCorrectionNormal;
                isClimb = false;
                NormalizeCamera();
                break;
        }
        if (isRoundingOutTheRaycast)
        {
            isRoundingOutTheRaycast = false;
        }

    }

    /// <summary>
    /// Writes the corrected angles onto Helper_1 first, so the helper copies the updated forward,
    /// then reads the yaw back into X.
    /// </summary>
    void NormalizeCamera()
    {
        if (cameraEqualizer.localEulerAngles != rotateCorrectionTotal)
        {
            cameraEqualizer.localEulerAngles = rotateCorrectionTotal;
        }
        cameraCorrection.localPosition = cameraEqualizer.localPosition;
        cameraCorrection.forward = cameraEqualizer.forward;
        X = cameraCorrection.localEulerAngles.y;
    }

    /// <summary>
    /// Called from the MoveV event. It eases the helper toward Helper_1 by fixedDeltaTime*10 of the
    /// gap (0.2 with a 0.02 s step). It is skipped while the player rotates the camera or the death
    /// camera runs.
    /// </summary>
    void MoveToNormalPosition()
    {
        if (!isRotate && !isDeathCameraMove)
        {
            cameraCorrection.position = Vector3.Lerp(cameraCorrection.position, cameraEqualizer.position, Time.fixedDeltaTime *10);
            cameraCorrection.forward = Vector3.Lerp(cameraCorrection.forward, cameraEqualizer.forward, Time.fixedDeltaTime *10);
            X = cameraCorrection.localEulerAngles.y;
        }

    }
    /// <summary>
    /// Only the bound player's falls count. isFall changes the ray origin and the easing in
    /// MoveCamera.
    /// </summary>
    void ActivateFall(Animator animator, bool _active)
    {
        if (animator.GetInstanceID() == m_Animator.GetInstanceID())
        {
            isFall = _active;
        }
    }

    void ActivateStopMove()
    {
        isMoving = false;
        ActivateCameraMode();
    }

    void ActivateCamera_RotateMode(bool _active)
    {
        isRotate = _active;
        ActivateCameraMode();
    }
    
    /// <summary>
    /// The first call starts the count. With waitIdle = 5, calls one to four raise currentTimeIdle
    /// from 0 to 4, and the fifth call applies the camera mode and cancels the repeating invoke.
    /// </summary>
    void Countdown()
    {
        if (!isCountdown)
        {
            isCountdown = true;
            currentTimeIdle = 0;
        }

        if (currentTimeIdle < waitIdle - 1)
        {
            currentTimeIdle++;
        }
        else
        {
            ActivateCameraMode();
            CancelInvoke("Countdown");
        }
    }

    /// <summary>
    /// Has no effect when no countdown is running, so it can be called on every input event.
    /// </summary>
    void CountdownReset()
    {
        if (isCountdown)
        {
            currentTimeIdle = 0;
            isCountdown = false;
            CancelInvoke("Countdown");
        }
    }

    /// <summary>
    /// Always snaps to Helper_1 first. A zero point means no target: the camera jumps straight onto
    /// the helper in Rotation mode. Otherwise it enters LookAt with the look-at offset added to the
    /// normal offset.
    /// </summary>
    void LookAtPoint(Vector3 _point)
    {
        ActiveNormal2();
        if (_point == Vector3.zero)
        {
            state = CameraState.Rotation;
            isRotate = true;
            isMoving = false;
            thisTransform.position = cameraCorrection.position;
            thisTransform.forward = cameraCorrection.forward;
            X = cameraCorrection.localEulerAngles.y;
            Y = -cameraCorrection.localEulerAngles.x;
        }
        else
        {
            state = CameraState.LookAt;
            offsetTotal = offsetNormal + offsetLookAt;
            this.pointLookeAt = _point;
        }
    }

    /// <summary>
    /// For a bot, the camera is put 3 units in front of and 0.5 above the transform, facing it.
    /// Otherwise it takes the transform's rotation and steps back by the constant minus the
    /// display's width-to-height ratio. For example, 1024x768 gives 1.333, so the camera moves
    /// about 0.444 back.
    /// </summary>
    void ActiveShowItem(Transform _transform, bool isBot)
    {
        state = CameraState.ShowItem;
        if (isBot)
        {
            thisTransform.position = _transform.position + _transform.forward * 3 + Vector3.up * 0.5f;
            thisTransform.LookAt(_transform.position);
        }
        else
        {
            thisTransform.position = _transform.position - _transform.forward * (1.7777777777777777777777777777778f - (Screen.currentResolution.width / (float)Screen.currentResolution.height));
            thisTransform.rotation = _transform.rotation;
        }

    }
}
