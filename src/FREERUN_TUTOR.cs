using UnityEngine;

/// <summary>
/// Tutorial steps: each step sets the camera back behind the player and sends the guide bot to
/// the step's point.
/// </summary>
public class FREERUN_TUTOR : MonoBehaviour
{
    public delegate void NoParameterEvent();
    public static event NoParameterEvent NormalCameraCheck = delegate { };

    public delegate void WayPointEvent(Transform waypoint, float forward, bool noAction, bool isAcceleration);
    public static event WayPointEvent ActivateNextWayPoint = delegate { };

    public Transform[] stepPoints;
    public float botForward = 1f;
    int step;

    public void NextStep()
    {
        if (step >= stepPoints.Length) return;
        NormalCameraCheck();
        ActivateNextWayPoint(stepPoints[step++], botForward, false, false);
    }
}
