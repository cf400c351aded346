using UnityEngine;
using UnityEngine.AI;
using System;
using System.Collections.Generic;

[RequireComponent(typeof (ThirdPersonCharacter))]
[RequireComponent(typeof (FindObstacles))]
[RequireComponent(typeof (Animator))]
[RequireComponent(typeof (CapsuleCollider))]
[RequireComponent(typeof (Rigidbody))]
[RequireComponent(typeof (AudioSource))]
[RequireComponent(typeof(Footsteps))]
[RequireComponent(typeof(IKControl))]
[RequireComponent(typeof(CapsuleController))]
public class ThirdPersonAIControl : MonoBehaviour
{
    public delegate void IgnoreAllWayPointsEvent();
    public static event IgnoreAllWayPointsEvent IgnoreAllWayPoints = delegate { };
    public delegate void NextPointEvent(Vector3 _nextPoint);
    public static event NextPointEvent NextPointCheck = delegate { };
    public delegate void StuckEvent();
    public static event StuckEvent StuckCheck = delegate { };

    public enum Mode
    {
        Chase,
        Tutorial,
        Race, 
        NavMeshTest,
        NavMeshTest2
    }

    #region Variables
    private Character.Identification identification;
    private ThirdPersonCharacter m_Character; // A reference to the ThirdPersonCharacter on the object
    [Header("Bot mode:")]
    [SerializeField]
    private Mode CurrentMode = Mode.Chase;                   // current bot mode
    private Vector3 m_CamForward;             // The current forward direction of the camera
    private Vector3 m_Move;

    private bool m_Action;
    private bool m_crouch;
    private bool m_slow;
    private bool Active;
    private bool isMoving;
    private bool noAction;
    private bool isAcceleration;

    private Rigidbody m_rigidbody;
    private Animator m_animator;
    private Transform m_transform;
    [Header("Current WayPoint")]
    public Transform currentWayPoint;
    private Vector3 localDirection;

    [Header("Bot Preferences")]
    public float m_forwardMultiply;           // Bot accuracy
    bool isForwardMultiply;                   // Need for multiply timestap of bot 
    public bool NeedCheckLeader;              // Need check lead player and acceleration bot
    float distanceToPlayer;
    /// <summary>
    /// Added to the character's forward multiplier on each physics step the bot is behind.
    /// </summary>
    float coefEnemy = 0.005f;                 // Multiplier for accuracy per second of game

    public float distanceChasePlayer;                   // Distance for chasing enemy
    [Header("Preferences Chase Mode")]
    public float maxHeightDifference = 1f;              // Max height difference between bot and player

    public NavMeshAgent thisAgent;                      // reference; component NavMeshAgent
    Vector3 currentNextWayPoint;
    public Transform testPoint;

    public Transform botPoint;

    public bool isStairs;

    #endregion

    /// <summary>
    /// Subscribe on events
    /// </summary>
    private void Subscribe()
    {
        ThirdPersonCharacter.DeadOrAlive += ChangeAliveStatus;
        WayPoint.ActivateNextWayPoint += SetWayPoint;
        FREERUN_TUTOR.ActivateNextWayPoint += SetWayPoint;
        SpawnWaypoints_Test.NewWayPoint += FollowingObjectCheck;
        FREERUN_GAME.InstantiatePlayer += PlayerReady;
    }
    /// <summary>
    /// UnSubscribe on events
    /// </summary>
    private void UnSubscribe()
    {
        ThirdPersonCharacter.DeadOrAlive -= ChangeAliveStatus;
        WayPoint.ActivateNextWayPoint -= SetWayPoint;
        FREERUN_TUTOR.ActivateNextWayPoint -= SetWayPoint;
        SpawnWaypoints_Test.NewWayPoint -= FollowingObjectCheck;
        FREERUN_GAME.InstantiatePlayer -= PlayerReady;
    }
    private void OnEnable()
    {
        // The events are static, so handlers are removed on disable to stop calls into disabled
        // bots.
        Subscribe();
    }

    private void OnDisable()
    {
        UnSubscribe();
    }

    private bool isPlayerReady;
    private void PlayerReady(Transform _player)
    {
        isPlayerReady = true;
    }
    /// <summary>
    /// Linking identificator for current character and events
    /// </summary>
    private void InitIdentification()
    {
        identification = m_Character.identification;
    }

    // Use this for initialization
    void Start()
    {
        // Buffering must come first because InitForwardMultiply reads the animator; Active is set
        // last so FixedUpdate skips until references exist.
        Buffering();
        InitForwardMultiply();
        Active = true;
    }

