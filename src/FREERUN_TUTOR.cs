using UnityEngine;

/// <summary>
/// Tutorial of the free run: the camera and the guide bot listen to its events.
/// </summary>
public class FREERUN_TUTOR : MonoBehaviour
{
    public delegate void NoParameterEvent();
    public static event NoParameterEvent NormalCameraCheck = delegate { };

    public delegate void WayPointEvent(Transform waypoint, float forward, bool noAction, bool isAcceleration);
    public static event WayPointEvent ActivateNextWayPoint = delegate { };
}
