// Replacement for LeanTween, which no registry here serves, written from the game's calls. Tweens
// advance on the engine stand-in's frames, by Time.deltaTime unless told to ignore the time scale.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Only five of LeanTween's ease types exist here, so a call that names any other, such as
/// easeOutQuad, does not compile against this stub.
/// </summary>
public enum LeanTweenType
{
    linear,
    easeInOutQuint,
    easeOutBounce,
    easeOutExpo,
    punch
}

/// <summary>
/// One tween: it takes its start value when it starts (after its delay), moves to the target over
/// its time with its ease, and is alive until it ends, delayed and paused ones included.
/// </summary>
public class LTDescr
{
    internal GameObject target;

    internal float time;

    internal float delay;

    internal LeanTweenType ease = LeanTweenType.linear;

    internal bool unscaled;

    internal bool paused;

    internal bool held;

    internal bool started;

    internal bool alive;

    internal bool reversed;

    internal bool pingPong;

    internal int loops;

    internal Action begin;

    internal Action<float> apply;

    internal Action onComplete;

    internal Action<Color, object> onUpdate;

    internal object onUpdateParam;

    internal LTSeq sequence;

    public int id { get; internal set; }

    /// <summary>
    /// Seconds already run.
    /// </summary>
    public float passed;

    /// <summary>
    /// Applies the value for passed at once.
    /// </summary>
    public LTDescr updateNow()
    {
        Begin();
        Apply();
        return this;
    }

    public LTDescr pause()
    {
        paused = true;
        return this;
    }

    public LTDescr resume()
    {
        paused = false;
        return this;
    }

    public LTDescr setEase(LeanTweenType easeType)
    {
        ease = easeType;
        return this;
    }

    public LTDescr setEaseInOutQuint()
    {
        return setEase(LeanTweenType.easeInOutQuint);
    }

    public LTDescr setEaseOutBounce()
    {
        return setEase(LeanTweenType.easeOutBounce);
    }

    public LTDescr setEaseOutExpo()
    {
        return setEase(LeanTweenType.easeOutExpo);
    }

    public LTDescr setIgnoreTimeScale(bool ignoreTimeScale)
    {
        unscaled = ignoreTimeScale;
        return this;
    }

    public LTDescr setUseEstimatedTime(bool useEstimatedTime)
    {
        return setIgnoreTimeScale(useEstimatedTime);
    }

    /// <summary>
    /// To the target and back, that many times; -1 forever.
    /// </summary>
    public LTDescr setLoopPingPong(int count)
    {
        pingPong = true;
        loops = count;
        return this;
    }

    public LTDescr setPassed(float seconds)
    {
        passed = seconds;
        return this;
    }

    public LTDescr setDelay(float seconds)
    {
        delay = seconds;
        return this;
    }

    public LTDescr setOnComplete(Action onCompleteAction)
    {
        onComplete = onCompleteAction;
        return this;
    }

    public LTDescr setOnUpdate(Action<Color, object> onUpdateAction)
    {
        onUpdate = onUpdateAction;
        return this;
    }

    public LTDescr setOnUpdateParam(object param)
    {
        onUpdateParam = param;
        return this;
    }

    private void Begin()
    {
        if (!started)
        {
            started = true;
            begin();
        }
    }

    private void Apply()
    {
        float ratio = time > 0f ? Math.Min(passed / time, 1f) : 1f;
        apply(Ease(reversed ? 1f - ratio : ratio));
    }

    private float Ease(float t)
    {
        switch (ease)
        {
            case LeanTweenType.easeInOutQuint:
                return t < 0.5f ? 16f * t * t * t * t * t : 1f - (float)Math.Pow(2f - 2f * t, 5) / 2f;
            case LeanTweenType.easeOutBounce:
                return Bounce(t);
            case LeanTweenType.easeOutExpo:
                return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10f * t);
            // This is a single sine hump, peaking at the target halfway through (t 0.5 gives 1).
            // LeanTween's own punch curve instead overshoots and settles through several smaller
            // swings on either side of the start.
            case LeanTweenType.punch:
                // Out towards the target and back, ending where it began.
                return t >= 1f ? 0f : (float)Math.Sin(Math.PI * t);
            default:
                return t;
        }
    }

    /// <summary>
    /// Falls to the target and bounces three times, each bounce a quarter of the height before.
    /// </summary>
    private static float Bounce(float t)
    {
        float[] ends = { 1f / 2.75f, 2f / 2.75f, 2.5f / 2.75f, 1f };
        float[] middles = { 0f, 1.5f / 2.75f, 2.25f / 2.75f, 2.625f / 2.75f };
        float[] heights = { 1f, 0.25f, 0.0625f, 0.015625f };
        int i = Array.FindIndex(ends, end => t <= end);
        float halfWidth = i == 0 ? ends[0] : (ends[i] - ends[i - 1]) / 2f;
        float x = (t - middles[i]) / halfWidth;
        return 1f - heights[i] * (1f - x * x);
    }

    /// <summary>
    /// Advances by one frame; true when the tween has ended.
    /// </summary>
    internal bool Tick(float scaledDelta, float unscaledDelta)
    {
        if (paused || held)
        {
            return false;
        }
        // A tween set to ignore the time scale advances by the unscaledDelta that LeanTween.Tick
        // passes, which is a fixed 1/60 s per engine frame, whereas LeanTween itself measures real
        // elapsed time. For example, a 1 s unscaled tween ends after 60 frames, however long those
        // frames take.
        float delta = unscaled ? unscaledDelta : scaledDelta;
        if (delay > 0f)
        {
            delay -= delta;
            return false;
        }
        Begin();
        passed += delta;
        if (passed < time - 1e-4f)
        {
            Apply();
            return false;
        }
        if (pingPong && !(reversed && loops > 0 && --loops == 0))
        {
            passed = Math.Max(passed - time, 0f);
            reversed = !reversed;
            Apply();
            return false;
        }
        passed = time;
        Apply();
        return true;
    }
}

