using UnityEngine;

/// <summary>
/// Puts an override controller on the character's Animator so a state's clip can be swapped by name.
/// </summary>
public class AnimationOverridesController : MonoBehaviour
{
    public Animator animator;
    private AnimatorOverrideController overrideController;
    private AnimationClipOverrides clipOverrides;

    private void Awake()
    {
        overrideController = new AnimatorOverrideController(animator.runtimeAnimatorController);
        animator.runtimeAnimatorController = overrideController;
        clipOverrides = new AnimationClipOverrides(overrideController.overridesCount);
        overrideController.GetOverrides(clipOverrides);
    }

    public void ApplyOverrides(string animationName, AnimationClip clip)
    {
        clipOverrides[animationName] = clip;
        overrideController.ApplyOverrides(clipOverrides);
    }
}
