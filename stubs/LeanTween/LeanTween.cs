// Stand-in for LeanTween (the tween library): value/moveLocal/moveLocalX tweens, advanced each frame by a hidden runner.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This stub has only three of the library's many ease types.
/// </summary>
public enum LeanTweenType { notUsed, linear, easeInOutQuart }

public class LTDescr
{
    internal GameObject target;
    internal float time, delay, passed;
    internal bool ignoreTimeScale, started;
    internal LeanTweenType ease = LeanTweenType.linear;
    internal Action onStart;
    internal Action<float> apply;

    public LTDescr setDelay(float delay) { this.delay = delay; return this; }
    public LTDescr setEase(LeanTweenType ease) { this.ease = ease; return this; }
    public LTDescr setIgnoreTimeScale(bool useUnscaledTime) { ignoreTimeScale = useUnscaledTime; return this; }

    internal static float Ease(LeanTweenType ease, float t)
    {
        if (ease != LeanTweenType.easeInOutQuart) return t;
        return t < 0.5f ? 8f * t * t * t * t : 1f - 8f * (1f - t) * (1f - t) * (1f - t) * (1f - t);
    }

    // Returns true when the tween is over.
    internal bool Step()
    {
        if (target == null) return true;
        float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (delay > 0f) { delay -= dt; if (delay > 0f) return false; dt = -delay; delay = 0f; }
        if (!started) { started = true; onStart?.Invoke(); }
        passed += dt;
        float t = time <= 0f ? 1f : Mathf.Clamp01(passed / time);
        apply(Ease(ease, t));
        return t >= 1f;
    }
}

public static class LeanTween
{
    static LeanTweenRunner runner;

    static LTDescr Add(GameObject target, float time, Action<float> apply, Action onStart = null)
    {
        if (runner == null)
        {
            var go = new GameObject("~LeanTween");
            UnityEngine.Object.DontDestroyOnLoad(go);
            runner = go.AddComponent<LeanTweenRunner>();
        }
        var d = new LTDescr { target = target, time = time, apply = apply, onStart = onStart };
        runner.tweens.Add(d);
        return d;
    }

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
        => Add(gameObject, time, t => callOnUpdate(from + (to - from) * t));

    public static LTDescr value(GameObject gameObject, Action<Vector2> callOnUpdate, Vector2 from, Vector2 to, float time)
        => Add(gameObject, time, t => callOnUpdate(from + (to - from) * t));

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        Vector3 from = Vector3.zero;
        return Add(gameObject, time, t => gameObject.transform.localPosition = from + (to - from) * t,
            () => from = gameObject.transform.localPosition);
    }

    public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
    {
        float from = 0f;
        return Add(gameObject, time, t =>
        {
            var p = gameObject.transform.localPosition;
            p.x = from + (to - from) * t;
            gameObject.transform.localPosition = p;
        }, () => from = gameObject.transform.localPosition.x);
    }
}

// Hidden component on a DontDestroyOnLoad object that advances every tween once a frame.
public class LeanTweenRunner : MonoBehaviour
{
    internal readonly List<LTDescr> tweens = new List<LTDescr>();

    internal override void EngineUpdate()
    {
        foreach (var d in tweens.ToArray())
            if (d.Step()) tweens.Remove(d);
    }
}