    /// <summary>
    /// Save components when Start 
    /// </summary>
    void Buffering()
    {
        m_transform = transform;
        m_Character = GetComponent<ThirdPersonCharacter>();
        m_animator = GetComponent<Animator>();
        // Needs m_Character, so it follows the GetComponent above.
        InitIdentification();
        // In Chase mode an object tagged Player must exist, or this throws.
        CurrentWayPointToPlayer();
        if (GetComponent<NavMeshAgent>())
        {
            thisAgent = GetComponent<NavMeshAgent>();
            // Only set when a NavMeshAgent is present.
            normalSpeedAgent = thisAgent.speed;
        }
    }

    // Fixed update is called in sync with physics
    private void FixedUpdate()
    {
        if (!Active) return;// Death state
        // Adds coefEnemy on every physics step while behind; at 50 steps per second that is 0.25
        // per second.
        if (CheckPlayerLead()) AddForwardAmountMultiply(); // Add forward multiply if bot lead player
        m_Action = SetAction();     // set Action when need
        // Tutorial and Race have no case, so m_Move keeps its previous value.
        switch (CurrentMode)
        {
            case Mode.Chase:
                // read inputs
                m_Move = CalculateInputs();
                ChasePlayer();
                break;
            case Mode.NavMeshTest:

                if (thisAgent)
                    m_Move = CalculateInputsNavMesh();
                break;
            case Mode.NavMeshTest2:
                m_Move = CalculateInputsNavMesh2();
                break;
        }
        m_Character.Move(m_Move, m_crouch, m_Action, m_slow);
        // Action lasts one step only; CalculateInputsNavMesh2 may set it after SetAction and it
        // still reaches Move.
        m_Action = false;
    }
    /// <summary>
    /// Change status if player is dead or alive
    /// </summary>
    /// <param name="ident"></param>
    /// <param name="dead"></param>
    /// <param name="rig"></param>
    void ChangeAliveStatus(Character.Identification ident, bool dead, Transform rig)
    {
        // DeadOrAlive is static and shared by every character, so only events for this
        // identification count.
        if (ident == identification)
            Active = !dead;
    }

    /// <summary>
    /// Resurrected bot
    /// </summary>
    public void Resurrect()
    {
        Active = true;
    }
    /// <summary>
    /// Set next waypoint from UnityEvents
    /// </summary>
    /// <param name="waypoint">WayPoint</param>
    /// <param name="_forward">Changed forward multiplier</param>
    /// <param name="_NoAction">WayPoint"></param>
    void SetWayPoint(Transform waypoint, float _forward, bool _NoAction, bool _isAcceleration)
    {
        // WayPoint events are static, so every subscribed bot gets the same waypoint and settings.
        currentWayPoint = waypoint;
        m_forwardMultiply = _forward;
        noAction = _NoAction;
        isAcceleration = _isAcceleration;
    }
    /// <summary>
    /// calculate a movement vector by pointing in the correct direction.
    /// </summary>
    /// <returns></returns>
    Vector3 CalculateInputs()
    {
        float horizontal = 0;
        float vert = 0;
        // calculate movement vector by pointing in the correct direction
        if (currentWayPoint)
        {
            localDirection = m_transform.InverseTransformDirection(currentWayPoint.position - m_transform.position);// Find direction
            horizontal = localDirection.normalized.x;// find sideway direct
            if (isAcceleration)
            {
                vert = 1f;
            }
            else if (m_animator.GetBool("Climb")) vert = localDirection.normalized.y * m_forwardMultiply;
            else if (NeedCheckLeader)
                vert = CheckPlayerLead() ? 1f : localDirection.normalized.z * m_forwardMultiply;
            else
                vert = localDirection.normalized.z * m_forwardMultiply;
        }
        else
        {
            localDirection = m_transform.InverseTransformDirection(m_transform.position);
            horizontal = 0;
            vert = 0;
        }

        // Local x and z steer; the result is in world space for ThirdPersonCharacter.Move.
        return vert * transform.forward + horizontal * transform.right;
    }
    /// <summary>
    ///  There the same script like CalculateInputs, but using navMesh.path.corners
    /// </summary>
    /// <returns></returns>
    Vector3 CalculateInputsNavMesh()
    {
        float horizontal = 0;
        float vert = 0;
        // calculate movement vector by pointing in the correct direction
        if (thisAgent.path.corners.Length > 1)
        {
            // corners[0] is the agent's own position, so corners[1] is the next point to steer to;
            // with fewer than two corners the move is zero.
            if (currentNextWayPoint != thisAgent.path.corners[1]) currentNextWayPoint = thisAgent.path.corners[1];
            localDirection = m_transform.InverseTransformDirection(thisAgent.path.corners[1] - m_transform.position);// Find direction
            horizontal = localDirection.normalized.x;// find sideway direct

            if (isAcceleration)
            {
                vert = 1.0f;
            }
            else if (m_animator.GetBool("Climb")) vert = localDirection.normalized.y * m_forwardMultiply * 10f;
            else if (NeedCheckLeader)
                vert = CheckPlayerLead() ? 1f : localDirection.normalized.z * m_forwardMultiply;
            else
                vert = localDirection.normalized.z * m_forwardMultiply;
        }
        return vert * transform.forward + horizontal * transform.right;
    }

