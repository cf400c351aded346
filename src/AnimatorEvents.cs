using UnityEngine;

/// <summary>
/// Sits beside the Animator and receives the clip events that BaseAnimation adds ("OnRunAnimation",
/// "OnEndAnimation"), passing them on to every listener with the animator's object, so each
/// character's moves can tell their own events from another character's.
/// </summary>
public class AnimatorEvents : MonoBehaviour
{
    public delegate void AnimatorEventHandler(GameObject animatorObject);
    public static event AnimatorEventHandler onRunAnimation;
    public static event AnimatorEventHandler onEndAnimation;

    public void OnRunAnimation()
    {
        if (onRunAnimation != null)
        {
            onRunAnimation(gameObject);
        }
    }

    public void OnEndAnimation()
    {
        if (onEndAnimation != null)
        {
            onEndAnimation(gameObject);
        }
    }
}
