using UnityEngine;

/// <summary>
/// The wall that chases the hero in Ragdoll mode; startPos is where it stood at the start.
/// </summary>
public class MoveWallCollider : MonoBehaviour
{
    public Vector3 startPos;

    void Awake()
    {
        startPos = transform.position;
    }
}