    public List<Vector3> listPoint = new List<Vector3>();
    public bool isEndPath = true;

    int currentStairsPoint;
    void ExitStairs(Animator _animator)
    {
    }

    float normalSpeedAgent;
    /// <summary>
    /// Setting Action from animation bot conditions 
    /// </summary>
    /// <returns></returns>
    bool SetAction()
    {
        if (noAction) return false;
        // Never acts while climbing or clinging. With ReadyToClimb it acts only on a wall;
        // otherwise a low-only or high-only obstacle acts, and low plus high needs Overcomable and
        // wall.
        if (!m_animator.GetBool("Climb") && !m_animator.GetBool("Cling"))
        {
            if (!m_animator.GetBool("ReadyToClimb"))
            {
                if (m_animator.GetBool("ObstacleHigh"))
                {
                    if (m_animator.GetBool("ObstacleLow"))
                    {
                        if (m_animator.GetBool("Overcomable") && m_animator.GetBool("wall"))
                        {
                            return true;
                        }
                        return false;
                    }
                    return true;
                }
                if (m_animator.GetBool("ObstacleLow")) return true;
                return false;
            }
            if (m_animator.GetBool("wall")) return true;
            return false;
        }
        return false;
    }
    /// <summary>
    /// Init Forward Multiply from first state in condition
    /// </summary>
    void InitForwardMultiply()
    {
        // True only when the controller name contains "v2"; the multiplier always restarts at 1.
        isForwardMultiply = (m_animator.runtimeAnimatorController.name.Contains("v2")) ? true : false;
        m_forwardMultiply = 1f;
    }
    /// <summary>
    /// Add for forward multiply * coefEnemy for increase AI
    /// </summary>
    void AddForwardAmountMultiply()
    {
        m_Character.IncrementForwardMultiply(coefEnemy);
    }
    /// <summary>
    /// Check lead Bot from Player
    /// </summary>
    /// <returns></returns>
    bool CheckPlayerLead()
    {
        if (Bank.instance)
        {
            // True when this bot is behind the leader along z, so lead checks mean falling behind.
            if (m_transform.position.z < Bank.instance.GetLeader(m_transform).position.z) return true;
            return false;
        }
        return false;
    }
    /// <summary>
    /// Check if current mode is Chase Mode, such as ChasePlayer
    /// </summary>
    void CurrentWayPointToPlayer()
    {
        if (CurrentMode == Mode.Chase)
            currentWayPoint = GameObject.FindGameObjectWithTag("Player").transform;
    }
    /// <summary>
    /// Setting current waypoint when active event NewWayPoint
    /// </summary>
    /// <param name="_transform"></param>
    void FollowingObjectCheck(Transform _transform)
    {
        // Replaces the target only while chasing the player; needs a non-null currentWayPoint.
        if (currentWayPoint.CompareTag("Player"))
            currentWayPoint = _transform;
    }

    /// <summary>
    /// in Chase Mode (DC) enemy trying to catching player if detect player.
    /// </summary>
    void ChasePlayer()
    {
        // Needs Bank.instance, at least one entry in Players and a non-null currentWayPoint.
        if (currentWayPoint != Bank.instance.Players[0])
        {
            float distanceToCurrentWayPoint = FindDistanceSqr(currentWayPoint.position);
            float distanceToPlayer = FindDistanceSqr(Bank.instance.Players[0].position);
            float heightDifference = Mathf.Abs(Bank.instance.Players[0].position.y - m_transform.position.y);
            // this.distanceToPlayer is the field, holding the player's squared distance from the
            // call above, not the local of the same name.
            if (distanceToCurrentWayPoint > this.distanceToPlayer)
            {
                if (heightDifference < maxHeightDifference)
                {
                    // The waypoint is farther than the player, so one clear ray is enough to
                    // switch to the player.
                    if (RaycastToPlayer(0.3f) || RaycastToPlayer(-0.3f))
                        SetBotWaypointToPlayer();
                }
            }
            else
            {
                // The waypoint is nearer, so both rays must hit and the player must be within 15
                // units (225 squared).
                if (RaycastToPlayer(0.3f) && RaycastToPlayer(-0.3f))
                {
                    if (distanceToPlayer < Sqr(15f))
                    {
                        if (heightDifference < maxHeightDifference)
                            SetBotWaypointToPlayer();
                    }
                }
            }
        }
    }
    float Sqr(float x)
    { return x * x; }
    /// <summary>
    /// If Detect, set current player to currentwaypoint, and invoke event IgnoreAllWayPoints.
    /// </summary>
    void SetBotWaypointToPlayer()
    {
        currentWayPoint = Bank.instance.Players[0];
        // The empty default delegate lets this be raised with no subscribers.
        IgnoreAllWayPoints();
    }
    
