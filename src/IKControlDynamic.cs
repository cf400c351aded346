/*
 * Drives hand and head IK for a character. The hand target is a scene object tagged HandsPosition,
 * found once in Awake. Static events from ThirdPersonCharacter and FindObstacles are filtered by
 * this character's identification. OnAnimatorIK eases the weights and places the hands 0.3 units
 * either side of the target along the character's right axis.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class IKControlDynamic : MonoBehaviour {
    protected Animator animator;
    public bool ikActive = true;
    private float smoothBooster = 3;
    private Transform HandsPositionObject;
    private Vector3 rightHandPos;
    private Vector3 leftHandPos;
    private Vector3 lookPos;
    private bool isLook;
    private float Smooth, CurrentSmooth, HeadSmooth, CurrentHeadSmooth;
    private bool NeedIK;
    private Transform _transform;

    private Character.Identification identification;

    private void InitIdentification() {
        identification = GetComponent<ThirdPersonCharacter>().identification;
    }

    private void Subscribe() {
        ThirdPersonCharacter.SetIK        += SetIKParameters;
        ThirdPersonCharacter.IK_Off       += ResetIKParameters;
        FindObstacles.SetLookPos          += Set_isLook;
    }

    private void UnSubscribe() {
        ThirdPersonCharacter.SetIK        -= SetIKParameters;
        ThirdPersonCharacter.IK_Off       -= ResetIKParameters;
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
        _transform = transform;
        // FindGameObjectWithTag returns one object, so every instance of this component shares the
        // same target transform.
        HandsPositionObject = GameObject.FindGameObjectWithTag("HandsPosition").transform;
        InitIdentification();
    }

    private void SetIKParameters(Character.Identification ident, Vector3 HandsPos, float localSmooth) {
        if (ident == identification) {
            // The target moves under the character's parent, or to the scene root if there is
            // none, before it is positioned.
            if (_transform.parent != null)
                HandsPositionObject.SetParent(_transform.parent);
            else
                HandsPositionObject.parent = null;
            // Set after reparenting, so the target ends exactly at HandsPos in world space
            // whatever the new parent.
            HandsPositionObject.position = HandsPos;
            Smooth = localSmooth;
        }
    }

    private void ResetIKParameters(Character.Identification ident) {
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
                // Head weight target is fixed at 0.5 when a look position arrives.
                HeadSmooth = 0.5f;
            }
        }
    }

    private void OnAnimatorIK() {
        // Eases by deltaTime×3 of the remaining gap per frame. For example, about 0.05 of the gap
        // at 60 fps.
        CurrentSmooth = Mathf.Lerp(CurrentSmooth, Smooth, Time.deltaTime * smoothBooster);
        CurrentHeadSmooth = Mathf.Lerp(CurrentHeadSmooth, HeadSmooth, Time.deltaTime * smoothBooster);

        // Recomputed every IK pass from the target's current world position, so the hands follow
        // it as it moves.
        leftHandPos = HandsPositionObject.position - _transform.right * 0.3f;
        rightHandPos = HandsPositionObject.position + _transform.right * 0.3f;
        
        if (animator) {
            if (ikActive) {
                animator.SetLookAtWeight(CurrentHeadSmooth);
                animator.SetLookAtPosition(lookPos);
                animator.SetIKPositionWeight(AvatarIKGoal.RightHand, CurrentSmooth);
                animator.SetIKPosition(AvatarIKGoal.RightHand, rightHandPos);
                animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, CurrentSmooth);
                animator.SetIKPosition(AvatarIKGoal.LeftHand, leftHandPos);
            } else {
                // When IK is off, this resets the right-hand weights and the look weight.
                animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 0);
                animator.SetIKRotationWeight(AvatarIKGoal.RightHand, 0);
                animator.SetLookAtWeight(0);
            }
        }
    }
}
