/*
 * Places the feet against the wall while climbing. SetFootIK projects each foot bone onto the
 * character's local z = 0 plane and raycasts forward against m_FeetLayers, storing a target just
 * off the wall, or Vector3.zero on a miss. It also arms canRunIk. The next OnAnimatorIK applies
 * the targets once and disarms, so feet IK only acts in passes that follow a SetFootIK call.
 */
using UnityEngine;

public class ClimbingFootIK : MonoBehaviour
{
    private Vector3 RightFootPosReference = Vector3.zero;
    private Vector3 LeftFootPosReference = Vector3.zero;
    private Vector3 rFootIKPos;
    private Vector3 lFootIKPos;

    [SerializeField] private LayerMask m_FeetLayers = 1327105;

    [SerializeField] private float maxDistanceToPlaceFoot = 1;

    [SerializeField] private float rFootOffSetFromWall = .2f;
    [SerializeField] private float lFootOffSetFromWall = .2f;

    private bool canRunIk;

    public Animator m_Animator;

    private void Awake()
    {
    }

    public void SetFootIK()
    {
        // Arms a single IK pass; OnAnimatorIK clears the flag after using it.
        canRunIk = true;
        SetFootReferenceStartPos(HumanBodyBones.RightFoot, ref RightFootPosReference);
        SetFootReferenceStartPos(HumanBodyBones.LeftFoot, ref LeftFootPosReference);

        CastFeet();
    }

    private void OnAnimatorIK(int layerIndex)
    {
        if (!canRunIk)
            return;

        // Weight is 2 minus the foot's animator curve: a curve of 1 gives weight 1, and 0.5 gives
        // 1.5.
        m_Animator.SetIKPositionWeight(AvatarIKGoal.RightFoot, 2 - m_Animator.GetFloat("RightFoot"));
        m_Animator.SetIKPositionWeight(AvatarIKGoal.LeftFoot, 2 - m_Animator.GetFloat("LeftFoot"));

        SetFootIKPos(AvatarIKGoal.RightFoot, rFootIKPos, "RightFoot");
        SetFootIKPos(AvatarIKGoal.LeftFoot, lFootIKPos, "LeftFoot");
        canRunIk = false;
    }

    private void SetFootIKPos(AvatarIKGoal foot, Vector3 footIKPos, string FootFloat)
    {
        Vector3 parentCurrentFootIKPos = m_Animator.GetIKPosition(foot);
        // A zero target marks a cast miss, so the animated IK position passes through unchanged.
        if (footIKPos != Vector3.zero)
        {
            parentCurrentFootIKPos = transform.InverseTransformPoint(parentCurrentFootIKPos);
            footIKPos = transform.InverseTransformPoint(footIKPos);

            // Only local z changes. It is clamped to 0..target and then blended to the target by
            // the foot float. Example: z 0.1, target 0.3, float 0.5 gives 0.2.
            parentCurrentFootIKPos.z = Mathf.Lerp(Mathf.Clamp(parentCurrentFootIKPos.z, 0, footIKPos.z), footIKPos.z, m_Animator.GetFloat(FootFloat));
            parentCurrentFootIKPos = transform.TransformPoint(parentCurrentFootIKPos);
        }
        m_Animator.SetIKPosition(foot, parentCurrentFootIKPos);
    }

    private void CastFeet()
    {

        RaycastHit hit;
        // Flattened so each ray stays horizontal even if the character is tilted.
        Vector3 dirFeetToHipCast = transform.forward;
        dirFeetToHipCast.y = 0;

        if (Physics.Raycast(RightFootPosReference, dirFeetToHipCast, out hit, maxDistanceToPlaceFoot, (int)m_FeetLayers, QueryTriggerInteraction.Ignore))
        {
            // Pushes the target off the surface along its normal by the offset, 0.2 by default.
            rFootIKPos = hit.point + hit.normal * rFootOffSetFromWall;
        }
        else
        {
            rFootIKPos = Vector3.zero;
        }

        if (Physics.Raycast(LeftFootPosReference, dirFeetToHipCast, out hit, maxDistanceToPlaceFoot, (int)m_FeetLayers, QueryTriggerInteraction.Ignore))
        {
            lFootIKPos = hit.point + hit.normal * lFootOffSetFromWall;
        }
        else
        {
            lFootIKPos = Vector3.zero;
        }


    }

    void SetFootReferenceStartPos(HumanBodyBones foot, ref Vector3 footReferencePos)
    {
        footReferencePos = m_Animator.GetBoneTransform(foot).position;
        footReferencePos = transform.InverseTransformPoint(footReferencePos);
        // Moves the reference onto the character's local z = 0 plane, so the ray starts level with
        // the character origin rather than at the animated foot depth.
        footReferencePos.z = 0;
        footReferencePos = transform.TransformPoint(footReferencePos);
    }

}
