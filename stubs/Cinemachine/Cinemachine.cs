// Stand-in for Cinemachine: virtual cameras keep their settings and pipeline components; each frame a virtual camera moves to its Follow target plus the transposer's offset (turned with the target's yaw) and faces its LookAt target.
using UnityEngine;

namespace Cinemachine
{
    public static class CinemachineCore
    {
        public enum Stage { Body, Aim, Noise, Finalize }
    }

    public abstract class CinemachineComponentBase : MonoBehaviour
    {
        public abstract CinemachineCore.Stage Stage { get; }
    }

    public class CinemachineTransposer : CinemachineComponentBase
    {
        public Vector3 m_FollowOffset = new Vector3(0f, 0f, -10f);
        public override CinemachineCore.Stage Stage => CinemachineCore.Stage.Body;
    }

    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public Transform Follow { get; set; }
        public Transform LookAt { get; set; }

        private void LateUpdate()
        {
            if (Follow != null)
            {
                var body = GetCinemachineComponent(CinemachineCore.Stage.Body) as CinemachineTransposer;
                transform.position = Follow.position + Quaternion.Euler(0f, Follow.eulerAngles.y, 0f) * (body != null ? body.m_FollowOffset : Vector3.zero);
            }
            if (LookAt != null && LookAt.position != transform.position) transform.rotation = Quaternion.LookRotation(LookAt.position - transform.position);
        }

        public CinemachineComponentBase GetCinemachineComponent(CinemachineCore.Stage stage)
        {
            foreach (var c in GetComponentsInChildren<CinemachineComponentBase>(true))
                if (c.Stage == stage) return c;
            return null;
        }
    }
}
