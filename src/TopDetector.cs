/*
 * Each frame, sets IsCheck when an axis-aligned box overlaps a collider on the mask layers; the
 * box sits at the head bone's position plus offset and uses the given half extents. The editor
 * draws the box in green.
 */
using UnityEngine;
using Luminosity.IO;

public class TopDetector : MonoBehaviour
{
    [SerializeField]
    protected Transform boneHead;

    public Vector3 offset;
    public Vector3 halfExtents;

    [SerializeField]
    protected LayerMask mask;

    [SerializeField]
    protected bool isCheck = false;

    public bool IsCheck { get=> isCheck; }

    void Update()
    {
        if (Physics.CheckBox(boneHead.position + offset, halfExtents, Quaternion.identity, mask))
        {
            isCheck = true;
        }
        else
        {
            isCheck = false;
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawCube(boneHead.position + offset, halfExtents);
    }
}
