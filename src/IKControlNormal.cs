/*
 * Drives hand and head IK from explicit left- and right-hand positions sent by
 * ThirdPersonCharacterNormal, plus look positions from FindObstacles. Events are filtered by an
 * identification read from a ThirdPersonCharacter component on the same object. Each animator IK
 * pass eases the weights toward their targets.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class IKControlNormal : MonoBehaviour {
    protected Animator animator;
    public bool ikActive = true;
    private float smoothBooster = 3;
    private Vector3 rightHandPos;
    private Vector3 leftHandPos;
    private Vector3 lookPos;
    private bool isLook;
    private float Smooth, CurrentSmooth, HeadSmooth, CurrentHeadSmooth;
    private bool NeedIK;

    private Character.Identification identification;

    private void InitIdentification() {
        // GetComponent needs a ThirdPersonCharacter on this object; the identification is read
        // once, in Awake.
        identification = GetComponent<ThirdPersonCharacter>().identification;
    }

    private void Subscribe() {
        ThirdPersonCharacterNormal.SetIK  += SetIKParameters;
        ThirdPersonCharacterNormal.IK_Off += ResetIKParameters;
        FindObstacles.SetLookPos          += Set_isLook;
    }

    private void UnSubscribe() {
        ThirdPersonCharacterNormal.SetIK  -= SetIKParameters;
        ThirdPersonCharacterNormal.IK_Off -= ResetIKParameters;
        FindObstacles.SetLookPos          -= Set_isLook;
    }

    private void OnEnable() {
        Subscribe();
    }

    private void OnDisable() {
        UnSubscribe();
    }

    private void Awake() {
        Smooth = 0;
        HeadSmooth = 0;
        animator = GetComponent<Animator>();
        InitIdentification();
    }

    private void SetIKParameters(Character.Identification ident, Vector3 leftHand, Vector3 rightHand, float localSmooth) {
        if (ident == identification) {
            // Positions are stored as given and used unchanged in every IK pass until the next
            // matching call.
            leftHandPos = leftHand;
            rightHandPos = rightHand;
            Smooth = localSmooth;
        }
    }

    private void ResetIKParameters(Character.Identification ident) {
        // Sets only the target weight to zero; the hands still ease out over several frames
        // through CurrentSmooth.
        if (ident == identification)
            Smooth = 0;
    }

    private void Set_isLook(Character.Identification ident, bool _isLook, Vector3 _lookPos) {
        if (ident == identification) {
            isLook = _isLook;
            if (!_isLook)
                HeadSmooth = 0;
            else {
                lookPos = _lookPos;
                // Head weight target is fixed at 0.5 while a look position is set.
                HeadSmooth = 0.5f;
            }
        }
    }

    private void OnAnimatorIK() {
        // Moves deltaTime×3 of the way to the target each pass. At 60 fps that is 5% of the
        // remaining gap.
        CurrentSmooth = Mathf.Lerp(CurrentSmooth, Smooth, Time.deltaTime * smoothBooster);
        CurrentHeadSmooth = Mathf.Lerp(CurrentHeadSmooth, HeadSmooth, Time.deltaTime * smoothBooster);

        if (animator) {
            if (ikActive) {
                animator.SetLookAtWeight(CurrentHeadSmooth);
                animator.SetLookAtPosition(lookPos);
                animator.SetIKPositionWeight(AvatarIKGoal.RightHand, CurrentSmooth);
                animator.SetIKPosition(AvatarIKGoal.RightHand, rightHandPos);
                animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, CurrentSmooth);
                animator.SetIKPosition(AvatarIKGoal.LeftHand, leftHandPos);
            } else {
                // When IK is off, only the right-hand and look weights are zeroed.
                animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 0);
                animator.SetIKRotationWeight(AvatarIKGoal.RightHand, 0);
                animator.SetLookAtWeight(0);
            }
        }
    }
}
