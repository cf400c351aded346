/*
 * Base for one-shot character animations. RunAnimation swaps a random clip into the animator
 * overrides and fires a trigger. Update then watches animator layer 0 until the configured state
 * has been entered and left, calls the OnEndAnimation hook and clears IsPlaying.
 */
using UnityEngine;

public class StateController : MonoBehaviour
{
    public PlayerObjectObserver playerObjectObserver;
    private bool isActiveCheckerAnimationState;
    public AnimationClip[] animationClips;
    [Header("Запустить анимацию для теста:")]
    public bool isRun;
    private bool isPlaying;
    public bool IsPlaying { get => isPlaying; }
    [SerializeField]
    private string animatorLayerName = string.Empty;
    [SerializeField]
    private string animatorStateName = string.Empty;
    [SerializeField]
    protected string animationName = string.Empty;
    [SerializeField]
    protected string animationParameter = string.Empty;

    private void Update()
    {
        CheckEndAnimation();
        // Inspector test toggle; it is reset at once, so each tick starts the animation only one
        // time.
        if (isRun)
        {
            isRun = false;
            RunAnimation();
        }
    }

    protected virtual void RunAnimation()
    {
        // A second call while the animation runs is ignored until CheckEndAnimation clears the
        // flag.
        if (isPlaying)
        {
            return;
        }

        int index = UnityEngine.Random.Range(0, animationClips.Length);
        playerObjectObserver.animationOverridesController.ApplyOverrides(animationName, animationClips[index]);
        playerObjectObserver.characterAnimator.SetTrigger(animationParameter);
        isPlaying = true;
    }

    protected virtual void CheckEndAnimation()
    {
        AnimatorStateInfo info = playerObjectObserver.characterAnimator.GetCurrentAnimatorStateInfo(0);
        bool isActive = info.IsName(animatorLayerName + "." + animatorStateName) && !playerObjectObserver.characterAnimator.IsInTransition(0);

        // Entry is recorded first, so the end fires only after the state has been seen active and
        // not mid-transition.
        if (isActive && !isActiveCheckerAnimationState)
        {
            isActiveCheckerAnimationState = true;
        }
        else if (!isActive && isActiveCheckerAnimationState)
        {
            isActiveCheckerAnimationState = false;
            // isPlaying is cleared after the hook, so a RunAnimation call made inside
            // OnEndAnimation is ignored.
            OnEndAnimation();
            isPlaying = false;
        }
    }

    protected virtual void OnEndAnimation()
    {

    }
}
