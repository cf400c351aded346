/*
 * Keeps this object's NavMeshAgent heading toward the first object tagged Enemy or Player, chosen
 * by targetObject in Awake, and draws its path as red debug lines. When an Enemy-tagged collider
 * enters its trigger, it raises the static WayPointCheck event and destroys itself, so it works as
 * a one-time pickup.
 */
using UnityEngine;
using UnityEngine.AI;

public class PointAgent : MonoBehaviour
{

    NavMeshAgent thisAgent;
    Transform target;

    public enum TargetEnum{
        Enemy,
        Player,
    }
    public TargetEnum targetObject;


    public delegate void WayPointEvent();
    public static event WayPointEvent WayPointCheck = delegate {};

    private float elapsed = 0.0f;

    
	private void Awake()
	{
        Init();
	}

    void Init(){
        thisAgent = GetComponent<NavMeshAgent>();
        // FindGameObjectWithTag returns null when nothing has the tag, so the .transform access
        // throws unless such an object exists at Awake.
        if(targetObject == TargetEnum.Enemy){
            target = GameObject.FindGameObjectWithTag("Enemy").transform;
        } else if (targetObject == TargetEnum.Player){
            target = GameObject.FindGameObjectWithTag("Player").transform;
        }
    }



    // Use this for initialization
    void Start () {
		
	}


    private void FixedUpdate()
    {
        if(thisAgent && target){
            NavMesh.CalculatePath(this.transform.position, target.position, NavMesh.AllAreas, thisAgent.path);
            thisAgent.SetDestination(target.position);
            DrawPath();
        }
    }
    

    private void DrawPath(){
        elapsed += Time.deltaTime;
        // Subtracting 1 instead of zeroing keeps the overshoot, so 1.02 becomes 0.02 and
        // recalculation stays close to once per second.
        if (elapsed > 1.0f) {
            elapsed -= 1.0f;
            NavMesh.CalculatePath(this.transform.position, target.position, NavMesh.AllAreas, thisAgent.path);
        }

        for (int i = 0; i < thisAgent.path.corners.Length - 1; i++){
            Debug.DrawLine(
                thisAgent.path.corners[i],
                thisAgent.path.corners[i+1],
                Color.red
            );
        }
    }

    void OnTriggerEnter(Collider col){
        // Tests the tag of the collider that entered, so only contact with an Enemy-tagged
        // object collects the point.
        if(col.tag == "Enemy"){
            // Listeners are notified before the object is scheduled for destruction.
            WayPointCheck.Invoke();


            Debug.LogError("picked up a point = " + name);
            DestroyObject(gameObject);
        }
    }
}
