/*
 * Requests a single camera shake with Power when the object starts.
 */
using UnityEngine;

namespace MagicalFX
{
    public class FX_ShakeCamera : MonoBehaviour
    {
        public Vector3 Power = Vector3.up;

        /// <summary>
        /// Initialization.
        /// </summary>
        void Start()
        {
            CameraEffect.Shake(Power);
        }
    }
}
