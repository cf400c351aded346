/*
 * Keeps the hands on the ledge while climbing. ManageClimbing passes topHit to
 * SetHandsPositionOnLedge each climbing step. That method builds a reference point per hand at
 * ledge height on the character's local z = 0 plane, and CastHand fills each hand's target and
 * rotation from it. The next OnAnimatorIK applies these once and disarms. Whenever no call armed
 * it, handWeight drops to 0, so the hands fade in again on the next climb.
 */
using UnityEngine;

public partial class ClimbingHandIK : CharAbility
{
    private Vector3 RightHandReference;
    private Vector3 LeftHandReference;
    private Vector3 rHandIKPos;
    private Vector3 lHandIKPos;
    private Quaternion rHandIKRot;
    private Quaternion lHandIKRot;
    private bool canRunIk;

    [Tooltip("Horizontal offset from surface to put hand"), SerializeField] private float horOffset = .05f;
    [Tooltip("Vertical offset from surface to put hand"), SerializeField] private float verOffset = -.11f;
    [Tooltip("This offset brings hand to center."), SerializeField] private float offsetToCenter = .2f;
    [SerializeField] private float distanceToCast = 1;
    [SerializeField] private float capsuleHandRadius = .2f;
    [SerializeField] private float capsuleHandHeight = .3f;
    public bool DebugCasts = true;
    private LayerMask layersToCast;
    private float handWeight;

    private void OnAnimatorIK(int layerIndex)
    {
        if (!canRunIk)
        {
            handWeight = 0; //when hanging, IK will go up if you don't set 
            return;
        }

        // Eases toward 1 by 1% per IK pass: 0.01 after one pass and about 0.5 after 69.
        handWeight = Mathf.Lerp(handWeight, 1, .01f);
        // Position weight is 2 minus the hand curve, scaled by the fade-in; rotation always gets
        // full weight.
        playerObjectObserver.character.anim.SetIKPositionWeight(AvatarIKGoal.RightHand, (2 - playerObjectObserver.character.anim.GetFloat("RightHand")) * handWeight);
        playerObjectObserver.character.anim.SetIKRotationWeight(AvatarIKGoal.RightHand, 1);

        playerObjectObserver.character.anim.SetIKPositionWeight(AvatarIKGoal.LeftHand, (2 - playerObjectObserver.character.anim.GetFloat("LeftHand")) * handWeight);
        playerObjectObserver.character.anim.SetIKRotationWeight(AvatarIKGoal.LeftHand, 1);

        SetIK(AvatarIKGoal.RightHand, rHandIKPos, rHandIKRot, "RightHand");
        SetIK(AvatarIKGoal.LeftHand, lHandIKPos, lHandIKRot, "LeftHand");
        canRunIk = false;
    }

    public void SetHandsPositionOnLedge(RaycastHit topHit, LayerMask climbingMask, Transform CurrentLedge)
    {
        canRunIk = true;
        SetHandReference(topHit, ref RightHandReference, HumanBodyBones.RightHand);
        SetHandReference(topHit, ref LeftHandReference, HumanBodyBones.LeftHand);
        layersToCast = climbingMask;

        CastHand(RightHandReference, ref rHandIKPos, ref rHandIKRot);
        CastHand(LeftHandReference, ref lHandIKPos, ref lHandIKRot);
    }

    void SetHandReference(RaycastHit topHit, ref Vector3 handPosRef, HumanBodyBones hand)
    {
        handPosRef = playerObjectObserver.character.anim.GetBoneTransform(hand).transform.position;
        // Snaps the reference to the ledge top height before flattening it onto the character
        // plane.
        handPosRef.y = topHit.point.y;
        handPosRef = transform.InverseTransformPoint(handPosRef);
        handPosRef.z = 0;
        handPosRef = transform.TransformPoint(handPosRef);
    }

    void SetIK(AvatarIKGoal hand, Vector3 handIKPos, Quaternion handIKRot, string animParam)
    {
        Vector3 parentCurrentHandIKPos = playerObjectObserver.character.anim.GetIKPosition(hand);

        parentCurrentHandIKPos = transform.InverseTransformPoint(parentCurrentHandIKPos);
        // Pulls each hand toward the centre: right hand by -offsetToCenter in local x, left by
        // +offsetToCenter, 0.2 by default.
        parentCurrentHandIKPos.x += (hand == AvatarIKGoal.RightHand) ? -offsetToCenter : offsetToCenter;

        // A zero target marks a miss, so the animated height and depth are kept.
        if (handIKPos != Vector3.zero)
        {
            handIKPos = transform.InverseTransformPoint(handIKPos);
            parentCurrentHandIKPos.y = handIKPos.y;
            // Height snaps to the target, and depth is clamped to 0..target and then blended by
            // the hand float, the same way the feet are handled.
            parentCurrentHandIKPos.z = Mathf.Lerp(Mathf.Clamp(parentCurrentHandIKPos.z, 0, handIKPos.z), handIKPos.z, playerObjectObserver.character.anim.GetFloat(animParam));
        }

        parentCurrentHandIKPos = transform.TransformPoint(parentCurrentHandIKPos);

        playerObjectObserver.characterAnimator.SetIKPosition(hand, parentCurrentHandIKPos);
        playerObjectObserver.characterAnimator.SetIKRotation(hand, handIKRot);
    }


}
