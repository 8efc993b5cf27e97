// Stand-in for DG.Tweening's tweens: each frame of the engine's loop moves the running tweens towards their end values and runs their callbacks.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only four of DOTween's many eases exist here.
    /// </summary>
    public enum Ease
    {
        Linear,
        OutSine,
        OutQuad,
        OutBack
    }

    public abstract class Tween
    {
        internal float duration;
        internal float elapsed;
        internal bool started;
        internal bool complete;
        internal bool killed;
        internal bool playing = true;
        internal bool recyclable;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;

        // Moves the tween on by the given time; the time left over once it is complete, or -1 while it runs.
        internal virtual float Advance(float deltaTime)
        {
            if (!started)
            {
                started = true;
                Begin();
            }
            elapsed += deltaTime;
            float left = elapsed - duration;
            if (left < 0f)
            {
                Apply(Evaluate(ease, elapsed / duration));
                return -1f;
            }
            elapsed = duration;
            Apply(1f);
            complete = true;
            if (onComplete != null)
                onComplete();
            return left;
        }

        internal abstract void Begin();

        internal abstract void Apply(float t);

        static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.OutSine:
                    return (float)Math.Sin(t * Math.PI / 2);
                case Ease.OutBack:
                    const float s = 1.70158f;
                    t -= 1f;
                    return t * t * ((s + 1f) * t + s) + 1f;
                default:
                    return t * (2f - t);
            }
        }
    }

    public class Tweener : Tween
    {
        readonly Action begin;
        readonly Action<float> apply;

        internal Tweener(float duration, Action begin, Action<float> apply)
        {
            this.duration = duration;
            this.begin = begin;
            this.apply = apply;
        }

        internal override void Begin()
        {
            begin();
        }

        internal override void Apply(float t)
        {
            apply(t);
        }
    }

    // Tweens, waits and callbacks played one after another.
    public sealed class Sequence : Tween
    {
        readonly List<Tween> steps = new List<Tween>();
        int current;

        internal void Add(Tween step)
        {
            TweenRunner.Remove(step);
            steps.Add(step);
            duration += step.duration;
        }

        internal override void Begin()
        {
        }

        /// <summary>
        /// DOTween eases a whole sequence by the sequence's own ease. Here this is empty and
        /// Sequence.Advance never calls it, so SetEase on a sequence changes nothing and each step
        /// keeps its own ease.
        /// </summary>
        internal override void Apply(float t)
        {
        }

        internal override float Advance(float deltaTime)
        {
            started = true;
            while (current < steps.Count)
            {
                deltaTime = steps[current].Advance(deltaTime);
                if (deltaTime < 0f)
                    return -1f;
                current++;
            }
            complete = true;
            if (onComplete != null)
                onComplete();
            return deltaTime;
        }
    }

    // The object whose Update moves every running tween.
    internal sealed class TweenRunner : MonoBehaviour
    {
        static readonly List<Tween> running = new List<Tween>();
        static TweenRunner runner;

        internal static void Add(Tween tween)
        {
            if (runner == null)
            {
                GameObject host = new GameObject("[DOTween]");
                DontDestroyOnLoad(host);
                runner = host.AddComponent<TweenRunner>();
            }
            running.Add(tween);
        }

        internal static void Remove(Tween tween)
        {
            running.Remove(tween);
        }

        // Runs the tween to its end at once.
        internal static void Finish(Tween tween)
        {
            if (!tween.complete)
                tween.Advance(float.MaxValue);
        }

        void Update()
        {
            foreach (Tween tween in running.ToArray())
            {
                if (tween.killed || tween.complete)
                {
                    running.Remove(tween);
                    continue;
                }
                if (tween.playing)
                    tween.Advance(Time.deltaTime);
                if (tween.complete)
                {
                    tween.killed = true;
                    running.Remove(tween);
                }
            }
        }
    }
}