/// <summary>
/// Items run in turn: a wait, a call, or a tween that starts when the items before it have ended.
/// Its waits and calls belong to no object, so cancelling an object's tweens lets it go on.
/// </summary>
public class LTSeq
{
    private readonly Queue<object> items = new Queue<object>();

    private LTDescr current;

    public int id { get; internal set; }

    public LTSeq append(float delay)
    {
        return Enqueue(LeanTween.Wait(delay));
    }

    public LTSeq append(Action callback)
    {
        return Enqueue(callback);
    }

    public LTSeq append(LTDescr tween)
    {
        return Enqueue(tween);
    }

    private LTSeq Enqueue(object item)
    {
        if (item is LTDescr tween)
        {
            tween.held = true;
            tween.sequence = this;
        }
        items.Enqueue(item);
        if (current == null)
        {
            Next();
        }
        return this;
    }

    internal void Ended(LTDescr tween)
    {
        if (tween == current)
        {
            Next();
        }
    }

    /// <summary>
    /// Drops the items that have not run yet.
    /// </summary>
    internal void Cancel()
    {
        items.Clear();
        current = null;
    }

    private void Next()
    {
        current = null;
        while (current == null && items.Count > 0)
        {
            object item = items.Dequeue();
            if (item is Action callback)
            {
                callback();
            }
            else if (item is LTDescr tween && tween.alive)
            {
                tween.held = false;
                current = tween;
            }
        }
    }
}

public static class LeanTween
{
    private const int DefaultMaxTweens = 400;

    private static readonly List<LTDescr> tweens = new List<LTDescr>();

    private static int maxTweens = DefaultMaxTweens;

    private static int lastId;

    public static void init()
    {
        init(DefaultMaxTweens);
    }

