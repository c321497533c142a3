// Stand-in for DOTween's shortcuts on Transform, RectTransform and Image.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static Tweener Move(Transform target, Func<Vector3, Vector3> end, float duration)
        {
            return DOTween.Add(new TweenerCore<Vector3, Vector3, FloatOptions>(target, () => target.localPosition, v => target.localPosition = v,
                (start, t) => Vector3.Lerp(start, end(start), t), start => Length(end(start) - start), duration));
        }

        static float Length(Vector3 v)
        {
            return (float)Math.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z);
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        /// <summary>
        /// snapping is ignored by every shortcut here, whereas DOTween rounds the values to whole
        /// numbers when it is true.
        /// </summary>
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Move(target, start => endValue, duration);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Move(target, start => new Vector3(endValue, start.y, start.z), duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Move(target, start => new Vector3(start.x, endValue, start.z), duration);
        }

        /// <summary>
        /// mode is ignored and angles are lerped per axis, so 350 to 10 degrees turns back through
        /// 180, where DOTween's Fast mode takes the short 20-degree way.
        /// </summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return DOTween.Add(new TweenerCore<Vector3, Vector3, FloatOptions>(target, () => target.localEulerAngles, v => target.localEulerAngles = v,
                (start, t) => Vector3.Lerp(start, endValue, t), start => Length(endValue - start), duration));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(new TweenerCore<Vector3, Vector3, FloatOptions>(target, () => target.localScale, v => target.localScale = v,
                (start, t) => Vector3.Lerp(start, endValue, t), start => Length(endValue - start), duration));
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        // Shakes the scale by punch, vibrato times, fading out, and ends where it began.
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            return DOTween.Add(new TweenerCore<Vector3, Vector3, FloatOptions>(target, () => target.localScale, v => target.localScale = v,
                (start, t) => t >= 1 ? start : start + punch * ((float)Math.Sin(t * vibrato * Math.PI) * (1 - t)), start => 0, duration).SetEase(Ease.InSine));
        }
    }

    public static class ShortcutExtensions46
    {
        static Tweener Anchor(RectTransform target, Func<Vector2, Vector2> end, float duration)
        {
            return DOTween.Add(new TweenerCore<Vector2, Vector2, FloatOptions>(target, () => target.anchoredPosition, v => target.anchoredPosition = v,
                (start, t) => start + (end(start) - start) * t, start => Vector2.Distance(start, end(start)), duration));
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return Anchor(target, start => new Vector2(endValue, start.y), duration);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return Anchor(target, start => new Vector2(start.x, endValue), duration);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return DOTween.Add(new TweenerCore<float, float, FloatOptions>(target, () => target.fillAmount, v => target.fillAmount = v,
                (start, t) => start + (endValue - start) * t, start => Math.Abs(endValue - start), duration));
        }
    }
}
