/*
 * In each LateUpdate, reads the movement and look axes for player one and eases a Cinemachine
 * transposer's follow offset toward a target. Vertical look input raises or lowers the target
 * height within bounds. A short backward raycast from the look-at target pulls the camera closer
 * when geometry is behind it. OnEnable needs a transposer on the Body stage, and
 * DesktopManager.instance must be set before the first frame.
 */
using Cinemachine;
using Luminosity.IO;
using UnityEngine;

public class VirtualCameraManager : MonoBehaviour
{
    [SerializeField]
    private CinemachineVirtualCamera cinemachineVirtualCamera;

    [SerializeField]
    private CameraSettings cameraSettings;

    private CinemachineTransposer cinemachineTransposer;

    public LayerMask layer;

    private void OnEnable()
    {
        cinemachineTransposer = cinemachineVirtualCamera.GetCinemachineComponent(CinemachineCore.Stage.Body).GetComponent<CinemachineTransposer>();
    }

    private void ChangeOffset(float horizontal, float vertical, float rotation)
    {
        if (!DesktopManager.instance.IsMobile)
        {
            // Non-mobile platforms multiply look input by 5.
            rotation *= 5f;
        }

        Vector2 vec = new Vector2(horizontal, vertical);

        float magnitude = vec.magnitude;

        float speed = 0f;

        // Move input up to magnitude 0.5 counts as standing still: stick (0.3, 0.3) has magnitude
        // of about 0.42 and uses stationaryTurnSpeed.
        if (magnitude <= .5f)
        {
            speed = rotation * cameraSettings.stationaryTurnSpeed;
        }
        else
        {
            speed = rotation * cameraSettings.movingTurnSpeed;
        }

        // originalRotation is the target offset: speed 2 at deltaTime 0.02 lowers y by 0.04, and
        // the result is clamped into boundY.
        cameraSettings.originalRotation.y = Mathf.Clamp(cameraSettings.originalRotation.y - speed * Time.deltaTime, cameraSettings.boundY.x, cameraSettings.boundY.y);

        cinemachineTransposer.m_FollowOffset = Vector3.Lerp(cinemachineTransposer.m_FollowOffset, cameraSettings.originalRotation, cameraSettings.speed * Time.deltaTime);

        if (cinemachineVirtualCamera.LookAt != null)
        {
            RaycastHit hit;

            // Casts 3 units straight back from the look-at target against layer; with no hit z
            // eases back to -3.
            if (!Physics.Raycast(cinemachineVirtualCamera.LookAt.position, -cinemachineVirtualCamera.LookAt.forward, out hit, 3f, layer))
            {
                cameraSettings.originalRotation.z = Mathf.Lerp(cameraSettings.originalRotation.z, -3f, cameraSettings.speed * Time.deltaTime);
            }
            else
            {
                Debug.DrawLine(cinemachineVirtualCamera.LookAt.position, hit.point);

                // A hit 2 units away gives a target of -1.5; hits closer than 0.5 clamp to 0. This
                // easing uses obstacleSpeed instead of speed.
                cameraSettings.originalRotation.z = Mathf.Lerp(cameraSettings.originalRotation.z, Mathf.Clamp(-Vector3.Distance(cinemachineVirtualCamera.LookAt.position, hit.point) + 0.5f, -3f, 0f), cameraSettings.obstacleSpeed * Time.deltaTime);
            }
        }
            
        // The offset is lerped once before and once after the z update, so each frame moves it
        // toward the target twice.
        cinemachineTransposer.m_FollowOffset = Vector3.Lerp(cinemachineTransposer.m_FollowOffset, cameraSettings.originalRotation, cameraSettings.speed * Time.deltaTime);
    }

    public void ChangeFollow(Transform target)
    {
        cinemachineVirtualCamera.Follow = target;
    }

    public void ChangeLookAt(Transform target)
    {
        cinemachineVirtualCamera.LookAt = target;
    }

    private void LateUpdate()
    {
        ChangeOffset(InputManager.GetAxis("Horizontal", PlayerID.One), InputManager.GetAxis("Vertical", PlayerID.One), InputManager.GetAxis("LookVertical", PlayerID.One));
    }
}
