/*
 * At Awake, if Normal is set, drops an effect onto the surface below its spawn point and turns it
 * along the surface normal.
 */
using UnityEngine;

namespace MagicalFX
{
    public class FX_Position : MonoBehaviour
    {
        public bool Normal;
        public SpawnMode Mode;
        public Vector3 Offset = new Vector3(0, 0.001f, 0);

        /// <summary>
        /// Initialization.
        /// </summary>
        void Start()
        {
        }

        /// <summary>
        /// Awake.
        /// </summary>
        void Awake()
        {
            if (Normal)
            {
                PlaceNormal(transform.position);
            }
        }

        /// <param name="position">Position initial du GameObject.</param>
        public void PlaceNormal(Vector3 position)
        {
            RaycastHit hit;

            // The vector's length only sets the direction, and no maximum distance is given, so
            // the ray is unbounded. With no hit, the effect stays at its own position plus Offset.
            if (Physics.Raycast(position, -Vector3.up * 100, out hit))
            {
                transform.position = hit.point + Offset;
                // Forward follows the hit normal, so on flat ground the effect faces straight up.
                transform.forward = hit.normal;
            }
            else
            {
                transform.position = position + Offset;
            }
        }
    }
}
