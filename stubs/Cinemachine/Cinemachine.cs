// Stand-in for Cinemachine: virtual cameras keep their settings and pipeline components; no camera is driven.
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

    /// <summary>
    /// Here it only holds Follow and LookAt, unlike Cinemachine, where a virtual camera moves the
    /// Unity camera through a CinemachineBrain.
    /// </summary>
    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public Transform Follow { get; set; }
        public Transform LookAt { get; set; }

        public CinemachineComponentBase GetCinemachineComponent(CinemachineCore.Stage stage)
        {
            foreach (var c in GetComponentsInChildren<CinemachineComponentBase>(true))
                if (c.Stage == stage) return c;
            return null;
        }
    }
}
