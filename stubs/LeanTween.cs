// Stand-in for LeanTween, the tweening library: a small working replacement with the tweens,
// callbacks and easings that this project calls. Tweens advance each frame, in scaled time unless
// told to ignore it, on a hidden object in the scene, as LeanTween does.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { linear, easeOutCubic, easeInOutQuad }

public class LTDescr
{
    internal float time, passed;
    internal bool ignoreTimeScale;
    internal LeanTweenType ease;
    internal Action<float> apply, onUpdate;
    internal Action onComplete;

    public LTDescr setEase(LeanTweenType ease) { this.ease = ease; return this; }
    public LTDescr setOnUpdate(Action<float> onUpdate) { this.onUpdate = onUpdate; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
    public LTDescr setIgnoreTimeScale(bool ignoreTimeScale) { this.ignoreTimeScale = ignoreTimeScale; return this; }

    // Returns true once the tween has reached its end.
    internal bool Advance()
    {
        passed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        float t = time > 0 ? Math.Min(passed / time, 1f) : 1f;
        apply?.Invoke(Ease(t));
        return t >= 1f;
    }

    float Ease(float t)
    {
        switch (ease)
        {
            case LeanTweenType.easeOutCubic: return 1f - (1f - t) * (1f - t) * (1f - t);
            case LeanTweenType.easeInOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
            default: return t;
        }
    }
}

public class LeanTween : MonoBehaviour
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static LeanTween runner;

    void Update()
    {
        foreach (LTDescr tween in tweens.ToArray())
        {
            if (!tweens.Contains(tween) || !tween.Advance()) continue;
            tweens.Remove(tween);
            tween.onComplete?.Invoke();
        }
    }

    void OnDestroy() => tweens.Clear();

    static LTDescr Add(float time, Action<LTDescr, float> apply)
    {
        if (runner == null) runner = new GameObject("~LeanTween").AddComponent<LeanTween>();
        var tween = new LTDescr { time = time };
        if (apply != null) tween.apply = r => apply(tween, r);
        tweens.Add(tween);
        return tween;
    }

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time) =>
        value(gameObject, from, to, time).setOnUpdate(callOnUpdate);

    /// <summary>
    /// The gameObject argument is ignored here: the tween belongs to no object. In LeanTween it is
    /// stored as the tween's target.
    /// </summary>
    public static LTDescr value(GameObject gameObject, float from, float to, float time) =>
        Add(time, (tween, r) => tween.onUpdate?.Invoke(from + (to - from) * r));

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time) => scale(gameObject.transform, to, time);

    public static LTDescr scale(Transform transform, Vector3 to, float time)
    {
        Vector3 from = transform.localScale;
        return Add(time, (tween, r) => transform.localScale = Vector3.Lerp(from, to, r));
    }

    public static LTDescr move(RectTransform transform, Vector3 to, float time)
    {
        Vector3 from = transform.anchoredPosition3D;
        return Add(time, (tween, r) => transform.anchoredPosition3D = Vector3.Lerp(from, to, r));
    }

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        Transform transform = gameObject.transform;
        float from = transform.localPosition.y;
        return Add(time, (tween, r) => transform.localPosition = new Vector3(transform.localPosition.x, from + (to - from) * r, transform.localPosition.z));
    }

    public static LTDescr delayedCall(float delayTime, Action callback) => Add(delayTime, null).setOnComplete(callback);
}
