// Stand-in for DG.Tweening's DOTween, its shortcuts and its setting extensions: tweens start playing when made.
using UnityEngine;
using DG.Tweening.Core;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Sequence Sequence()
        {
            Sequence sequence = new Sequence();
            TweenRunner.Add(sequence);
            return sequence;
        }

        // From the getter's value when the tween starts to endValue.
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float start = 0f;
            return Play(new Tweener(duration, () => start = getter(), t => setter(start + (endValue - start) * t)));
        }

        internal static Tweener Play(Tweener tweener)
        {
            TweenRunner.Add(tweener);
            return tweener;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = Vector3.zero;
            return DOTween.Play(new Tweener(duration, () => start = target.position, t => target.position = Vector3.LerpUnclamped(start, endValue, t)));
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            Quaternion start = Quaternion.identity, end = Quaternion.Euler(endValue);
            return DOTween.Play(new Tweener(duration, () => start = target.localRotation, t => target.localRotation = Quaternion.SlerpUnclamped(start, end, t)));
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        /// <summary>
        /// DOTween pools recyclable tweens for reuse; here the flag is stored, but nothing reads
        /// it.
        /// </summary>
        public static T SetRecyclable<T>(this T t, bool recyclable) where T : Tween
        {
            t.recyclable = recyclable;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Add(t);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.Add(new Tweener(interval, () => { }, t => { }));
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            s.Add(new Tweener(0f, () => { }, t => callback()));
            return s;
        }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || t.killed)
                return;
            if (complete)
                TweenRunner.Finish(t);
            t.killed = true;
            TweenRunner.Remove(t);
        }

        public static void Complete(this Tween t)
        {
            if (t == null || t.killed)
                return;
            TweenRunner.Finish(t);
            t.killed = true;
            TweenRunner.Remove(t);
        }

        /// <summary>
        /// DOTween answers false, with a warning, for a null or killed tween. This one throws on
        /// null and still reads the flag of a killed tween, so a tween that ran to its end gives
        /// true.
        /// </summary>
        public static bool IsComplete(this Tween t)
        {
            return t.complete;
        }

        public static bool IsPlaying(this Tween t)
        {
            return !t.killed && !t.complete && t.playing;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            t.playing = true;
            return t;
        }
    }
}
