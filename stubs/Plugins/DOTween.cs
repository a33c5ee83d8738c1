// Replaces DOTween + DOTweenModuleUI (DG.Tweening): the tweens src starts, run on UnityEngine.Engine.Frame.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening.Plugins.Options
{
    public struct VectorOptions { }
    public struct ColorOptions { }
}

namespace DG.Tweening.Core
{
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        readonly Func<T1> getter;
        readonly Action<T1, float> apply;
        T1 startValue;

        internal TweenerCore(UnityEngine.Object target, float duration, Func<T1> getter, Action<T1, float> apply)
        {
            this.target = target; this.duration = duration; this.getter = getter; this.apply = apply;
        }

        internal override void Startup() { startValue = getter(); }
        internal override void Apply(float t) { apply(startValue, t); }
    }
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// A tween here holds only its target, timing, delay and onComplete. DOTween's Kill, Pause,
    /// loops and SetEase have no counterpart here, so a tween runs until it completes or its target
    /// is destroyed.
    /// </summary>
    public abstract class Tween
    {
        internal UnityEngine.Object target;
        internal float duration, delay, elapsed;
        internal bool started;
        internal TweenCallback onComplete;

        internal abstract void Startup();
        internal abstract void Apply(float t);

        // Advances by dt; true when the tween is over (completed, or its target was destroyed).
        internal bool Step(float dt, out bool completed)
        {
            completed = false;
            if (target == null) return true;
            if (delay > 0) { delay -= dt; if (delay > 0) return false; dt = -delay; delay = 0; }
            if (!started) { started = true; Startup(); }
            elapsed += dt;
            // Every tween here uses this one fixed ease, Ease.OutQuad. DOTween lets SetEase pick a
            // different ease for each tween.
            float t = duration <= 0 ? 1 : Math.Min(1f, elapsed / duration);
            Apply(t * (2 - t)); // Ease.OutQuad, DOTween's default ease
            return completed = t >= 1;
        }
    }

    public abstract class Tweener : Tween { }

    public static class DOTween
    {
        public static float timeScale = 1;
        static readonly List<Tween> tweens = new List<Tween>();

        internal static TweenerCore<T, T, O> To<T, O>(UnityEngine.Object target, float duration, Func<T> getter, Action<T, float> apply) where O : struct
        {
            var tween = new TweenerCore<T, T, O>(target, duration, getter, apply);
            tweens.Add(tween);
            Engine.Frame -= Update; // (re)subscribe once, also after an engine reset
            Engine.Frame += Update;
            return tween;
        }

        static void Update(float deltaTime)
        {
            foreach (var tween in tweens.ToArray())
            {
                if (!tween.Step(deltaTime * timeScale, out bool completed)) continue;
                tweens.Remove(tween);
                if (completed && tween.onComplete != null) tween.onComplete(); // an exception here is reported by the engine
            }
        }

        internal static float Lerp(float a, float b, float t, bool snapping = false)
        {
            float v = a + (b - a) * t;
            return snapping ? (float)Math.Round(v) : v;
        }

        internal static Color Lerp(Color a, Color b, float t)
        {
            return new Color(Lerp(a.r, b.r, t), Lerp(a.g, b.g, t), Lerp(a.b, b.b, t), Lerp(a.a, b.a, t));
        }
    }

    public static class ShortcutExtensions
    {
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.To<Vector3, VectorOptions>(target, duration, () => target.localPosition, (s, t) =>
            {
                Vector3 p = target.localPosition; p.x = DOTween.Lerp(s.x, endValue, t, snapping); target.localPosition = p;
            });
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.To<Vector3, VectorOptions>(target, duration, () => target.localPosition, (s, t) =>
            {
                Vector3 p = target.localPosition; p.y = DOTween.Lerp(s.y, endValue, t, snapping); target.localPosition = p;
            });
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To<Vector3, VectorOptions>(target, duration, () => target.localScale, (s, t) =>
                target.localScale = new Vector3(DOTween.Lerp(s.x, endValue.x, t), DOTween.Lerp(s.y, endValue.y, t), DOTween.Lerp(s.z, endValue.z, t)));
        }
    }

    public static class DOTweenModuleUI
    {
        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Image target, Color endValue, float duration)
        {
            return DOTween.To<Color, ColorOptions>(target, duration, () => target.color, (s, t) => target.color = DOTween.Lerp(s, endValue, t));
        }

        // Only one tween per image in src, so blending behaves as DOColor.
        public static Tweener DOBlendableColor(this Image target, Color endValue, float duration)
        {
            return target.DOColor(endValue, duration);
        }

        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Image target, float endValue, float duration)
        {
            return DOTween.To<Color, ColorOptions>(target, duration, () => target.color, (s, t) =>
            {
                Color c = target.color; c.a = DOTween.Lerp(s.a, endValue, t); target.color = c;
            });
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.To<Vector2, VectorOptions>(target, duration, () => target.anchoredPosition, (s, t) =>
            {
                Vector2 p = target.anchoredPosition; p.y = DOTween.Lerp(s.y, endValue, t, snapping); target.anchoredPosition = p;
            });
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
    }
}
