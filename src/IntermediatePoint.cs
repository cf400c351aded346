/*
 * Acts as a candidate detour point that tests whether a navmesh path leads from its agent to a
 * requested target. NewTarget stores the target when NewNavmeshPath or FindingAllPaths raise
 * FindAlternativePathCheck. Each physics step FixedUpdate aims agentToPoint at that target. Once
 * the path's last corner lies within about 0.32 units of the target, the path, this transform and
 * the path length go out through IntermediatePointCheck. The point then goes idle and rejects that
 * same target until PathFoundCheck runs ClearPath.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityStandardAssets.Characters.ThirdPerson;

public class IntermediatePoint : MonoBehaviour
{
    public NavMeshAgent agentToPoint;

    public Transform transformBot;

    public Transform transformTarget;
    /// <summary>
    /// Last target this point reported a path to; NewTarget refuses that same target until
    /// ClearPath or ClearOldTransform clears it.
    /// </summary>
    public Transform oldTransformTarget;

    public float lengthPathToBot;
    public float lengthPathToTarget;

    /// <summary>
    /// Targets this point never tests; FixedUpdate returns early when the current target is one of
    /// them.
    /// </summary>
    public List<Transform> listIgnor = new List<Transform>();

    private bool isActive = true;



    public delegate void IntermediatePointEvent(NavMeshPath _path, Transform _transformIntermediatePoint, float _lengthPat);
    /// <summary>
    /// Starts with an empty delegate, so Invoke has a handler even when nothing has subscribed.
    /// </summary>
    public static event IntermediatePointEvent IntermediatePointCheck = delegate {};

    /// <summary>
    /// Sums the straight segments between consecutive corners. The loop starts at index 0 with
    /// prevPoint already at corners[0], so the first step adds zero. Example: corners (0,0,0),
    /// (3,0,0) and (3,4,0) give 0 + 3 + 4 = 7. It needs at least one corner.
    /// </summary>
    private float pathLength(NavMeshPath _path) {
		Vector3 prevPoint = _path.corners[0]; // First point
		float pathCalc = 0;

		for (int i = 0; i < _path.corners.Length; i++) {
			Vector3 nextPoint = _path.corners[i];
			pathCalc += Vector3.Distance(prevPoint, nextPoint);
			prevPoint = nextPoint;
		}

		return (pathCalc);
	}
    private bool isFoundPathToEndPoint(Vector3 _position, NavMeshPath _path){
        // Uses squared distance, so the path's last corner must lie within about 0.32 units (the
        // square root of 0.1) of the position for the path to count as reaching it.
        if((_position - _path.corners[_path.corners.Length - 1]).sqrMagnitude < 0.1f){
            return true;
        } else {
            return false;
        }
    }

    


    private void Awake()
    {
        Init();
    }
    private void OnEnable()
    {
        Subscribe();
    }
    

    private void OnDisable()
    {
        UnSubscribe();
    }

    private void Subscribe()
    {
        NewNavmeshPath.FindAlternativePathCheck += NewTarget;
        NewNavmeshPath.PathFoundCheck += ClearPath;

        FindingAllPaths.FindAlternativePathCheck += NewTarget;
        FindingAllPaths.PathFoundCheck += ClearPath;
    }
    private void UnSubscribe()
    {
        NewNavmeshPath.FindAlternativePathCheck -= NewTarget;
        NewNavmeshPath.PathFoundCheck -= ClearPath;

        FindingAllPaths.FindAlternativePathCheck -= NewTarget;
        FindingAllPaths.PathFoundCheck -= ClearPath;
    }



    private void Init(){
    }
    // Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		

        
	}


    private void FixedUpdate(){
        if(transformTarget == transform ||!isActive){
            return;
        }
        for(int i=0; i < listIgnor.Count; i++){
            if(transformTarget == listIgnor[i]){
                return;
            }
        }
        // SetDestination is called every physics step, and the path is read straight after to see
        // whether it already ends at the target.
        if(agentToPoint && transformTarget){
            agentToPoint.SetDestination(transformTarget.position);

            // A path of one corner or none has no segment to measure, so the stored length is
            // reset to 0 instead.
            if(agentToPoint.path.corners.Length > 1){
                if(isFoundPathToEndPoint(transformTarget.position, agentToPoint.path)){
                    lengthPathToTarget = pathLength(agentToPoint.path);
                    oldTransformTarget = transformTarget;

                    // Hands the path, this point's transform and its length to listeners such as
                    // NewNavmeshPath.NewPathAlternativ.
                    IntermediatePointCheck.Invoke(agentToPoint.path, transform, pathLength(agentToPoint.path));

                    // Going idle and dropping the target means each point reports a target at most
                    // once until ClearPath runs.
                    isActive = false;
                    transformTarget = null;
                }
            } else {
                lengthPathToTarget = 0;
            }
        }
    }


    /// <summary>
    /// Draws the agent's path as red debug lines between consecutive corners.
    /// </summary>
    private void DrawPath(NavMeshAgent _agent){
        for (int i = 0; i < _agent.path.corners.Length - 1; i++){
            Debug.DrawLine(
                _agent.path.corners[i],
                _agent.path.corners[i+1],
                Color.red
            );
        }
    } 

    private void NewTarget(Transform _target){
        // Repeated requests for the target already reported are ignored, but the length is zeroed
        // either way.
        if(oldTransformTarget == null || oldTransformTarget != _target){
            transformTarget = _target;
        }
        lengthPathToTarget = 0;
    }

    private void NotTargent(NavMeshPath empty, Transform empty2, float empty3){
        transformTarget = null;
        lengthPathToTarget = 0;
    }

    /// <summary>
    /// Handler for PathFoundCheck: returns the point to a fresh, active state so it can answer the
    /// next request.
    /// </summary>
    private void ClearPath() {
        transformTarget = null;
        lengthPathToTarget = 0;
        isActive = true;
        oldTransformTarget = null;
    }

    

    private void ClearOldTransform(){
        isActive = true;
        oldTransformTarget = null;
    }
}
