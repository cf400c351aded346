using UnityEngine;

/// <summary>
/// Sits beside the Animator and receives the clip events that BaseAnimation adds ("OnRunAnimation",
/// "OnEndAnimation"), passing them on to every listener.
/// </summary>
public class AnimatorEvents : MonoBehaviour
{
    public delegate void AnimatorEventHandler();
    public static event AnimatorEventHandler onRunAnimation;
    public static event AnimatorEventHandler onEndAnimation;

    public void OnRunAnimation()
    {
        if (onRunAnimation != null)
        {
            onRunAnimation();
        }
    }

    public void OnEndAnimation()
    {
        if (onEndAnimation != null)
        {
            onEndAnimation();
        }
    }
}
