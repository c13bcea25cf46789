// Stand-in for NGUI's tweens: UITweener runs a value from its start to its end over simulated
// time, then turns itself off and calls onFinished. Written from the project's calls.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    /// <summary>
    /// NGUI has more easing methods (EaseOut, EaseInOut, BounceIn, BounceOut); this stub has only
    /// these two.
    /// </summary>
    public enum Method { Linear, EaseIn }

    public Method method = Method.Linear;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    private float factor;
    private int direction = 1;

    /// <summary>Gets or adds the tween on the object and starts it from where the object is now.</summary>
    protected static T Begin<T>(GameObject go, float duration) where T : UITweener, new()
    {
        T comp = go.GetComponent<T>() ?? go.AddComponent<T>();
        comp.duration = duration;
        comp.factor = 0f;
        comp.direction = 1;
        comp.enabled = true;
        return comp;
    }

    void Update()
    {
        // This stub advances with Time.deltaTime, so Time.timeScale slows or stops it. NGUI's
        // ignoreTimeScale defaults to true and uses unscaled time.
        factor += (duration > 0f ? Time.deltaTime / duration : 1f) * direction;
        bool finished = factor >= 1f || factor <= 0f;
        factor = Mathf.Clamp01(factor);
        Sample(factor, finished);
        // This stub always plays once and has no delay. NGUI can also loop or ping-pong by its
        // style and can wait a start delay.
        if (finished)
        {
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
    }

    public void Sample(float f, bool isFinished)
    {
        OnUpdate(method == Method.EaseIn ? 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - f)) : f, isFinished);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    public void PlayForward() { Play(true); }
    public void PlayReverse() { Play(false); }
    public void Play(bool forward)
    {
        direction = forward ? 1 : -1;
        enabled = true;
    }
    public void ResetToBeginning()
    {
        factor = direction < 0 ? 1f : 0f;
        Sample(factor, false);
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    protected override void OnUpdate(float f, bool isFinished) { transform.localPosition = Vector3.LerpUnclamped(from, to, f); }
    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition comp = Begin<TweenPosition>(go, duration);
        comp.from = go.transform.localPosition;
        comp.to = pos;
        return comp;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    protected override void OnUpdate(float f, bool isFinished) { transform.localScale = Vector3.LerpUnclamped(from, to, f); }
    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale comp = Begin<TweenScale>(go, duration);
        comp.from = go.transform.localScale;
        comp.to = scale;
        return comp;
    }
}

public class TweenRotation : UITweener
{
    public Quaternion from = Quaternion.identity, to = Quaternion.identity;
    protected override void OnUpdate(float f, bool isFinished) { transform.localRotation = Quaternion.Slerp(from, to, f); }
    public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
    {
        TweenRotation comp = Begin<TweenRotation>(go, duration);
        comp.from = go.transform.localRotation;
        comp.to = rot;
        return comp;
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;
    protected override void OnUpdate(float f, bool isFinished)
    {
        UIWidget w = GetComponent<UIWidget>();
        if (w != null) w.alpha = Mathf.Lerp(from, to, f);
    }
    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = Begin<TweenAlpha>(go, duration);
        UIWidget w = go.GetComponent<UIWidget>();
        comp.from = w != null ? w.alpha : 1f;
        comp.to = alpha;
        return comp;
    }
}

public class TweenColor : UITweener
{
    public Color from = Color.white, to = Color.white;
    protected override void OnUpdate(float f, bool isFinished)
    {
        UIWidget w = GetComponent<UIWidget>();
        if (w != null) w.color = Color.Lerp(from, to, f);
    }
    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor comp = Begin<TweenColor>(go, duration);
        UIWidget w = go.GetComponent<UIWidget>();
        comp.from = w != null ? w.color : Color.white;
        comp.to = color;
        return comp;
    }
}

/// <summary>Moves an object from one transform's place, rotation and scale to another's.</summary>
public class TweenTransform : UITweener
{
    public Transform from, to;
    private Vector3 startPos, startScale = Vector3.one;
    private Quaternion startRot = Quaternion.identity;

    protected override void OnUpdate(float f, bool isFinished)
    {
        if (to == null) return;
        if (from != null)
        {
            startPos = from.position;
            startRot = from.rotation;
            startScale = from.localScale;
        }
        transform.position = Vector3.LerpUnclamped(startPos, to.position, f);
        transform.rotation = Quaternion.Slerp(startRot, to.rotation, f);
        transform.localScale = Vector3.LerpUnclamped(startScale, to.localScale, f);
    }

    public static TweenTransform Begin(GameObject go, float duration, Transform to) { return Begin(go, duration, null, to); }
    public static TweenTransform Begin(GameObject go, float duration, Transform from, Transform to)
    {
        TweenTransform comp = Begin<TweenTransform>(go, duration);
        comp.from = from;
        comp.to = to;
        comp.startPos = go.transform.position;
        comp.startRot = go.transform.rotation;
        comp.startScale = go.transform.localScale;
        return comp;
    }
}
