/*
 * Eases the animator's CrouchToStand float toward 0 or 1 and, while crouch is active, shrinks the
 * character capsule to match. Active and Deactive only set the target, and Update moves toward it
 * every frame.
 */
using UnityEngine;

public class CrouchController : MonoBehaviour
{
    public PlayerObjectObserver playerObjectObserver = null;
    private float currentCrouchToStand = 0;
    private float targetCrouchToStand = 0;
    private bool isCrouch = default;
    private bool isActive = default;

    private void Update()
    {
        isCrouch = playerObjectObserver.crouchDetector.IsCheck;

        // The easing depends on frame rate. At 60 fps the factor is about 0.167, so going from 0
        // toward 1 the value is about 0.167 after one frame.
        currentCrouchToStand = Mathf.Lerp(currentCrouchToStand, targetCrouchToStand, Time.deltaTime * 10);

        playerObjectObserver.characterAnimator.SetFloat("CrouchToStand", currentCrouchToStand);


        if (isActive)
        {
            // The scale runs from 1 when standing to 0.5 at full crouch; a blend value of 0.4
            // gives 0.8.
            playerObjectObserver.character.ScaleCapsule(1 - (0.5f * currentCrouchToStand));
        }
    }

    public void Active()
    {
        isActive = true;
        targetCrouchToStand = 1;
    }

    public void Deactive()
    {
        // Standing up is refused while animation states are blocked or the crouch detector still
        // reports a hit; isCrouch holds the value from the last Update.
        if (playerObjectObserver.animationControllerStates.IsBlocked == false && isCrouch == false)
        {
            isActive = false;
            targetCrouchToStand = 0;

            playerObjectObserver.character.ScaleCapsule(1);
        }
    }
}
