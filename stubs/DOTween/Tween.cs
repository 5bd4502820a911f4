// Stand-in for DOTween (DG.Tweening): Tween, Tweener, Sequence, TweenCallback, RotateMode and OnComplete.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum RotateMode { Fast, FastBeyond360 }

    /// <summary>Anything that plays over time: advanced by TweenRunner, or by the Sequence it was appended to.</summary>
    public abstract class Tween
    {
        internal TweenCallback onComplete;
        internal bool finished;
        internal bool killed;
        internal bool queued;            // appended to a sequence: only the sequence advances it

        /// <summary>Advances by dt seconds. Returns the time left over once finished (or killed), else -1.</summary>
        internal abstract float Step(float dt);

        /// <summary>A killed tween stops at once: its target was destroyed.</summary>
        internal abstract bool TargetGone();

        internal void Finish()
        {
            finished = true;
            TweenRunner.Call(onComplete);
        }
    }

    /// <summary>Moves one value of one target from its value when the tween starts playing to an end value, linearly.</summary>
    public class Tweener : Tween
    {
        internal UnityEngine.Object target;
        internal float duration;
        internal float elapsed;
        internal bool started;
        internal bool applied;           // duration 0: the end value was applied at creation
        internal Action begin;           // reads the start value
        internal Action<float> apply;    // sets the value at progress 0..1 (1 = exactly the end value)

        internal Tweener(UnityEngine.Object target, float duration, Action begin, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            this.apply = apply;
            if (duration <= 0f)
            {
                begin();
                apply(1f);
                started = true;
                applied = true;
            }
            TweenRunner.Add(this);
        }

        internal override bool TargetGone()
        {
            return (object)target != null && target == null;
        }

        internal override float Step(float dt)
        {
            if (killed || TargetGone()) { killed = true; return 0f; }
            if (!started) { started = true; begin(); }
            elapsed += dt;
            if (elapsed >= duration)
            {
                if (!applied) apply(1f);
                float left = duration > 0f ? elapsed - duration : dt;
                Finish();
                return left < 0f ? 0f : left;
            }
            apply(elapsed / duration);
            return -1f;
        }
    }

    /// <summary>Plays its appended tweens and callbacks one after the other.</summary>
    public class Sequence : Tween
    {
        internal List<object> items = new List<object>();   // Tween or TweenCallback
        internal int index;

        internal Sequence() { TweenRunner.Add(this); }

        /// <summary>Queues the tween: it stops running on its own and starts when the sequence reaches it.</summary>
        public Sequence Append(Tween t)
        {
            if (t == null) return this;
            t.queued = true;
            TweenRunner.Remove(t);
            Tweener tw = t as Tweener;
            if (tw != null && tw.applied) { tw.started = false; tw.applied = false; }   // re-applied when reached
            items.Add(t);
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            items.Add(callback);
            return this;
        }

        internal override bool TargetGone()
        {
            Tween current = index < items.Count ? items[index] as Tween : null;
            return current != null && current.TargetGone();
        }

        internal override float Step(float dt)
        {
            if (killed) return 0f;
            while (index < items.Count)
            {
                Tween t = items[index] as Tween;
                if (t == null)
                {
                    index++;
                    TweenRunner.Call((TweenCallback)items[index - 1]);
                    continue;
                }
                float left = t.Step(dt);
                if (t.killed) { killed = true; return 0f; }
                if (left < 0f) return -1f;
                dt = left;
                index++;
            }
            Finish();
            return dt;
        }
    }

    public static class DOTween
    {
        public static Sequence Sequence() { return new Sequence(); }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onComplete = action;
            return t;
        }
    }
}
