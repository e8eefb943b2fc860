// Stand-in for the DOTween tween library (DG.Tweening): tweens run in the engine stand-in's frame
// loop, from the value at their first frame to the end value, eased. Not DOTween's code.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Unset,
        Linear,
        InCubic,
        OutExpo
    }

    public class Tween
    {
        private static readonly List<Tween> _all = new List<Tween>();

        private readonly object _target;
        private readonly float _duration;
        private readonly Func<Action<float>> _start;
        private Action<float> _apply;
        private float _elapsed;
        private Ease _ease;
        private TweenCallback _onComplete;
        private bool _paused, _killed;

        internal Tween(object target, float duration, Func<Action<float>> start)
        {
            _target = target;
            _duration = duration;
            _start = start;
            _all.Add(this);
        }

        public Tween SetEase(Ease ease)
        {
            _ease = ease;
            return this;
        }

        public Tween OnComplete(TweenCallback action)
        {
            _onComplete = action;
            return this;
        }

        /// <summary>A tween of one float from its value at the first frame to the end value.</summary>
        internal static Tween To(object target, float duration, Func<float> getter, Action<float> setter, float endValue) =>
            new Tween(target, duration, () =>
            {
                var startValue = getter();
                return k => setter(startValue + (endValue - startValue) * k);
            });

        internal static int Each(object target, Action<Tween> action)
        {
            var found = _all.Where(t => !t._killed && t._target == target).ToList();
            found.ForEach(action);
            return found.Count;
        }

        internal void Kill() => _killed = true;
        internal void Pause(bool paused) => _paused = paused;

        internal static void KillAll() => _all.Clear();

        internal static void UpdateAll(float deltaTime)
        {
            foreach (var tween in _all.ToList())
            {
                if (tween._killed || tween._paused) continue;
                if (tween._target is UnityEngine.Object o && !o)
                {
                    tween._killed = true;
                    continue;
                }
                tween._apply ??= tween._start?.Invoke();
                tween._elapsed += deltaTime;
                var k = tween._duration <= 0 ? 1f : Math.Min(1f, tween._elapsed / tween._duration);
                Engine.Safe(() => tween._apply?.Invoke(Evaluate(tween._ease, k)));
                if (k < 1f - 1e-5f) continue;
                tween._killed = true;
                Engine.Safe(() => tween._onComplete?.Invoke());
            }
            _all.RemoveAll(t => t._killed);
        }

        private static float Evaluate(Ease ease, float k)
        {
            switch (ease)
            {
                case Ease.Linear: return k;
                case Ease.InCubic: return k * k * k;
                case Ease.OutExpo: return k >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * k);
                default: return 1f - (1f - k) * (1f - k); // OutQuad, the library's default ease
            }
        }
    }

    public static class DOVirtual
    {
        /// <summary>
        /// Engine kills every tween when a scene starts, so a pending delayed call is dropped here;
        /// in DOTween a call with no target carries on across a scene load.
        /// </summary>
        public static Tween DelayedCall(float delay, TweenCallback callback) => new Tween(null, delay, null).OnComplete(callback);
    }

    public static class ShortcutExtensions
    {
        public static Tween DOFade(this CanvasGroup target, float endValue, float duration) =>
            Tween.To(target, duration, () => target.alpha, v => target.alpha = v, endValue);

        public static Tween DOFade(this Image target, float endValue, float duration) =>
            Tween.To(target, duration, () => target.color.a, v =>
            {
                var color = target.color;
                color.a = v;
                target.color = color;
            }, endValue);

        public static Tween DOFillAmount(this Image target, float endValue, float duration) =>
            Tween.To(target, duration, () => target.fillAmount, v => target.fillAmount = v, endValue);

        public static Tween DOMove(this Transform target, Vector3 endValue, float duration) =>
            new Tween(target, duration, () =>
            {
                var startValue = target.position;
                return k => target.position = startValue + (endValue - startValue) * k;
            });

        public static Tween DOMoveX(this Transform target, float endValue, float duration) =>
            Tween.To(target, duration, () => target.position.x, v => target.position = new Vector3(v, target.position.y, target.position.z), endValue);

        public static Tween DOLocalMoveY(this Transform target, float endValue, float duration) =>
            Tween.To(target, duration, () => target.localPosition.y, v => target.localPosition = new Vector3(target.localPosition.x, v, target.localPosition.z), endValue);

        public static Tween DOAnchorPosX(this RectTransform target, float endValue, float duration) =>
            Tween.To(target, duration, () => target.anchoredPosition.x, v => target.anchoredPosition = new Vector2(v, target.anchoredPosition.y), endValue);

        public static Tween DOAnchorPosY(this RectTransform target, float endValue, float duration) =>
            Tween.To(target, duration, () => target.anchoredPosition.y, v => target.anchoredPosition = new Vector2(target.anchoredPosition.x, v), endValue);

        public static int DOKill(this Component target) => Tween.Each(target, t => t.Kill());
        public static int DOPause(this Component target) => Tween.Each(target, t => t.Pause(true));
        public static int DOPlay(this Component target) => Tween.Each(target, t => t.Pause(false));
    }
}
