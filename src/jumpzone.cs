using UnityEngine;

/// <summary>
/// A zone where the runner may jump up; mayJumpUp holds while the player is inside.
/// </summary>
public class jumpzone : MonoBehaviour
{
    public static bool mayJumpUp;

    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player")) mayJumpUp = true;
    }

    void OnTriggerExit(Collider col)
    {
        if (col.CompareTag("Player")) mayJumpUp = false;
    }
}
