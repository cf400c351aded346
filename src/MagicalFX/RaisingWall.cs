/*
 * Spawns one copy of the Skill prefab ahead of the object at Start. When the prefab has an
 * FX_SpawnDirection, its count is used to centre the copy sideways.
 */
using UnityEngine;

namespace MagicalFX
{
    public class TentacleInstance
    {
        public TrailRenderer Trail;
        public float TimeTmp;
        public float Duration;
        public float SpawnRate;
        public float TimeSubTmp;
        public float SubNumber;
    }

    public class RaisingWall : MonoBehaviour
    {
        public GameObject Skill;
        public float Offset = -7;
        public float Distance = 2f;

        /// <summary>
        /// Initialization.
        /// </summary>
        void Start()
        {
            if (Skill != null)
            {
                FX_SpawnDirection dir = Skill.GetComponent<FX_SpawnDirection>();
                if (dir)
                {
                    // The count is halved and truncated toward zero: Number 5 gives 2.5, then 2,
                    // so Offset becomes -2.
                    Offset = -(int)(dir.Number / 2f);
                }
            }
            Raising();
        }

        /// <summary>
        /// Raising up.
        /// </summary>
        void Raising()
        {
            if (Skill != null)
            {
                // With the default values, the copy appears 2 units ahead and 7 units to the
                // object's left.
                GameObject wall = Instantiate(Skill, this.transform.position + this.transform.forward * Distance + this.transform.right * Offset, Skill.transform.rotation);
                // This replaces the spawn rotation, so the copy faces along the object's right.
                wall.transform.forward = this.transform.right;
            }
        }
    }
}