    /// <summary>
    /// At most that many tweens are alive at once.
    /// </summary>
    public static void init(int maxSimultaneousTweens)
    {
        maxTweens = maxSimultaneousTweens;
    }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        Transform transform = gameObject.transform;
        return Tween(gameObject, time, () => transform.position, v => transform.position = v, to);
    }

    public static LTDescr moveX(GameObject gameObject, float to, float time)
    {
        return Axis(gameObject, 0, to, time, t => t.position, (t, v) => t.position = v);
    }

    public static LTDescr moveY(GameObject gameObject, float to, float time)
    {
        return Axis(gameObject, 1, to, time, t => t.position, (t, v) => t.position = v);
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        Transform transform = gameObject.transform;
        return Tween(gameObject, time, () => transform.localPosition, v => transform.localPosition = v, to);
    }

    public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
    {
        return Axis(gameObject, 0, to, time, t => t.localPosition, (t, v) => t.localPosition = v);
    }

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        return Axis(gameObject, 1, to, time, t => t.localPosition, (t, v) => t.localPosition = v);
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        Transform transform = gameObject.transform;
        return Tween(gameObject, time, () => transform.localScale, v => transform.localScale = v, to);
    }

    public static LTDescr scaleX(GameObject gameObject, float to, float time)
    {
        return Axis(gameObject, 0, to, time, t => t.localScale, (t, v) => t.localScale = v);
    }

    public static LTDescr scaleY(GameObject gameObject, float to, float time)
    {
        return Axis(gameObject, 1, to, time, t => t.localScale, (t, v) => t.localScale = v);
    }

    public static LTDescr scaleZ(GameObject gameObject, float to, float time)
    {
        return Axis(gameObject, 2, to, time, t => t.localScale, (t, v) => t.localScale = v);
    }

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
    {
        return Add(gameObject, time, () => { }, k => callOnUpdate(from + (to - from) * k));
    }

    /// <summary>
    /// Hands each frame's colour to the setOnUpdate action, with the setOnUpdateParam object.
    /// </summary>
    public static LTDescr value(GameObject gameObject, Color from, Color to, float time)
    {
        LTDescr tween = null;
        tween = Add(gameObject, time, () => { }, k => tween.onUpdate?.Invoke(
            new Color(from.r + (to.r - from.r) * k, from.g + (to.g - from.g) * k, from.b + (to.b - from.b) * k, from.a + (to.a - from.a) * k),
            tween.onUpdateParam));
        return tween;
    }

    public static LTDescr alphaCanvas(CanvasGroup canvasGroup, float to, float time)
    {
        return Tween(canvasGroup.gameObject, time, () => canvasGroup.alpha, a => canvasGroup.alpha = a, to);
    }

    public static LTSeq sequence()
    {
        return new LTSeq { id = ++lastId };
    }

    public static bool isTweening()
    {
        return tweens.Count > 0;
    }

    public static bool isTweening(GameObject gameObject)
    {
        return tweens.Any(tween => tween.target == gameObject);
    }

    /// <summary>
    /// Drops that object's tweens without completing them.
    /// </summary>
    public static void cancel(GameObject gameObject)
    {
        tweens.Where(tween => tween.target == gameObject).ToList().ForEach(Drop);
    }

    /// <summary>
    /// Drops the tween with that id without completing it, or all that a sequence with that id has
    /// not run yet.
    /// </summary>
    public static void cancel(int id)
    {
        foreach (LTDescr tween in tweens.Where(tween => tween.id == id || tween.sequence?.id == id).ToList())
        {
            if (tween.sequence?.id == id)
            {
                tween.sequence.Cancel();
            }
            Drop(tween);
        }
    }

    public static void pause(int id)
    {
        tweens.Where(tween => tween.id == id).ToList().ForEach(tween => tween.pause());
    }

    public static void resume(int id)
    {
        tweens.Where(tween => tween.id == id).ToList().ForEach(tween => tween.resume());
    }

    internal static LTDescr Wait(float delay)
    {
        return Add(null, delay, () => { }, k => { });
    }

    private static LTDescr Tween(GameObject gameObject, float time, Func<float> get, Action<float> set, float to)
    {
        float from = 0f;
        return Add(gameObject, time, () => from = get(), k => set(from + (to - from) * k));
    }

    /// <summary>
    /// Tweens one axis (0 x, 1 y, 2 z) of a transform's vector, leaving the other two as they are.
    /// </summary>
    private static LTDescr Axis(GameObject gameObject, int axis, float to, float time, Func<Transform, Vector3> get, Action<Transform, Vector3> set)
    {
        Transform transform = gameObject.transform;
        return Tween(gameObject, time, () =>
        {
            Vector3 v = get(transform);
            return axis == 0 ? v.x : axis == 1 ? v.y : v.z;
        }, value =>
        {
            Vector3 v = get(transform);
            set(transform, new Vector3(axis == 0 ? value : v.x, axis == 1 ? value : v.y, axis == 2 ? value : v.z));
        }, to);
    }

    private static LTDescr Tween(GameObject gameObject, float time, Func<Vector3> get, Action<Vector3> set, Vector3 to)
    {
        Vector3 from = Vector3.zero;
        return Add(gameObject, time, () => from = get(), k => set(from + (to - from) * k));
    }

    private static LTDescr Add(GameObject gameObject, float time, Action begin, Action<float> apply)
    {
        LTDescr tween = new LTDescr { target = gameObject, time = time, begin = begin, apply = apply, id = ++lastId };
        if (tweens.Count >= maxTweens)
        {
            Debug.Log("LeanTween: " + maxTweens + " tweens are alive already, the most that init allows; this one does not run");
            return tween;
        }
        tween.alive = true;
        tweens.Add(tween);
        return tween;
    }

    private static void Drop(LTDescr tween)
    {
        tween.alive = false;
        tweens.Remove(tween);
        tween.sequence?.Ended(tween);
    }

    internal static void Tick()
    {
        foreach (LTDescr tween in tweens.ToList())
        {
            if (!tween.alive)
            {
                continue;
            }
            if (tween.target != null && tween.target.destroyed)
            {
                Drop(tween);
            }
            else if (tween.Tick(Time.deltaTime, 1f / 60f))
            {
                tween.alive = false;
                tweens.Remove(tween);
                tween.onComplete?.Invoke();
                tween.sequence?.Ended(tween);
            }
        }
    }

    /// <summary>
    /// Drops the tweens of objects that a scene load destroyed.
    /// </summary>
    internal static void Purge()
    {
        tweens.Where(tween => tween.target != null && tween.target.destroyed).ToList().ForEach(Drop);
    }

    internal static void Clear()
    {
        tweens.Clear();
        maxTweens = DefaultMaxTweens;
    }
}
