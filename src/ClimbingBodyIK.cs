/*
 * In each IK pass, sets the hip's local z to charOffsetOnHang times the animator float Body and
 * zeroes its x.
 */
using UnityEngine;

public class ClimbingBodyIK : CharAbility
{
    [Tooltip("Distance fix ofsset from character hanging"), SerializeField] private float charOffsetOnHang = .3f;

    public Transform hip;

    private void OnAnimatorIK(int layerIndex)
    {
        hip.localPosition = new Vector3(0, hip.localPosition.y, charOffsetOnHang * playerObjectObserver.character.anim.GetFloat("Body"));
    }
}