    /// <summary>
    /// Separate raycast from chaser. Inorder to scaling height ray.
    /// </summary>
    /// <param name="stepY">Higher ray</param>
    /// <returns>If contains player in sight.</returns>
    bool RaycastToPlayer(float stepY)
    {
        RaycastHit hit;
        Vector3 startPoint = m_transform.position;
        Vector3 endPoint = Bank.instance.Players[0].position;
        Vector3 direction = endPoint - startPoint;
        // Both start and direction are raised, so the ray ends 2 * stepY above the player's
        // position; with 0.3 it aims 0.6 higher.
        startPoint.y += stepY;
        direction.y += stepY;
        // The ray's length is the distanceToPlayer field, a squared distance set by
        // FindDistanceSqr.
        if (Physics.Raycast(startPoint, direction, out hit, distanceToPlayer, Physics.AllLayers, QueryTriggerInteraction.Ignore))
            return hit.transform.CompareTag("Player");
        return false;
    }
    /// <summary>
    /// Some distance for sight waypoint and chase
    /// </summary>
    /// <param name="_PositionObject"></param>
    /// <returns></returns>
    float FindDistanceSqr(Vector3 _PositionObject)
    {
        // Also stores the result in the distanceToPlayer field, so ChasePlayer and RaycastToPlayer
        // read whatever squared distance was measured last.
        return distanceToPlayer = Vector3.SqrMagnitude(m_transform.position - _PositionObject);
    }
    #region NavMesh
    public int currentListPoint;
    float timeToPoint;
    int secodStuck;
    /// <summary>
    /// Moving bot from second condition whith listPoint position for Raycast
    /// </summary>
    /// <returns></returns>
    Vector3 CalculateInputsNavMesh2()
    {
        float horizontal = 0;
        float vert = 0;
        if (listPoint.Count > 0)
        {
            if (currentNextWayPoint != listPoint[currentListPoint])
            {
                currentNextWayPoint = listPoint[currentListPoint];
                NextPointCheck(currentNextWayPoint + Vector3.up);
                // Time of switching to this point.
                timeToPoint = Time.timeSinceLevelLoad;
            }
        }
        else if (listPoint.Count == 0 && currentNextWayPoint == Vector3.zero)
        {
            currentNextWayPoint = transform.position;
        }

        // Points are measured from one unit below the transform, matching the one-unit lift sent
        // in NextPointCheck.
        localDirection = m_transform.InverseTransformDirection(currentNextWayPoint - (m_transform.position + Vector3.down));// Find direction
        if (!m_animator.GetBool("Climb"))
        {
            // Arrival is within a squared distance of 0.2, about 0.45 units.
            if ((currentNextWayPoint - (m_transform.position + Vector3.down)).sqrMagnitude < 0.2f)
            {
                if (currentListPoint < listPoint.Count - 1)
                    currentListPoint++;
                else if (currentListPoint == listPoint.Count - 1 || listPoint.Count == 0)
                {
                    // After the last point the list is emptied and the direction zeroed, so the
                    // bot stops.
                    currentListPoint = 0;
                    listPoint.Clear();
                    localDirection = Vector3.zero;
                }
            }

            if (isStairs) localDirection = Vector3.zero;
        }
        else if (Mathf.Abs(localDirection.y) < 0.1f)
        {
            m_Action = true;
            if (currentListPoint < listPoint.Count - 1)
                currentListPoint++;
        }
        horizontal = localDirection.normalized.x;// find sideway direct

        if (isAcceleration)
        {
            vert = 1f;
        }
        else if (m_animator.GetBool("Climb")) vert = localDirection.normalized.y * m_forwardMultiply * 10f;
        else if (NeedCheckLeader)
            vert = CheckPlayerLead() ? 1f : localDirection.normalized.z * m_forwardMultiply;
        else
            vert = localDirection.normalized.z * m_forwardMultiply;
        // Clinging always pushes full forward; with points left, speed is at least 0.8, and a
        // height gap over 2.3 within 10 units sideways and forward fixes it at 0.6.
        if (m_animator.GetBool("Cling"))
        {
            vert = 1f;
        }
        else if (!m_animator.GetBool("Climb") && listPoint.Count > 0)
        {
            if (Mathf.Abs(localDirection.y) > 2.3f)
            {
                if (Mathf.Abs(localDirection.x) < 10f && Mathf.Abs(localDirection.z) < 10f)
                {
                    vert = 0.6f;
                }
                else if (vert < 0.8f) vert = 0.8f;
            }
            else if (vert < 0.8f) vert = 0.8f;
        }
        return vert * transform.forward + horizontal * transform.right;
    }
    #endregion
}
