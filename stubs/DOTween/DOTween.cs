// Stand-in for DOTween's API (DG.Tweening), written from the game's calls: tweens and sequences advance with the host's
// frames (UnityEngine.Engine.updaters) and always reach their end value; a tween whose target object is destroyed stops
// without completing. Eases are plain curves; nothing else of the library is here.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);

    /// <summary>
    /// Only seven of DOTween's eases are here, and their numbers differ from the library's:
    /// DOTween's enum starts with Unset, so Linear is 1 there and 0 here.
    /// </summary>
    public enum Ease { Linear, OutQuad, OutSine, InOutCirc, InOutExpo, InOutBack, OutElastic }

    public abstract class Tween
    {
        internal float duration, delay, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onUpdate, onComplete;
        internal bool started, completed, killed, nested;

        // Time the tween covers inside a sequence, its delay included.
        internal float FullDuration => delay + duration;

        internal abstract bool TargetGone { get; }
        internal abstract void Startup();
        internal abstract void Render(float easedProgress, float time);

        // Puts the tween at `time` seconds after its start (after its delay).
        internal void Goto(float time)
        {
            if (killed || completed) return;
            if (!started)
            {
                started = true;
                Startup();
            }
            float p = duration <= 0f ? 1f : Math.Min(1f, Math.Max(0f, time / duration));
            try
            {
                Render(p >= 1f ? 1f : Easing.Evaluate(ease, p), time);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                killed = true;
                return;
            }
            Call(onUpdate);
            if (p >= 1f && !killed)
            {
                completed = true;
                Call(onComplete);
            }
        }

        internal void Call(TweenCallback callback)
        {
            if (callback == null) return;
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                killed = true;
            }
        }

        // One frame of a free-standing tween; true when it is finished or killed.
        internal bool Advance(float dt)
        {
            if (killed || completed) return true;
            if (TargetGone)
            {
                killed = true;
                return true;
            }
            if (!started && elapsed + dt < delay)
            {
                elapsed += dt;
                return false;
            }
            elapsed += dt;
            Goto(elapsed - delay);
            return killed || completed;
        }

        /// <summary>
        /// DOTween gives the game Kill as an extension method that can also complete the tween;
        /// here it is internal, and it only marks the tween killed, with no callback.
        /// </summary>
        internal void Kill() => killed = true;
    }

    public class Tweener : Tween
    {
        readonly UnityEngine.Object target;
        readonly Action startup;
        readonly Action<float, float> render;

        internal Tweener(UnityEngine.Object target, float duration, Action startup, Action<float, float> render)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
            this.render = render;
            TweenRunner.Add(this);
        }

        internal override bool TargetGone => !ReferenceEquals(target, null) && target == null;
        internal override void Startup() => startup?.Invoke();
        internal override void Render(float easedProgress, float time) => render(easedProgress, time);
    }

    public sealed class Sequence : Tween
    {
        readonly List<(float at, Tween tween)> tweens = new List<(float, Tween)>();
        readonly List<(float at, TweenCallback callback)> callbacks = new List<(float, TweenCallback)>();
        readonly HashSet<int> calledBack = new HashSet<int>();
        float lastStart;

        internal Sequence()
        {
            ease = Ease.Linear;
            TweenRunner.Add(this);
        }

        internal override bool TargetGone => tweens.Exists(t => t.tween.TargetGone);
        internal override void Startup() { }

        internal override void Render(float easedProgress, float time)
        {
            float at = duration <= 0f ? 0f : Math.Min(duration, Math.Max(0f, easedProgress * duration));
            if (easedProgress >= 1f) at = duration;
            foreach (var (start, tween) in tweens.ToArray())
            {
                float local = at - start - tween.delay;
                if (local >= 0f || tween.started) tween.Goto(Math.Max(0f, local));
            }
            for (int i = 0; i < callbacks.Count && !killed; i++)
                if (callbacks[i].at <= at && calledBack.Add(i)) Call(callbacks[i].callback);
        }

        Sequence Insert(float at, Tween t)
        {
            if (t == null) return this;
            TweenRunner.Remove(t);
            t.nested = true;
            tweens.Add((at, t));
            lastStart = at;
            duration = Math.Max(duration, at + t.FullDuration);
            return this;
        }

        public Sequence Append(Tween t) => Insert(duration, t);
        public Sequence Join(Tween t) => Insert(lastStart, t);

        public Sequence AppendInterval(float interval)
        {
            duration += Math.Max(0f, interval);
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            callbacks.Add((duration, callback));
            return this;
        }
    }

    public static class DOTween
    {
        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            int from = 0;
            return new Tweener(null, duration, () => from = getter(),
                (p, t) => setter(p >= 1f ? endValue : (int)Math.Round(from + (endValue - from) * (double)p)));
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float from = 0f;
            return new Tweener(null, duration, () => from = getter(),
                (p, t) => setter(p >= 1f ? endValue : from + (endValue - from) * p));
        }

        public static Sequence Sequence() => new Sequence();

        // Drops every running tween (for a fresh start of the host).
        internal static void Clear() => TweenRunner.Clear();
    }

    public static class ShortcutExtensions
    {
        static Vector3 Lerp(Vector3 a, Vector3 b, float p) => a + (b - a) * p;

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return new Tweener(target, duration, () => from = target.localScale,
                (p, t) => target.localScale = p >= 1f ? endValue : Lerp(from, endValue, p));
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return new Tweener(target, duration, () => from = target.position,
                (p, t) => target.position = p >= 1f ? endValue : Lerp(from, endValue, p));
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            float from = 0f;
            return new Tweener(target, duration, () => from = target.position.y, (p, t) =>
            {
                Vector3 pos = target.position;
                pos.y = p >= 1f ? endValue : from + (endValue - from) * p;
                target.position = pos;
            });
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            float from = 0f;
            return new Tweener(target, duration, () => from = target.localPosition.x, (p, t) =>
            {
                Vector3 pos = target.localPosition;
                pos.x = p >= 1f ? endValue : from + (endValue - from) * p;
                target.localPosition = pos;
            });
        }

        // Moves to endValue along a straight line with numJumps hops of jumpPower height on the way.
        public static Tweener DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            // DOTween's DOJump returns a Sequence and has an optional snapping argument; here a
            // single Tweener lerps in a straight line and adds the hops on top. With jumps = 2 at
            // p = 0.25, hop = 0.5, so the lift is jumpPower * 4 * 0.5 * 0.5 = jumpPower, the top
            // of the first hop.
            Vector3 from = Vector3.zero;
            int jumps = Math.Max(1, numJumps);
            return new Tweener(target, duration, () => from = target.position, (p, t) =>
            {
                if (p >= 1f)
                {
                    target.position = endValue;
                    return;
                }
                float hop = p * jumps - (float)Math.Floor(p * jumps);
                target.position = Lerp(from, endValue, p) + Vector3.up * (jumpPower * 4f * hop * (1f - hop));
            });
        }

        // Shakes the scale around its start by `punch`, dying out, and ends on the start scale.
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            Vector3 from = Vector3.one;
            int swings = Math.Max(1, vibrato);
            Tweener tween = new Tweener(target, duration, () => from = target.localScale, (p, t) =>
            {
                float wave = p >= 1f ? 0f : (float)Math.Sin(p * swings * Math.PI) * (1f - p);
                if (wave < 0f) wave *= Mathf.Clamp01(elasticity);
                target.localScale = from + punch * wave;
            });
            tween.ease = Ease.Linear;
            return tween;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null) t.ease = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null && !t.started) t.delay = Math.Max(0f, delay);
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onUpdate = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onComplete = action;
            return t;
        }
    }

    internal static class Easing
    {
        internal static float Evaluate(Ease ease, float p)
        {
            const double c1 = 1.70158, c2 = c1 * 1.525, c4 = 2 * Math.PI / 3;
            double x = p;
            switch (ease)
            {
                case Ease.Linear: return p;
                case Ease.OutSine: return (float)Math.Sin(x * Math.PI / 2);
                case Ease.InOutCirc:
                    return (float)(x < 0.5 ? (1 - Math.Sqrt(1 - 4 * x * x)) / 2 : (Math.Sqrt(1 - Math.Pow(-2 * x + 2, 2)) + 1) / 2);
                case Ease.InOutExpo:
                    if (p <= 0f) return 0f;
                    return (float)(x < 0.5 ? Math.Pow(2, 20 * x - 10) / 2 : (2 - Math.Pow(2, -20 * x + 10)) / 2);
                case Ease.InOutBack:
                    return (float)(x < 0.5
                        ? Math.Pow(2 * x, 2) * ((c2 + 1) * 2 * x - c2) / 2
                        : (Math.Pow(2 * x - 2, 2) * ((c2 + 1) * (x * 2 - 2) + c2) + 2) / 2);
                case Ease.OutElastic:
                    if (p <= 0f) return 0f;
                    return (float)(Math.Pow(2, -10 * x) * Math.Sin((x * 10 - 0.75) * c4) + 1);
                default: return (float)(1 - (1 - x) * (1 - x));
            }
        }
    }

    // Runs the free-standing tweens once per frame; tweens inside a sequence are driven by their sequence.
    internal static class TweenRunner
    {
        static readonly List<Tween> running = new List<Tween>();
        static readonly Action<float> tick = Tick;

        internal static void Add(Tween t)
        {
            if (!Engine.updaters.Contains(tick)) Engine.updaters.Add(tick);
            running.Add(t);
        }

        internal static void Remove(Tween t) => running.Remove(t);
        internal static void Clear() => running.Clear();

        static void Tick(float dt)
        {
            foreach (Tween t in running.ToArray())
                if (running.Contains(t) && t.Advance(dt)) running.Remove(t);
        }
    }
}
