using UnityEngine;

public partial class ClimbingHandIK
{
    /// <summary>
    /// Casts a small capsule forward from the hand reference onto the climbing layers. With no hit
    /// the position stays zero, which SetIK reads as "no wall".
    /// </summary>
    void CastHand(Vector3 handReference, ref Vector3 handIKPos, ref Quaternion handIKRot)
    {
        Vector3 bottom = handReference - Vector3.up * capsuleHandHeight * .5f - transform.forward * capsuleHandRadius;
        Vector3 top = bottom + Vector3.up * capsuleHandHeight;
        RaycastHit hit;
        if (Physics.CapsuleCast(bottom, top, capsuleHandRadius, transform.forward, out hit, distanceToCast, layersToCast))
        {
            handIKPos = hit.point + hit.normal * horOffset + Vector3.up * verOffset;
            handIKRot = Quaternion.LookRotation(-hit.normal, Vector3.up);
        }
        else
        {
            handIKPos = Vector3.zero;
            handIKRot = transform.rotation;
        }
        if (DebugCasts)
        {
            Debug.DrawLine(bottom, bottom + transform.forward * distanceToCast, Color.green);
        }
    }
}
