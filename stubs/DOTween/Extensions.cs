// Stand-in for DOTween (Demigiant, DG.Tweening): the settings, control and shortcut extension methods the scripts call.
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Kill lives in the global namespace so that it binds everywhere, also in KHUIContinue.cs, which calls
/// continueTween.Kill(false) without importing DG.Tweening; as in DOTween, killing a null tween does nothing.
/// </summary>
public static class TweenKillExtensions
{
    public static void Kill(this Tween t, bool complete = false)
    {
        if (t != null) t.KillTween(complete);
    }
}

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static Sequence Append(this Sequence s, Tween t) { s.Insert(s.duration, t); return s; }
        public static Sequence Join(this Sequence s, Tween t) { s.Insert(s.lastStart, t); return s; }
    }

    public static class TweenExtensions
    {
        /// <summary>Tweens play on their own from the next frame; Play only hands the tween back.</summary>
        public static T Play<T>(this T t) where T : Tween { return t; }
    }

    public static class ShortcutExtensions
    {
        /// <summary>Kills the playing tweens whose target is this component, its transform or its game object.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            int killed = 0;
            foreach (Tween t in DOTweenComponent.Tweens.ToArray())
            {
                if (t.target == null) continue;
                if (ReferenceEquals(t.target, target) || ReferenceEquals(t.target, target.transform) || ReferenceEquals(t.target, target.gameObject))
                {
                    t.KillTween(complete);
                    killed++;
                }
            }
            return killed;
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return new TweenerCore<Vector3>(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, Vector3.Lerp);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return new TweenerCore<float>(target, () => target.localPosition.y, y =>
            {
                Vector3 p = target.localPosition;
                p.y = y;
                target.localPosition = p;
            }, endValue, duration, Lerp);
        }

        /// <summary>Turns each axis the short way round to the end angles.</summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            return new TweenerCore<Vector3>(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration,
                (a, b, t) => new Vector3(a.x + Turn(a.x, b.x) * t, a.y + Turn(a.y, b.y) * t, a.z + Turn(a.z, b.z) * t));
        }

        internal static float Lerp(float a, float b, float t) { return a + (b - a) * t; }

        private static float Turn(float from, float to)
        {
            float d = (to - from) % 360f;
            return d > 180f ? d - 360f : d < -180f ? d + 360f : d;
        }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return new TweenerCore<float>(target, () => target.alpha, a => target.alpha = a, endValue, duration, ShortcutExtensions.Lerp);
        }

        /// <summary>Fades the alpha of an Image or a Text, keeping its colour.</summary>
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return new TweenerCore<float>(target, () => target.color.a, a =>
            {
                Color c = target.color;
                c.a = a;
                target.color = c;
            }, endValue, duration, ShortcutExtensions.Lerp);
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            return new TweenerCore<Color>(target, () => target.color, c => target.color = c, endValue, duration,
                (a, b, t) => new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t));
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return new TweenerCore<float>(target, () => target.fillAmount, f => target.fillAmount = f, endValue, duration, ShortcutExtensions.Lerp);
        }
    }
}
