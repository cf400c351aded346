using UnityEngine;

/// <summary>
/// Block of the runner's track; jumpAble holds for each of the three lanes 2 where a jump is
/// allowed and -2 where it is not.
/// </summary>
public class DestroyBlock : MonoBehaviour
{
    public int[] jumpAble = new int[3];
}
