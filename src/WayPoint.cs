using UnityEngine;

/// <summary>
/// A trigger on a bot's route: a bot passing it is sent on to the next waypoint with this
/// waypoint's speed settings.
/// </summary>
public class WayPoint : MonoBehaviour
{
    public delegate void WayPointEvent(Transform waypoint, float forward, bool noAction, bool isAcceleration);
    public static event WayPointEvent ActivateNextWayPoint = delegate { };

    public Transform nextWayPoint;
    public float forwardMultiply = 1f;
    public bool noAction;
    public bool isAcceleration;

    void OnTriggerEnter(Collider col)
    {
        if (col.GetComponent<ThirdPersonAIControl>() != null)
            ActivateNextWayPoint(nextWayPoint, forwardMultiply, noAction, isAcceleration);
    }
}
