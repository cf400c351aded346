/*
 * Starting the climb-up animation turns off the collider and gravity. Its end event turns them
 * back on, returns the character to Idle and clears Y root motion.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClimbUp : BaseAnimation
{
    protected override void OnRunAnimation()
    {
        Debug.Log("run anim");

        // Y root motion is not switched on here, so it keeps whatever value earlier states left
        // until the end event clears it.
        playerObjectObserver.character.capsuleCollider.enabled = false;
        playerObjectObserver.character.rb.useGravity = false;

    }

    protected override void OnEndAnimation()
    {
    }

    protected override void OnRunAnimationEvent()
    {
    }

    protected override void OnEndAnimationEvent()
    {
        Debug.Log("end anim");
        playerObjectObserver.character.capsuleCollider.enabled = true;
        playerObjectObserver.character.rb.useGravity = true;
        playerObjectObserver.character.ChangeState(CharacterState.States.Idle);
        playerObjectObserver.character.allowRootMotionInYAxis = false;
    }

}
