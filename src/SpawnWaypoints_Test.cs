/*
 * Drops waypoint prefabs along the player's path and raises the static NewWayPoint event for each
 * one so other scripts can follow the trail. A self-rescheduling Invoke chain, started one second
 * after Awake, spawns a point each interval, and lastSpawnedWayPointPosition skips any spawn
 * within about 1.41 units of the previous one. ClimbInfoSender from ThirdPersonCharacter drives
 * the climb case: a climb start drops an acceleration waypoint at the player, and a climb end
 * restarts the timed chain, which stops itself while the player animator is in the Climber state.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpawnWaypoints_Test : MonoBehaviour
{
    public delegate void NewWayPointEvent(Transform _newWayPoint);
    /// <summary>
    /// Starts as an empty delegate, so raising the event needs no null check even when nothing has
    /// subscribed.
    /// </summary>
    public static event NewWayPointEvent NewWayPoint = delegate {};
    public Transform wayPointPrefab;
    public int speedSpawnWayPoint;

    public Transform playerTransform;
    public Transform enemyTransform;

    /// <summary>
    /// The far-off starting value makes the first distance check pass, so the first timed call
    /// always spawns unless the player is flying.
    /// </summary>
    Vector3 lastSpawnedWayPointPosition = new Vector3(1000, 1000, 1000);

    List<WayPoint> scriptsWayPoints = new List<WayPoint>();


    void Subscribe()
    {
       ThirdPersonCharacter.ClimbInfoSender += SpawnNewWayPointMandatory; 
    }
    void UnSubscribe()
    {
        ThirdPersonCharacter.ClimbInfoSender -= SpawnNewWayPointMandatory;
    }
    void OnEnable()
    {
        Subscribe();
    }
    void OnDisable()
    {
        UnSubscribe();
    }


    void Awake()
    {
        Init();
    }
    void Init()
    {
        // Objects tagged Player and Enemy must exist by Awake, or reading .transform on the
        // missing result throws.
        playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
        enemyTransform = GameObject.FindGameObjectWithTag("Enemy").transform;

        Invoke("SpawnNewWayPoint", 1f);
    }
	void Start () 
    {
		
	}
    /// <summary>
    /// Only the player's climb events count. A climb start places a waypoint at the exact player
    /// position and flags it for acceleration.
    /// </summary>
    void SpawnNewWayPointMandatory(Character.Identification ident, bool isClimbing)
    {
        if(ident != Character.Identification.Player)
            return;

            if(isClimbing)
            {
                Transform obj = Instantiate(wayPointPrefab, playerTransform.position, Quaternion.identity);

                NewWayPoint(obj);

                lastSpawnedWayPointPosition = obj.position;

                obj.GetComponent<WayPoint>().isAcceleration = true;
            }
            else
            {
                // Offsetting by Vector3.one gives a squared distance of 3, above the limit of 2,
                // so the following call spawns at once unless the animator is still in Climber.
                lastSpawnedWayPointPosition = playerTransform.position + Vector3.one;
                SpawnNewWayPoint();

                Debug.LogError("isClimber = " + Bank.instance.PlayerAnimator.GetCurrentAnimatorStateInfo(0).IsName("Climber"));
            } 
    }

    void SpawnNewWayPoint()
    {
        // Returning here schedules nothing, so the timed chain ends while climbing until the
        // climb-end handler calls in again.
        if (Bank.instance.PlayerAnimator.GetCurrentAnimatorStateInfo(0).IsName("Climber"))
            return;
        // The climb-end handler calls this directly, so any pending call is cancelled to keep only
        // one chain running.
        CancelInvoke("SpawnNewWayPoint");


        if(Vector3.SqrMagnitude(lastSpawnedWayPointPosition - playerTransform.position)  > 2f)
        {
            if (Bank.instance.PlayerAnimator.GetBool("Flying"))
            {
                // While flying no point is placed and the check retries at half the interval, for
                // example after 1 s when speedSpawnWayPoint is 2.
                Invoke("SpawnNewWayPoint", speedSpawnWayPoint * 0.5f);
                return;
            }

            // The point goes half a unit below the player's position.
            Transform obj = Instantiate(wayPointPrefab, playerTransform.position + Vector3.down * 0.5f, Quaternion.identity);

            if(obj)
                NewWayPoint(obj); 
            lastSpawnedWayPointPosition = obj.position;
        }


        // The chain stops once a controller exists and is not Normal. Only the climb-end handler
        // restarts it.
        if (GlobalControllerFR.Instance == null || GlobalControllerFR.Instance.State == GlobalControllerFR.GlobalControllerFRState.Normal)
            Invoke("SpawnNewWayPoint", speedSpawnWayPoint);
    }
}
