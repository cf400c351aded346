using UnityEngine;

namespace MagicalFX
{
    /// <summary>
    /// Marks a skill prefab that is laid out as a row of Number pieces; RaisingWall reads Number to
    /// centre the row on its caster.
    /// </summary>
    public class FX_SpawnDirection : MonoBehaviour
    {
        public int Number = 1;
    }
}
