// Plain stand-in for LeanTween that lets the project's code run: tweens move, scale and turn transforms linearly
// over game time (run by EngineHost.RunFrame), repeat or loop, and call their completion action.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { animationCurve }

public class LTBezierPath
{
    public Vector3[] pts;
    public LTBezierPath(Vector3[] pts_) { pts = pts_; }
}

public class LTDescr
{
    internal GameObject target;
    internal float duration, elapsed, prevRatio;
    internal Action<float, float> apply;   // (ratio, previous ratio) of the current cycle
    internal int repeats = 1;
    internal bool loop, cancelled;
    internal Action onComplete;

    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
    // The project passes a loop type to make a tween run until cancelled.
    public LTDescr setLoopType(LeanTweenType loopType) { loop = true; return this; }
    /// <summary>
    /// The argument is ignored and nothing turns the object, unlike LeanTween, which keeps the
    /// object facing along the path as it moves.
    /// </summary>
    public LTDescr setOrientToPath(bool doesOrient) => this;
    public LTDescr setRepeat(int repeat) { repeats = repeat; if (repeat < 0) loop = true; return this; }
}

public static class LeanTween
{
    static readonly List<LTDescr> s_Tweens = new List<LTDescr>();

    public static void cancel(GameObject gameObject)
    {
        if (gameObject is null) return;
        foreach (LTDescr d in s_Tweens)
            if (ReferenceEquals(d.target, gameObject)) d.cancelled = true;
        s_Tweens.RemoveAll(d => d.cancelled);
    }

    public static void cancel(RectTransform rectTransform)
    {
        if (!(rectTransform is null)) cancel(rectTransform.gameObject);
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        Vector3 from = t.localScale;
        return Add(gameObject, time, (r, _) => t.localScale = Vector3.Lerp(from, to, r));
    }

    public static LTDescr scale(RectTransform rectTransform, Vector3 to, float time) => scale(rectTransform.gameObject, to, time);

    public static LTDescr moveY(RectTransform rectTransform, float to, float time)
    {
        float from = rectTransform.position.y;
        return Add(rectTransform.gameObject, time, (r, _) =>
        {
            Vector3 p = rectTransform.position;
            p.y = from + (to - from) * r;
            rectTransform.position = p;
        });
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        Vector3 from = t.localPosition;
        return Add(gameObject, time, (r, _) => t.localPosition = Vector3.Lerp(from, to, r));
    }

    // Along the points in order, at an even speed over the path's length.
    public static LTDescr moveLocal(GameObject gameObject, Vector3[] to, float time)
    {
        Transform t = gameObject.transform;
        // LeanTween reads this array as bezier control points; here the points are joined by
        // straight segments.
        Vector3[] pts = (Vector3[])to.Clone();
        var cumulative = new float[pts.Length];
        for (int i = 1; i < pts.Length; i++) cumulative[i] = cumulative[i - 1] + Vector3.Distance(pts[i - 1], pts[i]);
        return Add(gameObject, time, (r, _) =>
        {
            if (pts.Length == 0) return;
            float total = cumulative[pts.Length - 1], at = total * r;
            int i = 1;
            while (i < pts.Length - 1 && cumulative[i] < at) i++;
            if (pts.Length == 1 || total <= 0) { t.localPosition = pts[r >= 1 ? pts.Length - 1 : 0]; return; }
            float seg = cumulative[i] - cumulative[i - 1];
            t.localPosition = Vector3.Lerp(pts[i - 1], pts[i], seg <= 0 ? 1 : (at - cumulative[i - 1]) / seg);
        });
    }

    // Adds `add` degrees around `axis` to the local euler angles over the time.
    public static LTDescr rotateAroundLocal(GameObject gameObject, Vector3 axis, float add, float time)
    {
        Transform t = gameObject.transform;
        // The angle is added to the local euler angles component by component, rather than turning
        // the transform about the axis as LeanTween does.
        return Add(gameObject, time, (r, prev) => t.localEulerAngles = t.m_LocalEuler + axis * (add * (r - prev)));
    }

    static LTDescr Add(GameObject target, float time, Action<float, float> apply)
    {
        var d = new LTDescr { target = target, duration = time, apply = apply };
        s_Tweens.Add(d);
        return d;
    }

    internal static void Update(float dt)
    {
        foreach (LTDescr d in s_Tweens.ToArray())
        {
            if (d.cancelled) continue;
            if (d.target.m_Destroyed) { d.cancelled = true; continue; }
            d.elapsed += dt;
            for (int cycles = 0; ; cycles++)
            {
                float r = d.duration <= 0 ? 1f : Math.Min(d.elapsed / d.duration, 1f);
                d.apply(r, d.prevRatio);
                d.prevRatio = r;
                if (r < 1f || d.cancelled) break;
                if ((d.loop || --d.repeats > 0) && d.duration > 0 && cycles < 10000)
                {
                    d.elapsed -= d.duration;
                    d.prevRatio = 0;
                    continue;
                }
                d.cancelled = true;
                try { d.onComplete?.Invoke(); }
                catch (Exception e) { UnityEngine.Debug.LogError(e); }
                break;
            }
        }
        s_Tweens.RemoveAll(d => d.cancelled);
    }

    internal static void Clear() => s_Tweens.Clear();
}
