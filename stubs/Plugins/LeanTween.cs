// Stand-in for the LeanTween tweening library (global namespace), written from its callers in src/.
// Tweens run on the Unity stand-in's frame clock from a hidden runner object made on first use.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { linear, easeInOutQuad, easeOutCubic, easeOutBack }

/// <summary>One running tween: values are Vector3s (single values use x), read by get at start and written by set.</summary>
public class LTDescr {
    static int lastId;
    public int id { get; } = ++lastId;
    internal GameObject target;
    internal Func<Vector3> get;
    internal Action<Vector3> set;
    internal Vector3 from, to;
    internal bool hasFrom, useUnscaledTime, done;
    internal float time, elapsed;
    internal int loops;
    internal LeanTweenType ease = LeanTweenType.linear;
    internal Action onComplete;
    internal Action<float> onUpdate;

    public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
    public LTDescr setOnUpdate(Action<float> onUpdate) { this.onUpdate = onUpdate; return this; }
    public LTDescr setDelay(float delay) { elapsed = -delay; return this; }
    public LTDescr setFrom(Vector3 from) { this.from = from; hasFrom = true; return this; }
    public LTDescr setFrom(float from) { return setFrom(new Vector3(from, 0f, 0f)); }
    public LTDescr setIgnoreTimeScale(bool useUnScaledTime) { useUnscaledTime = useUnScaledTime; return this; }

    /// <summary>loops &lt; 0 ping-pongs for ever; otherwise goes there and back that many times.</summary>
    public LTDescr setLoopPingPong(int loops) { this.loops = loops < 0 ? -1 : Math.Max(0, loops * 2 - 1); return this; }

    internal void Step(float dt) {
        elapsed += dt;
        if (elapsed < 0f) return;
        if (!hasFrom) { from = get(); hasFrom = true; }
        float t = time > 0f ? Math.Min(elapsed / time, 1f) : 1f;
        Vector3 value = from + (to - from) * Ease(ease, t);
        if (set != null) set(value);
        if (onUpdate != null) onUpdate(value.x);
        if (t < 1f) return;
        if (loops != 0) {
            if (loops > 0) loops--;
            Vector3 f = from; from = to; to = f;
            elapsed -= time;
            return;
        }
        done = true;
        if (onComplete != null) onComplete();
    }

    static float Ease(LeanTweenType type, float t) {
        float u = 1f - t;
        switch (type) {
            case LeanTweenType.easeInOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * u * u;
            case LeanTweenType.easeOutCubic: return 1f - u * u * u;
            case LeanTweenType.easeOutBack: return 1f - u * u * (2.70158f * u - 1.70158f);
            default: return t;
        }
    }
}

public static class LeanTween {
    class Runner : MonoBehaviour {
        internal readonly List<LTDescr> tweens = new List<LTDescr>();

        void Update() {
            foreach (var d in tweens.ToArray()) {
                if (d.done) continue;
                // A tween whose object was destroyed stops without calling back.
                if (!ReferenceEquals(d.target, null) && d.target == null) d.done = true;
                else d.Step(d.useUnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime);
            }
            tweens.RemoveAll(d => d.done);
        }
    }

    static Runner runner;

    /// <summary>
    /// Fixed at 400 in this stub, and nothing here can change it; in LeanTween it reports the
    /// capacity set by LeanTween.init, which is 400 unless init is given another number.
    /// </summary>
    public static int maxSimulataneousTweens { get { return 400; } }
    public static int tweensRunning { get { return runner == null ? 0 : runner.tweens.Count; } }

    static LTDescr Add(GameObject target, Func<Vector3> get, Action<Vector3> set, Vector3 to, float time) {
        if (runner == null) runner = new GameObject("~LeanTween").AddComponent<Runner>();
        var d = new LTDescr { target = target, get = get, set = set, to = to, time = time };
        runner.tweens.Add(d);
        return d;
    }

    static LTDescr Add(GameObject target, Func<float> get, Action<float> set, float to, float time) {
        return Add(target, () => new Vector3(get(), 0f, 0f), v => set(v.x), new Vector3(to, 0f, 0f), time);
    }

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time) {
        return Add(gameObject, () => from, callOnUpdate, to, time).setFrom(from);
    }

    public static LTDescr value(GameObject gameObject, float from, float to, float time) {
        return Add(gameObject, () => from, v => { }, to, time).setFrom(from);
    }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time) {
        var t = gameObject.transform;
        return Add(gameObject, () => t.position, v => t.position = v, to, time);
    }

    public static LTDescr move(RectTransform rectTrans, Vector3 to, float time) {
        return Add(rectTrans.gameObject, () => rectTrans.anchoredPosition3D, v => rectTrans.anchoredPosition3D = v, to, time);
    }

    public static LTDescr moveX(RectTransform rectTrans, float to, float time) {
        return Add(rectTrans.gameObject, () => rectTrans.anchoredPosition3D.x, x => {
            var p = rectTrans.anchoredPosition3D; p.x = x; rectTrans.anchoredPosition3D = p;
        }, to, time);
    }

    public static LTDescr moveY(GameObject gameObject, float to, float time) {
        var t = gameObject.transform;
        return Add(gameObject, () => t.position.y, y => { var p = t.position; p.y = y; t.position = p; }, to, time);
    }

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time) {
        var t = gameObject.transform;
        return Add(gameObject, () => t.localPosition.y, y => { var p = t.localPosition; p.y = y; t.localPosition = p; }, to, time);
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time) {
        var t = gameObject.transform;
        return Add(gameObject, () => t.localScale, v => t.localScale = v, to, time);
    }

    public static LTDescr scale(RectTransform rectTrans, Vector3 to, float time) {
        return scale(rectTrans.gameObject, to, time);
    }

    public static LTDescr rotate(GameObject gameObject, Vector3 to, float time) {
        var t = gameObject.transform;
        return Add(gameObject, () => t.eulerAngles, v => t.eulerAngles = v, to, time);
    }

    public static LTDescr rotateY(GameObject gameObject, float to, float time) {
        var t = gameObject.transform;
        return Add(gameObject, () => t.eulerAngles.y, y => { var e = t.eulerAngles; e.y = y; t.eulerAngles = e; }, to, time);
    }

    public static LTDescr alphaCanvas(CanvasGroup canvasGroup, float to, float time) {
        return Add(canvasGroup.gameObject, () => canvasGroup.alpha, a => canvasGroup.alpha = a, to, time);
    }

    public static LTDescr delayedCall(float delayTime, Action callback) {
        return Add(null, () => Vector3.zero, null, Vector3.zero, delayTime).setOnComplete(callback);
    }

    public static LTDescr delayedCall(float delayTime, Action<object> callback) {
        return delayedCall(delayTime, () => callback(null));
    }

    public static void cancel(GameObject gameObject) {
        Cancel(d => ReferenceEquals(d.target, gameObject));
    }

    public static void cancel(int uniqueId) {
        Cancel(d => d.id == uniqueId);
    }

    static void Cancel(Predicate<LTDescr> match) {
        if (runner == null) return;
        foreach (var d in runner.tweens.FindAll(match)) d.done = true;
        runner.tweens.RemoveAll(match);
    }
}
