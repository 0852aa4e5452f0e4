// Stand-in for DOTween (DG.Tweening): the called shortcuts (DOMoveY, Material.DOColor, Material.DOFade) on a small tween engine advanced by the
// engine's frame loop with Time.deltaTime; a tween ends exactly on its end value, then OnComplete fires.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Only these five eases exist here. DOTween's own enum has many more, so the same names carry
    /// different numeric values than in the library. Unset falls to the OutQuad curve in Evaluate.
    /// </summary>
    public enum Ease { Unset, Linear, InQuad, OutQuad, InOutQuad }
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal float duration, delay, elapsed;
        internal Ease ease = DOTween.defaultEaseType;
        internal TweenCallback onComplete;
        internal int createdFrame = Time.frameCount;
        internal bool started, killed;

        internal abstract bool TargetAlive { get; }
        internal abstract void Startup();
        internal abstract void Apply(float easedTime, bool end);

        public bool IsActive() => !killed;
        public void Kill(bool complete = false) { if (killed) return; if (complete) Complete(); killed = true; }

        public void Complete()
        {
            if (killed) return;
            if (!started) { started = true; Startup(); }
            killed = true;
            Apply(1f, true);
            onComplete?.Invoke();
        }

        // One frame: delay first, then the eased value; past the duration the end value is set exactly and OnComplete runs.
        internal void Step(float dt)
        {
            if (killed || Time.frameCount == createdFrame) return;
            if (!TargetAlive) { killed = true; return; }
            if (delay > 0f) { delay -= dt; if (delay > 0f) return; dt = -delay; delay = 0f; }
            if (!started) { started = true; Startup(); }
            elapsed += dt;
            if (elapsed >= duration - 1e-5f) { Complete(); return; }
            Apply(Evaluate(ease, elapsed / duration), false);
        }

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
                default: return t * (2f - t);
            }
        }
    }

    public sealed class Tweener : Tween
    {
        readonly UnityEngine.Object target;
        readonly Action<float, bool> apply;
        readonly Action startup;
        internal Tweener(UnityEngine.Object target, float duration, Action startup, Action<float, bool> apply)
        {
            this.target = target; this.duration = duration; this.startup = startup; this.apply = apply;
            DOTween.Add(this);
        }
        internal override bool TargetAlive => target != null;
        internal override void Startup() => startup();
        internal override void Apply(float easedTime, bool end)
        {
            try { apply(easedTime, end); }
            catch (Exception) { killed = true; }
        }
    }

    public static class DOTween
    {
        public static Ease defaultEaseType = Ease.OutQuad;
        static readonly List<Tween> tweens = new List<Tween>();
        static bool hooked;

        internal static void Add(Tween t)
        {
            // Tweens are driven from the host's Engine.OnUpdate event on first use, and no
            // GameObject or component is created. The library instead runs its tweens from a
            // [DOTween] object it creates.
            if (!hooked) { hooked = true; Engine.OnUpdate += Update; }
            tweens.Add(t);
        }

        static void Update()
        {
            foreach (var t in tweens.ToArray())
                try { t.Step(Time.deltaTime); } catch (Exception e) { Debug.LogException(e); }
            tweens.RemoveAll(t => t.killed);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float from = 0f;
            return new Tweener(target, duration, () => from = target.position.y, (t, end) =>
            {
                var p = target.position;
                p.y = end ? endValue : from + (endValue - from) * t;
                if (snapping) p.y = Mathf.Round(p.y);
                target.position = p;
            });
        }

        public static Tweener DOColor(this Material target, Color endValue, float duration)
        {
            Color from = default;
            return new Tweener(target, duration, () => from = target.color,
                (t, end) => target.color = end ? endValue : Color.Lerp(from, endValue, t));
        }

        public static Tweener DOFade(this Material target, float endValue, float duration)
        {
            float from = 0f;
            return new Tweener(target, duration, () => from = target.color.a, (t, end) =>
            {
                var c = target.color;
                c.a = end ? endValue : from + (endValue - from) * t;
                target.color = c;
            });
        }
    }
}
