/*
 * Drives hand and head IK for a character. It listens to static events from ThirdPersonCharacter
 * and FindObstacles, acting only on calls whose identification matches this character. Each enable
 * creates an unparented helper GameObject as the hand target. OnAnimatorIK eases the hand and look
 * weights toward their targets and places the hands 0.3 units to either side of the helper along
 * the character's right axis.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class IKControl : MonoBehaviour {
    [HideInInspector] public Transform HandsPositionObject;
    protected Animator animator;
    public bool ikActive = true;
    private float smoothBooster = 3;
    private Vector3 rightHandPos;
    private Vector3 leftHandPos;
    private Vector3 lookPos;
    private bool isLook;
    /// <summary>
    /// Smooth and HeadSmooth are target weights set by events. The Current fields are the eased
    /// weights actually passed to the animator.
    /// </summary>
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
        // Init runs on every enable, so each enable creates a new helper object and resets both
        // target weights.
        Init();
    }

    private void OnDisable() {
        UnSubscribe();
    }

    private void Init() {
        Smooth      = 0;
        HeadSmooth  = 0;
        animator    = GetComponent<Animator>();
        _transform  = transform;
        InitHandsPositionObject();
        InitIdentification();
    }

    private void InitHandsPositionObject() {
        // A new GameObject starts at the world origin. It is named after this character.
        HandsPositionObject        = new GameObject().transform;
        HandsPositionObject.parent = null;
        HandsPositionObject.name   = "HandsPosition_" + transform.name;
    }

    private void SetIKParameters(Character.Identification ident, Vector3 HandsPos, float localSmooth) {
        // The events are static, so every instance receives every call; this comparison picks out
        // this character's calls.
        if (ident == identification) {
            HandsPositionObject.position = HandsPos;
            // The position is set first. The parent assignment keeps the world position, and from
            // then on the target moves with the character's parent.
            HandsPositionObject.parent   = _transform.parent;
            Smooth                       = localSmooth;
            Debug.Log("SetIKParameters");
        }
    }

    private void ResetIKParameters(Character.Identification ident) {
        if (ident == identification)
            Smooth    = 0;
    }

    private void Set_isLook(Character.Identification ident, bool _isLook, Vector3 _lookPos) {
        if (ident == identification) {
            isLook = _isLook;
            if (!_isLook)
                HeadSmooth    = 0;
            else {
                lookPos       = _lookPos;
                // Head weight target is fixed at 0.5 whenever a look position is supplied.
                HeadSmooth    = 0.5f;
            }
        }
    }

    private void OnAnimatorIK() {
        // Each frame closes a fraction deltaTime×3 of the gap. At 60 fps that is 0.05, so weights
        // from 0 toward 1 read 0.05, then 0.0975, and so on.
        CurrentSmooth     = Mathf.Lerp(CurrentSmooth, Smooth, Time.deltaTime * smoothBooster);
        CurrentHeadSmooth = Mathf.Lerp(CurrentHeadSmooth, HeadSmooth, Time.deltaTime * smoothBooster);

        leftHandPos   = HandsPositionObject.position - _transform.right * 0.3f;
        rightHandPos  = HandsPositionObject.position + _transform.right * 0.3f;
        
        if (animator) {
            if (ikActive) {
                animator.SetLookAtWeight(CurrentHeadSmooth);
                animator.SetLookAtPosition(lookPos);
                animator.SetIKPositionWeight(AvatarIKGoal.RightHand, CurrentSmooth);
                animator.SetIKPosition(AvatarIKGoal.RightHand, rightHandPos);
                animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, CurrentSmooth);
                animator.SetIKPosition(AvatarIKGoal.LeftHand, leftHandPos);
            } else {
                animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 0);
                animator.SetIKRotationWeight(AvatarIKGoal.RightHand, 0);
                animator.SetLookAtWeight(0);
            }
        }
    }
}
