/*
 * Decides whether this character may start a jump or crouch action: IsBlocked is recomputed each
 * frame and is false only when the character is grounded and no matching BaseAnimation is playing.
 */
using UnityEngine;

public class AnimationControllerStates : MonoBehaviour
{
    public PlayerObjectObserver playerObjectObserver;
    private bool isPlayingAnimation;
    public bool IsBlocked;

    private void OnEnable()
    {
        BaseAnimation.onAnimationPlayingState += OnAnimationIsPlaying;
    }
    private void OnDisable()
    {
        BaseAnimation.onAnimationPlayingState -= OnAnimationIsPlaying;
    }

    private void OnAnimationIsPlaying(string player, bool isPlaying)
    {
        // The static event is shared by all characters, so comparing tags keeps only this
        // character's own animations.
        if(playerObjectObserver.character.gameObject.tag == player)
        {
            isPlayingAnimation = isPlaying;
        }
    }

    void Update()
    {
        if (playerObjectObserver.character.isGrounded && !isPlayingAnimation)
        {
            IsBlocked = false;
        }
        else
        {
            IsBlocked = true;
        }
    }
}
