using UnityEngine;

/// <summary>
/// Looks ahead for a ladder (or grid) on its layers: isCheck while one is in reach, topCheck once
/// its top is below head height, bottomCheck while there is ground under the feet.
/// </summary>
public class LadderDetector : MonoBehaviour
{
    public LayerMask targetLayers;
    public LayerMask groundLayers = -1;
    public float distance = 0.6f;
    public float headHeight = 1.8f;
    public float groundDistance = 0.2f;

    public bool isCheck;
    public bool topCheck;
    public bool bottomCheck;
    public RaycastHit ladderHit;

    private void FixedUpdate()
    {
        isCheck = Physics.Raycast(transform.position, transform.forward, out ladderHit, distance, targetLayers, QueryTriggerInteraction.Collide);
        topCheck = isCheck && !Physics.Raycast(transform.position + Vector3.up * headHeight, transform.forward, distance, targetLayers, QueryTriggerInteraction.Collide);
        bottomCheck = Physics.Raycast(transform.position + Vector3.up * 0.1f, Vector3.down, groundDistance, groundLayers & ~targetLayers, QueryTriggerInteraction.Ignore);
    }
}
