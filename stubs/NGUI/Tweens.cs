// Stand-in for NGUI's tweens TweenScale, TweenPosition, TweenRotation, TweenAlpha and the project's canvas tweens TweenAlphaCanvas, TweenColorCanvas, TweenRectSize.
using UnityEngine;
using UnityEngine.UI;

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;
    internal override void Sample(float f) => transform.localScale = Vector3.Lerp(from, to, f);
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;
    /// <summary>
    /// Always writes the local position, whereas NGUI's TweenPosition can also tween the world
    /// position through its worldSpace flag.
    /// </summary>
    internal override void Sample(float f) => transform.localPosition = Vector3.Lerp(from, to, f);
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;
    internal override void Sample(float f) => transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, f));
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;
    internal override void Sample(float f) => SetAlpha(this, Mathf.Lerp(from, to, f));
}

public class TweenAlphaCanvas : UITweener
{
    public float from = 1f;
    public float to = 1f;
    internal override void Sample(float f) => SetAlpha(this, Mathf.Lerp(from, to, f));
}

public class TweenColorCanvas : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;
    internal override void Sample(float f)
    {
        var graphic = GetComponent<Graphic>();
        if (graphic != null) graphic.color = Color.Lerp(from, to, f);
    }
}

public class TweenRectSize : UITweener
{
    public Vector2 from;
    public Vector2 to;
    internal override void Sample(float f)
    {
        if (transform is RectTransform rt) rt.sizeDelta = Vector2.Lerp(from, to, f);
    }
}
