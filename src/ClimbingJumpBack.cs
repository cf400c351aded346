/*
 * While climbing, FixedUpdate eases headWeight toward 1 when the animator Forward float is below
 * -0.5 and toward 0 otherwise, and OnAnimatorIK blends the head toward a 120° local yaw by that
 * weight. JumpBackSetAnimator fires the jump trigger, stores a rotation turned 180° and blocks the
 * state. JumpFromWall then jumps through JumpController, restores gravity in the Jump state and
 * turns toward the stored rotation. JumpBackSetAnimator must run first, because only it sets
 * desiredRotAfterJump.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(JumpController))]
public class ClimbingJumpBack : CharAbility
{
    [SerializeField] [Tooltip("Parameter used to set forward movement. This script get this value from Animator to allow jump from wall")]
    private string ForwardAnimParam = "Forward";
    [SerializeField] [Tooltip("Parameter used to set jump from wall")]
    private string jumpBackAnimParam = "JumpFromWall";
    [SerializeField] [Tooltip("Jump Y velocity to add to character")]
    private float jumpPower = 6;
    private float headWeight;
    private JumpController _jumpAbility;

    private Quaternion desiredRotAfterJump;
    private Vector3 directionOfJump;


    private void Start()
    {
        _jumpAbility = GetComponent<JumpController>();
    }

    private void FixedUpdate()
    {
        if (playerObjectObserver.character.CharState != CharacterState.States.Climb)
        {
            // Outside a climb the head look is cut at once instead of easing out.
            headWeight = 0;
        }
        else
        {
            SetLookWeight();
        }
    }

    private void SetLookWeight()
    {
        if (playerObjectObserver.character.anim.GetFloat(ForwardAnimParam) < -.5f)
        {
            // Eases by 5% of the gap per step: from 0, one step gives 0.05 and fourteen give about
            // 0.51.
            headWeight = Mathf.Lerp(headWeight, 1, .05f);
        }
        else
        {
            headWeight = Mathf.Lerp(headWeight, 0, .05f);
        }
    }

    public void JumpBackSetAnimator()
    {
        playerObjectObserver.character.anim.SetTrigger(jumpBackAnimParam);
        headWeight = 0;
        directionOfJump = -transform.forward;
        // Left-multiplying applies the 180° turn about world up to the current facing.
        desiredRotAfterJump = Quaternion.Euler(0, 180, 0) * transform.rotation;
        playerObjectObserver.character.allowRotationRootMotion = true;
        playerObjectObserver.character.ChangeState(CharacterState.States.Blocked);

    }

    public void JumpFromWall()
    {
        // Zeroed so the head faces forward during the jump.
        headWeight = 0;
        _jumpAbility.DoJump(jumpPower);
        AddVelocityToJump();
        playerObjectObserver.character.ChangeState(CharacterState.States.Jump);
        playerObjectObserver.character.rb.useGravity = true;
        playerObjectObserver.character.allowRotationRootMotion = false;
        playerObjectObserver.character.allowRootMotionInYAxis = false;
        StartCoroutine(TurnToTarget());

    }

    private void AddVelocityToJump()
    {
    }

    IEnumerator TurnToTarget()
    {
        float time = 0;
        // The loop yields once per frame but adds fixedDeltaTime each pass. With a 0.02 step it
        // runs 10 passes, each closing 20% of the gap, for about 89% of the turn.
        while (time < .2f)
        {
            transform.rotation = Quaternion.Lerp(transform.rotation, desiredRotAfterJump, 0.2f);
            time += Time.fixedDeltaTime;
            yield return null;
        }
    }

    private void OnAnimatorIK(int layerIndex)
    {
        //setLook
        playerObjectObserver.character.anim.SetBoneLocalRotation(HumanBodyBones.Head,
            Quaternion.Lerp(playerObjectObserver.character.anim.GetBoneTransform(HumanBodyBones.Head).localRotation, Quaternion.Euler(0, 120, 0), headWeight));
    }
}
