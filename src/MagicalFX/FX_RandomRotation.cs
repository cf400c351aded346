/*
 * Applies one random rotation at Start, each axis drawn between minus and plus its Rotation
 * component.
 */
using UnityEngine;

namespace MagicalFX
{
    public class FX_RandomRotation : MonoBehaviour
    {
        public Vector3 Rotation;

        /// <summary>
        /// Start.
        /// </summary>
        void Start()
        {
            transform.Rotate(new Vector3(Random.Range(-Rotation.x, Rotation.x), Random.Range(-Rotation.y, Rotation.y), Random.Range(-Rotation.z, Rotation.z)));
        }
    }
}
