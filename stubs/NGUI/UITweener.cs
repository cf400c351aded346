// Stand-in for NGUI's UITweener (tween base): runs from/to over duration each frame while enabled; a Once tween disables itself at its end.
using UnityEngine;
using UnityEngine.UI;

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }

    public Style style = Style.Once;
    public float delay;
    public float duration = 1f;
    public bool ignoreTimeScale = true;

    float factor;
    float direction = 1f;
    float delayLeft;
    bool started;

    public void Play() => Play(true);
    public void Play(bool forward) { direction = forward ? 1f : -1f; enabled = true; }
    public void PlayForward() => Play(true);
    public void PlayReverse() => Play(false);

    public void ResetToBeginning()
    {
        started = false;
        factor = direction < 0f ? 1f : 0f;
        Sample(factor);
    }

    public void SetCurrentValueToStart() => Sample(0f);
    public void SetCurrentValueToEnd() => Sample(1f);

    internal override void EngineUpdate()
    {
        float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (!started) { started = true; delayLeft = delay; }
        if (delayLeft > 0f)
        {
            delayLeft -= dt;
            if (delayLeft > 0f) return;
            dt = -delayLeft;
            delayLeft = 0f;
        }
        factor += (duration > 0f ? dt / duration : 1f) * direction;
        bool finished = false;
        if (style == Style.Loop)
        {
            if (factor > 1f || factor < 0f) factor -= Mathf.Floor(factor);
        }
        else if (style == Style.PingPong)
        {
            if (factor > 1f) { factor = Mathf.Clamp01(2f - factor); direction = -1f; }
            else if (factor < 0f) { factor = Mathf.Clamp01(-factor); direction = 1f; }
        }
        else
        {
            factor = Mathf.Clamp01(factor);
            finished = direction > 0f ? factor >= 1f : factor <= 0f;
        }
        // The factor is sampled as it is, while NGUI first shapes it with the tween's easing
        // method and animation curve.
        Sample(factor);
        // Here the tween only disables itself; NGUI would also run its onFinished callbacks at
        // this point.
        if (finished) enabled = false;
    }

    internal abstract void Sample(float f);

    // Alpha goes to a CanvasGroup, else an NGUI widget, else a UI Graphic's colour.
    internal static void SetAlpha(Component c, float a)
    {
        var group = c.GetComponent<CanvasGroup>();
        if (group != null) { group.alpha = a; return; }
        var widget = c.GetComponent<UIWidget>();
        if (widget != null) { widget.alpha = a; return; }
        var graphic = c.GetComponent<Graphic>();
        if (graphic != null) { var col = graphic.color; col.a = a; graphic.color = col; }
    }
}
