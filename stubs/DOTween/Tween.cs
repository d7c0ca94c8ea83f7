// Stand-in for DOTween (Demigiant, DG.Tweening): Tween, Tweener, Sequence and DOTween, run on the engine's frame clock.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, OutQuad, OutExpo }

    /// <summary>A tween: plays from its start values over duration, loops (-1 forever), then calls OnComplete.</summary>
    public abstract class Tween
    {
        internal object target;
        internal float duration;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1;
        internal TweenCallback onComplete;
        internal bool started, killed, nested;
        private float elapsed;
        private int loopsDone;

        internal abstract void Startup();
        /// <summary>Sets the animated values to a time within one loop (0..duration).</summary>
        internal abstract void Goto(float time);
        internal virtual void Rewind() { }
        internal virtual bool TargetGone() { return target is UnityEngine.Object o && o == null; }

        internal float Eased(float time)
        {
            float t = duration > 0f ? Math.Clamp(time / duration, 0f, 1f) : 1f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutExpo: return t >= 1f ? 1f : 1f - MathF.Pow(2f, -10f * t);
                default: return t * (2f - t);
            }
        }

        /// <summary>Advances by dt seconds; true once the last loop has ended.</summary>
        internal bool Advance(float dt)
        {
            if (!started) { started = true; Startup(); }
            elapsed += dt;
            while (true)
            {
                if (elapsed < duration) { Goto(elapsed); return false; }
                Goto(duration);
                loopsDone++;
                if (duration <= 0f || (loops >= 0 && loopsDone >= Math.Max(1, loops))) return true;
                elapsed -= duration;
                Rewind();
            }
        }

        /// <summary>Stops the tween; with complete it first jumps to the end and calls OnComplete.</summary>
        internal void KillTween(bool complete)
        {
            if (killed || nested) return;
            killed = true;
            DOTweenComponent.Remove(this);
            if (!complete) return;
            if (!started) { started = true; Startup(); }
            Goto(duration);
            onComplete?.Invoke();
        }
    }

    public abstract class Tweener : Tween { }

    /// <summary>A tweener of one value read by a getter and written by a setter.</summary>
    internal sealed class TweenerCore<T> : Tweener
    {
        private readonly DOGetter<T> getter;
        private readonly DOSetter<T> setter;
        private readonly Func<T, T, float, T> lerp;
        private readonly T end;
        private T start;

        internal TweenerCore(object target, DOGetter<T> getter, DOSetter<T> setter, T end, float duration, Func<T, T, float, T> lerp)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.end = end;
            this.duration = duration;
            this.lerp = lerp;
            DOTweenComponent.Add(this);
        }

        internal override void Startup() { start = getter(); }
        internal override void Goto(float time) { setter(lerp(start, end, Eased(time))); }
    }

    /// <summary>Tweens placed on one time line: Append after the end, Join at the last one's start.</summary>
    public sealed class Sequence : Tween
    {
        private readonly List<Tween> items = new List<Tween>();
        private readonly List<float> starts = new List<float>();
        private readonly List<bool> done = new List<bool>();
        internal float lastStart;

        internal Sequence() { ease = Ease.Linear; DOTweenComponent.Add(this); }

        internal void Insert(float at, Tween t)
        {
            if (t == null) return;
            DOTweenComponent.Remove(t);
            t.nested = true;
            items.Add(t);
            starts.Add(at);
            done.Add(false);
            lastStart = at;
            duration = Math.Max(duration, at + t.duration);
        }

        internal override void Startup() { }

        internal override void Goto(float time)
        {
            for (int i = 0; i < items.Count; i++)
            {
                if (time < starts[i] || done[i]) continue;
                Tween t = items[i];
                if (!t.started) { t.started = true; t.Startup(); }
                float local = time - starts[i];
                if (local < t.duration) { t.Goto(local); continue; }
                t.Goto(t.duration);
                done[i] = true;
                t.onComplete?.Invoke();
            }
        }

        /// <summary>A new loop puts the started tweens back to their start values, last first.</summary>
        internal override void Rewind()
        {
            for (int i = items.Count - 1; i >= 0; i--)
            {
                if (items[i].started) items[i].Goto(0f);
                done[i] = false;
            }
        }

        internal override bool TargetGone() { return items.Exists(t => t.TargetGone()); }
    }

    public static class DOTween
    {
        public static Sequence Sequence() { return new Sequence(); }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new TweenerCore<float>(null, getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t);
        }
    }
}

namespace DG.Tweening.Core
{
    using UnityEngine;

    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>The updater the stand-in creates for itself (kept across scenes); advances every playing tween each frame.</summary>
    public class DOTweenComponent : MonoBehaviour
    {
        private static DOTweenComponent instance;
        internal static readonly List<Tween> Tweens = new List<Tween>();

        internal static void Add(Tween t)
        {
            if (instance == null)
            {
                // First use, or the engine was reset: old tweens belong to destroyed objects.
                Tweens.Clear();
                GameObject go = new GameObject();
                go.name = "[DOTween]";
                DontDestroyOnLoad(go);
                instance = go.AddComponent<DOTweenComponent>();
            }
            Tweens.Add(t);
        }

        internal static void Remove(Tween t) { Tweens.Remove(t); }

        private void Update()
        {
            float dt = Time.deltaTime;
            foreach (Tween t in Tweens.ToArray())
            {
                if (t.killed) continue;
                try
                {
                    if (t.TargetGone()) { t.KillTween(false); continue; }
                    if (!t.Advance(dt)) continue;
                    t.killed = true;
                    Tweens.Remove(t);
                    t.onComplete?.Invoke();
                }
                catch (Exception e)
                {
                    // As DOTween's safe mode: the failing tween stops, the others go on.
                    Debug.LogError("[DOTween] tween stopped: " + e);
                    t.killed = true;
                    Tweens.Remove(t);
                }
            }
        }
    }
}
