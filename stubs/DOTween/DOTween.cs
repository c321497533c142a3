// Stand-in for DOTween (DG.Tweening): tweens interpolate on each frame of the stand-in engine, honour SetDelay, SetLoops,
// SetEase, SetSpeedBased and SetUpdate, and call OnStart and OnComplete. Kill, DOKill and Clear stop them.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only four of DOTween's eases exist here; OutQuad, the default as in DOTween, is also Eased's
    /// fallback.
    /// </summary>
    public enum Ease
    {
        OutQuad,
        InSine,
        OutBack,
        InOutBack
    }

    public enum LoopType
    {
        Yoyo
    }

    public enum RotateMode
    {
        Fast
    }

    public interface IDOTweenInit
    {
    }

    public abstract class Tween
    {
        internal object target;
        internal float duration;
        internal float delay;
        internal int loops = 1;
        internal bool yoyo;
        internal bool speedBased;
        internal bool independentUpdate;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onStart;
        internal TweenCallback onComplete;
        float _elapsed;
        bool _started;

        // Called once the delay is over: takes the start value and returns the distance (for speed-based tweens).
        internal abstract float Begin();

        internal abstract void Apply(float t);

        // Advances the tween; returns true once it has completed.
        internal bool Advance(float dt)
        {
            if (delay > 0)
            {
                delay -= dt;
                if (delay > 0)
                    return false;
                dt = -delay;
            }
            if (!_started)
            {
                _started = true;
                float distance = Begin();
                if (speedBased)
                    duration = duration > 0 ? distance / duration : 0;
                if (onStart != null)
                    onStart();
            }
            _elapsed += dt;
            float total = loops < 0 ? float.MaxValue : duration * loops;
            if (duration <= 0 || _elapsed >= total)
            {
                Apply(yoyo && loops > 0 && loops % 2 == 0 ? 0 : 1);
                return true;
            }
            int loop = (int)(_elapsed / duration);
            float t = (_elapsed - loop * duration) / duration;
            Apply(yoyo && loop % 2 == 1 ? 1 - t : t);
            return false;
        }

        internal void Complete()
        {
            if (!_started)
            {
                _started = true;
                Begin();
            }
            Apply(1);
            if (onComplete != null)
                onComplete();
        }

        internal float Eased(float t)
        {
            const float s = 1.70158f;
            switch (ease)
            {
                case Ease.InSine:
                    return 1 - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutBack:
                    t -= 1;
                    return t * t * ((s + 1) * t + s) + 1;
                case Ease.InOutBack:
                    float s2 = s * 1.525f;
                    t *= 2;
                    if (t < 1)
                        return 0.5f * (t * t * ((s2 + 1) * t - s2));
                    t -= 2;
                    return 0.5f * (t * t * ((s2 + 1) * t + s2) + 2);
                default:
                    return -t * (t - 2);
            }
        }
    }

    public abstract class Tweener : Tween
    {
    }

    public static class DOTween
    {
        static readonly List<Tween> Tweens = new List<Tween>();
        static bool _hooked;

        public static IDOTweenInit Init()
        {
            Hook();
            // Returns null, unlike DOTween, whose Init returns an object that settings can be
            // chained on.
            return null;
        }

        public static void Clear(bool destroy = false)
        {
            // The destroy argument is ignored here; tweens are only dropped from the list, and
            // none of them has OnComplete called.
            Tweens.Clear();
        }

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Add(new TweenerCore<float, float, FloatOptions>(null, () => getter(), v => setter(v),
                (start, t) => start + (endValue - start) * t, start => Math.Abs(endValue - start), duration));
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            Hook();
            Tweens.Add(tween);
            return tween;
        }

        internal static int Kill(object target, bool complete)
        {
            int count = 0;
            foreach (var tween in Tweens.ToArray())
            {
                if (!ReferenceEquals(tween.target, target) || !Tweens.Remove(tween))
                    continue;
                count++;
                if (complete)
                    tween.Complete();
            }
            return count;
        }

        static void Hook()
        {
            if (_hooked)
                return;
            _hooked = true;
            Engine.LateTick += Update;
        }

        static void Update(float scaled, float unscaled)
        {
            foreach (var tween in Tweens.ToArray())
            {
                if (!Tweens.Contains(tween))
                    continue;
                var obj = tween.target as UnityEngine.Object;
                if (!ReferenceEquals(obj, null) && obj == null)
                {
                    Tweens.Remove(tween);
                    continue;
                }
                if (tween.Advance(tween.independentUpdate ? unscaled : scaled))
                {
                    Tweens.Remove(tween);
                    if (tween.onComplete != null)
                        tween.onComplete();
                }
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onStart = action;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.yoyo = loopType == LoopType.Yoyo;
            return t;
        }

        public static T SetSpeedBased<T>(this T t) where T : Tween
        {
            t.speedBased = true;
            return t;
        }

        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.independentUpdate = isIndependentUpdate;
            return t;
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    // A tween between a start value taken when it begins and an end value: DOTween.To's result, and every shortcut's.
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener
    {
        readonly Func<T1> _get;
        readonly Action<T1> _set;
        readonly Func<T1, float, T1> _at;
        readonly Func<T1, float> _distance;
        T1 _start;

        internal TweenerCore(object target, Func<T1> get, Action<T1> set, Func<T1, float, T1> at, Func<T1, float> distance, float duration)
        {
            this.target = target;
            this.duration = duration;
            _get = get;
            _set = set;
            _at = at;
            _distance = distance;
        }

        internal override float Begin()
        {
            _start = _get();
            return _distance(_start);
        }

        internal override void Apply(float t)
        {
            _set(_at(_start, Eased(t)));
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct FloatOptions
    {
    }
}

namespace DG.Tweening.Plugins.Core.PathCore
{
    // One file imports the namespace and uses nothing from it.
    public class Path
    {
    }
}
