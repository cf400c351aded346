/*
 * Sends this object's NavMeshAgent toward the transform NewPointToBot last announced through
 * NewWayPoint2, and keeps a testPoint marker on the path's next corner.
 */
using UnityEngine;
using UnityEngine.AI;

public class navmeshnavigator : MonoBehaviour
{
    private NavMeshAgent agent;
    private Transform thisTransform;
    public Transform target;
    public Transform testPoint;
    private Transform tempNextPoint;
    private Transform tempNextPoint1;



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
        // Subscribed only while enabled, so a disabled navigator keeps its old target.
        NewPointToBot.NewWayPoint2 += NewWayPoint;
    }
    private void UnSubscribe()
    {
        NewPointToBot.NewWayPoint2 -= NewWayPoint;
    }

    // Use this for initialization
    void Start () {
		
	}

    private void Init()
    {

        if (GetComponent<NavMeshAgent>())
        {
            agent = GetComponent<NavMeshAgent>();
        }
        thisTransform = transform;
    }



    // Update is called once per frame
    void Update()
    {

        if (target && agent)
        {
            agent.SetDestination(target.position);

            // Corner 0 is the agent's start, so corner 1 is the next turn along the way.
            if(tempNextPoint == null && agent.path.corners.Length > 1){
                tempNextPoint = Instantiate(testPoint, agent.path.corners[1], Quaternion.identity);
            }
            // Replaces the marker whenever the next corner moves; right after creation the
            // positions match, so the same frame does not rebuild it.
            if(agent.path.corners.Length > 1 && tempNextPoint.position != agent.path.corners[1]){
                Destroy(tempNextPoint.gameObject);
                tempNextPoint = Instantiate(testPoint, agent.path.corners[1], Quaternion.identity);
                Debug.LogError("New next point");
            }
        }
    }


    private void NewWayPoint(Transform _NewWayPointTransform){
        target = _NewWayPointTransform;
    }
}
