/*
 * Rotates by Speed degrees every physics step; at a 0.02 s step, Vector3.up gives 50 degrees per
 * second.
 */
using UnityEngine;

namespace MagicalFX
{
    public class FX_Rotation : MonoBehaviour
    {
        public Vector3 Speed = Vector3.up;

        /// <summary>
        /// Initialization.
        /// </summary>
        void Start()
        {
        }

        void FixedUpdate()
        {
            transform.Rotate(Speed);
        }
    }
}
