/*
 * Decides whether a flip may start and sets up physics for it. HasRunAnimation gathers the
 * distance, thickness and wall height from the detectors, or -1 for each when no target hit is
 * saved, along with the character speed. It accepts on the first parameter item whose four range
 * checks pass, that is unlocked and whose Level is within tricksLevel. The run callback switches
 * gravity, the collider and Y root motion for the animation, and the end callback switches them
 * back.
 */
using UnityEngine;

public class FlipControll : BaseAnimation
{
    public override bool HasRunAnimation()
    {
        if (isPlaying || animationParameters.IsActive == false)
        {
            return false;
        }
        // -1 is passed when nothing is detected; whether an item accepts -1 depends on its own
        // checks.
        var targetObjectDistance = -1f;
        var speed = -1f;
        var targetObjectThickness = -1f;
        var currentWallHeight = -1f;
        var checkDistance = true;
        var checkSpeed = true;
        var checkThickness = true;
        var checkHeight = true;

        if (playerObjectObserver.objectDetector != null && playerObjectObserver.objectDetector.isSaveTargetHit)
        {
            // targetHit is stored here even when no item matches afterwards.
            targetHit = playerObjectObserver.objectDetector.targetHit;
            targetObjectDistance = playerObjectObserver.objectDetector.Distance;
            targetObjectThickness = playerObjectObserver.objectDetector.Thickness;
            currentWallHeight = playerObjectObserver.wallDetector.TopHeight;
        }

        speed = GetCharacterSpeed();

        for (int i = 0; i < animationParameters.items.Count; i++)
        {
            checkDistance = animationParameters.items[i].IsDistanceToAction(targetObjectDistance);
            checkSpeed = animationParameters.items[i].IsSpeedToAction(speed);
            checkThickness = animationParameters.items[i].IsObjectThickness(targetObjectThickness);
            checkHeight = animationParameters.items[i].IsHeightToAction(currentWallHeight);

            // For example, an item with Level 2 is skipped while tricksLevel is 1, even if every
            // range check passes.
            if (checkDistance && checkSpeed && checkThickness && checkHeight && animationParameters.items[i].IsUnlock && tricksLevel >= animationParameters.items[i].Level)
            {
                return true;
            }
        }

        return false;
    }

    protected override void OnRunAnimation()
    {
        playerObjectObserver.character.allowRootMotionInYAxis = true;
        playerObjectObserver.character.rb.isKinematic = false;
        playerObjectObserver.character.rb.useGravity = false;
        playerObjectObserver.character.capsuleCollider.enabled = false;

        // Only items flagged isActiveRootMotion replace the character's root motion; the item is
        // chosen by indexCurrentSelectAnimation.
        if (animationParameters.items[indexCurrentSelectAnimation].isActiveRootMotion)
        {
            playerObjectObserver.character.ChangeRootMotion(animationParameters.items[indexCurrentSelectAnimation].RootMotion);
        }
    }

    protected override void OnEndAnimation()
    {
    }

    protected override void OnRunAnimationEvent()
    {
    }

    protected override void OnEndAnimationEvent()
    {
        playerObjectObserver.character.capsuleCollider.enabled = true;
        playerObjectObserver.character.rb.useGravity = true;
        playerObjectObserver.character.rb.isKinematic = false;
        playerObjectObserver.character.ScaleCapsule(1);
        playerObjectObserver.character.allowRootMotionInYAxis = false;
    }
}
