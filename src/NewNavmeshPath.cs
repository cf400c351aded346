/*
 * Plans a route for a bot. This object's NavMeshAgent is moved to a start point and aimed at a
 * target, and Update polls its path through NewFind. A complete path is copied into
 * aiControl.listPoint and marked with testPoint instances. A partial path raises
 * FindAlternativePathCheck so IntermediatePoint objects look for a reachable detour. The first one
 * to answer becomes the new target, and its own path is kept in intermediatePath and appended
 * after the path to it. In random mode the target is drawn from POINTS_ACTIVE, and stuck reports
 * from ThirdPersonAIControl restart planning from the player's position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityStandardAssets.Utility;

public class NewNavmeshPath : MonoBehaviour
{
    /// <summary>
    /// Set in Init to the last instance whose Awake ran; NewPointToBot checks it before
    /// broadcasting.
    /// </summary>
    public static NewNavmeshPath instance;
    private NavMeshAgent agent;
    private Transform thisTransform;
    public Transform player;
    public Transform target;
    public Transform testPoint;


    public ThirdPersonAIControl aiControl;

    private float timeStartPath;

    /// <summary>
    /// Toggled by ActiveCamera and switched on by NewPath once a route is built.
    /// </summary>
    public GameObject Camera;


    // Random Test MOD
    private int curentRandomPoint;
    private int currentCheckPoint;
    private int currentRound;
    public Text textPoint;
    public Text textRound;
    public Text textPreviousPoint;
    public Text textNextPoint;
    public Text textNotFoundPath;
    /// <summary>
    /// Init sets this to true, so random checkpoint mode starts on.
    /// </summary>
    public bool isActiveRandomMode;
    int numberStuck;

    public delegate void FindAlternativePathEvent(Transform _target);
    /// <summary>
    /// Raised with the current target when the path is only partial; IntermediatePoint objects
    /// answer by testing their own path to it.
    /// </summary>
    public static event FindAlternativePathEvent FindAlternativePathCheck = (_target) => {};

    public delegate void PathFoundEvent();
    /// <summary>
    /// Raised after a detour is accepted so each subscribed IntermediatePoint resets through
    /// ClearPath.
    /// </summary>
    public static event PathFoundEvent PathFoundCheck = () => {};

    public delegate void ClearIntermediatePathEvent();
    public static event ClearIntermediatePathEvent ClearIntermediatePathCheck = () => {};



    /// <summary>
    /// testPoint instances marking the planned corners; DestroyBalls removes them before each new
    /// plan.
    /// </summary>
    List<GameObject> listPoint = new List<GameObject>();

    /// <summary>
    /// False while a plan is pending; Update calls NewFind every frame until a result sets it back
    /// to true.
    /// </summary>
    bool isNewPath = true;


    /// <summary>
    /// Corners of the accepted detour, stored in reverse; NewPath appends them after the path to
    /// the intermediate point.
    /// </summary>
    List<Vector3> intermediatePath = new List<Vector3>();
    /// <summary>
    /// Start position for the next plan, fed by ThirdPersonAIControl; Vector3.zero means none, so
    /// NewWayPoint falls back to the player.
    /// </summary>
    Vector3 nextBotPoint = Vector3.zero;





    /// <summary>
    /// All checkpoints for random mode; POINTS_ACTIVE holds those not yet collected this round.
    /// </summary>
    public List<Transform> POINTS = new List<Transform>();
    public List<Transform> POINTS_ACTIVE = new List<Transform>();



    private void Awake()
    {
        Init();
    }
    private void OnEnable()
    {
        Subscribe ();
    }
    private void OnDisable()
    {
        UnSubscribe ();
    }

        

    private void Subscribe()
    {
        IntermediatePoint.IntermediatePointCheck += NewPathAlternativ;
        ThirdPersonAIControl.NextPointCheck += WriteNextBotPoint;
        ThirdPersonAIControl.StuckCheck += FindNewPathIfStuck;
    }
    private void UnSubscribe()
    {
        IntermediatePoint.IntermediatePointCheck -= NewPathAlternativ;
        ThirdPersonAIControl.NextPointCheck -= WriteNextBotPoint;
        ThirdPersonAIControl.StuckCheck -= FindNewPathIfStuck;
    }






    private void Init()
    {
        isActiveRandomMode = true;
        instance = this;

        if (GetComponent<NavMeshAgent>())
        {
            agent = GetComponent<NavMeshAgent>();
        }
        thisTransform = transform;


        // RandomPoint must run before ViewText, which reads target.name.
        if(isActiveRandomMode){
            AddPoint();
            RandomPoint();
            ViewText();
        }

        
    }

    /// <summary>
    /// Copies POINTS into POINTS_ACTIVE and hides each copy's collider and renderer. Indexing
    /// POINTS_ACTIVE[i] alongside POINTS[i] relies on POINTS_ACTIVE being empty when this runs.
    /// </summary>
    void AddPoint(){
        for(int i=0; i < POINTS.Count; i++){
            POINTS_ACTIVE.Add(POINTS[i]);
            POINTS_ACTIVE[i].GetComponent<Collider>().enabled = false;
            POINTS_ACTIVE[i].GetComponent<MeshRenderer>().enabled = false;
            POINTS_ACTIVE[i].gameObject.SetActive(true);
        }
    }




    // Update is called once per frame
    void Update()
    {
        // Re-aims every frame so the agent's path follows a moving target.
        if(target && agent){
            agent.SetDestination(target.position);
        }
        if(!isNewPath){
            NewFind();
        }
        
    }

    /// <summary>
    /// Decides by end-point distance rather than path status: with more than two corners the path
    /// is built when its end lies within 1 unit of the target, and otherwise a detour is requested.
    /// </summary>
    void OldFind(){
        Debug.LogError("agent.path.corners.Length = " + agent.path.corners.Length);

        if(agent.path.corners.Length > 2){
            if((target.position - agent.path.corners[agent.path.corners.Length - 1]).sqrMagnitude < 1){
                NewPath();
            } else {
                FindAlternativePathCheck.Invoke(target);
                Debug.LogError("FindAlternativePathCheck");
            }
            
            isNewPath = true;
        } else {
            if((target.position - agent.path.corners[agent.path.corners.Length - 1]).sqrMagnitude < 1){
                NewPath();
            }
            Debug.LogError("Wait find path");
        }
    }

    /// <summary>
    /// Acts on the agent's current path. With more than two corners, a complete status builds the
    /// route and a partial one asks IntermediatePoints for a detour. An invalid status leaves
    /// isNewPath false, so polling continues. With two corners, a path ending within 1 unit of the
    /// target (squared distance below 1) is built, and otherwise a partial one requests a detour.
    /// Zero or one corner is retried next frame.
    /// </summary>
    void NewFind(){
        if(agent.path.corners.Length > 2){
            switch(agent.path.status){
                case NavMeshPathStatus.PathComplete:
                    NewPath();
                    isNewPath = true;
                    Debug.LogError("PathComplete");
                    break;
                case NavMeshPathStatus.PathPartial:
                    FindAlternativePathCheck.Invoke(target);
                    isNewPath = true;
                    Debug.LogError("PathPartial");
                    break;
                case NavMeshPathStatus.PathInvalid:
                    Debug.LogError("PathInvalid!!!!");
                    break;
            }
        } else {
            if(agent.path.corners.Length > 1){
                if((target.position - agent.path.corners[agent.path.corners.Length - 1]).sqrMagnitude < 1){
                    NewPath();
                    isNewPath = true;
                    Debug.LogError("PathCompleteShort");
                    return;
                }
            }
            if(agent.path.corners.Length > 1){
                if(agent.path.status == NavMeshPathStatus.PathPartial){
                    FindAlternativePathCheck.Invoke(target);
                    isNewPath = true;
                    Debug.LogError("HieghtPoint");
                }
            }
        }
    }



    void NewPath(){
        Debug.LogError("NewPath");

        if(!Camera.activeSelf){
            Camera.SetActive(true);
        }
        // With a detour pending, the route is the path to the intermediate point followed by the
        // detour; reading intermediatePath backwards restores the order in which IntermediatePoint
        // reported it.
        if(intermediatePath.Count > 0){
            for(int i=0; i < agent.path.corners.Length; i++){
                listPoint.Add(Instantiate(testPoint, agent.path.corners[i], Quaternion.identity).gameObject);
                aiControl.listPoint.Add(agent.path.corners[i]);
            }


            for(int i = intermediatePath.Count -1; i >= 0; i--){
                listPoint.Add(Instantiate(testPoint, intermediatePath[i], Quaternion.identity).gameObject);
                aiControl.listPoint.Add(intermediatePath[i]);
            }


            // Emptied so the next plan starts without a detour.
            intermediatePath.Clear();
        } else {
            for(int i=0; i < agent.path.corners.Length; i++){
                listPoint.Add(Instantiate(testPoint, agent.path.corners[i], Quaternion.identity).gameObject);
                // Reads the marker just created; index i matches it only because DestroyBalls
                // emptied listPoint before this plan.
                aiControl.listPoint.Add(listPoint[i].transform.position);
            }
        }
    }

    /// <summary>
    /// Handler for IntermediatePointCheck. It stores the corners reversed, resets listeners through
    /// PathFoundCheck, then re-plans toward the intermediate point. Because intermediatePath is
    /// filled before NewWayPoint, DestroyBalls leaves aiControl's list and index alone.
    /// </summary>
    private void NewPathAlternativ(NavMeshPath _path, Transform _transformInremediatePoint, float empty_lenght){
        Debug.LogError("NewPathAlternativ");
        for (int i = _path.corners.Length - 1; i >= 0; i--){
            intermediatePath.Add(_path.corners[i]);
        }


        PathFoundCheck.Invoke();
        NewWayPoint(_transformInremediatePoint);
    }





    void NewWayPoint(Transform _NewWayPointTransform){
        Debug.LogError("NewWayPoint = " + _NewWayPointTransform);
        // The agent is switched off while the transform moves, so it is placed at the new start
        // when enabled again.
        agent.enabled = false;
        // Example: with no reported next point (still Vector3.zero), the plan starts from
        // player.position; a reported point exactly at the origin is treated the same way.
        if(nextBotPoint == Vector3.zero){
            thisTransform.position = player.position;
        } else {
            thisTransform.position = nextBotPoint;
        }
        
        agent.enabled = true;
        

        target = _NewWayPointTransform;
        DestroyBalls();

        // Restarts NewFind polling in Update.
        isNewPath = false;
    }

    void DestroyBalls(){
        for(int i=0; i<listPoint.Count; i++){
            DestroyObject(listPoint[i].gameObject);
        }
        listPoint.Clear();
        // aiControl's waypoint list and index are reset only when intermediatePath is empty.
        if(intermediatePath.Count == 0){
            aiControl.listPoint.Clear();
            aiControl.currentListPoint = 0;
        }
        

        
    }

    public void ActiveCamera(){
        if(Camera.activeSelf){
            Camera.SetActive(false);
        } else {
            Camera.SetActive(true);
        }
    }





    /// <summary>
    /// Counts the current checkpoint as collected and removes it from POINTS_ACTIVE. Once none
    /// remain, a new round refills the list, and then the next point is drawn and shown.
    /// </summary>
    void CollectedCheckpoint(){

        if(POINTS_ACTIVE.Count > 0){
            currentCheckPoint++;
            POINTS_ACTIVE.Remove(POINTS_ACTIVE[curentRandomPoint]);
        }

        if(POINTS_ACTIVE.Count == 0){
            currentCheckPoint = 0;
            currentRound++;
            AddPoint();
        }

        RandomPoint();
        ViewText();
    }

    void ViewText(){

        // Shifts the old next-point label into the previous slot before showing the new target's
        // name.
        textPreviousPoint.text = textNextPoint.text;
        textNextPoint.text = target.name;

        textPoint.text = currentCheckPoint.ToString();
        textRound.text = currentRound.ToString();
    }

    void RandomPoint(){
        // Integer Random.Range excludes its upper bound: with 5 active points the index is 0 to 3,
        // and with one point Range(0, 0) returns 0.
        curentRandomPoint = UnityEngine.Random.Range(0, POINTS_ACTIVE.Count - 1);
        POINTS_ACTIVE[curentRandomPoint].GetComponent<Collider>().enabled = true;
        POINTS_ACTIVE[curentRandomPoint].GetComponent<MeshRenderer>().enabled = true;
        NewWayPoint(POINTS_ACTIVE[curentRandomPoint]);
    }

    /// <summary>
    /// Hides the current checkpoint before drawing another; outside random mode it just re-plans to
    /// the same target.
    /// </summary>
    public void RandomPointButton(){
        if(isActiveRandomMode){
            POINTS_ACTIVE[curentRandomPoint].GetComponent<Collider>().enabled = false;
            POINTS_ACTIVE[curentRandomPoint].GetComponent<MeshRenderer>().enabled = false;
            curentRandomPoint = UnityEngine.Random.Range(0, POINTS_ACTIVE.Count - 1);
            POINTS_ACTIVE[curentRandomPoint].GetComponent<Collider>().enabled = true;
            POINTS_ACTIVE[curentRandomPoint].GetComponent<MeshRenderer>().enabled = true;
            NewWayPoint(POINTS_ACTIVE[curentRandomPoint]);
            ViewText();
        } else {
            NewWayPoint(target);
        }
    }

    /// <summary>
    /// Keeps the latest point reported by ThirdPersonAIControl as the start of the next plan.
    /// </summary>
    void WriteNextBotPoint(Vector3 _nextPoint){
        nextBotPoint = _nextPoint;

        
    }


    void FindNewPathIfStuck(){
        numberStuck++;

        textNotFoundPath.text = numberStuck.ToString() + " " + textPreviousPoint.text + " / " + textNextPoint.text;
        // Starting the next plan from the player's position replaces whatever next point was last
        // reported.
        nextBotPoint = player.position;
        if(isActiveRandomMode){
            RandomPointButton();
        } else {
            NewWayPoint(target);
        }
    }
}
