// Stand-in for DOTween's Tween, Tweener and Sequence (DOTween, not available here).
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal float duration;
        internal int loops = 1;
        internal Ease ease;
        internal Action onComplete;
        internal bool started;
        internal bool completed;
        internal bool killed;
        internal bool nested;

        // Frame steps of 1/60 s add up a little short; this lets a 1 s tween end on its 60th frame.
        const float EndTolerance = 1e-4f;

        readonly UnityEngine.Object m_Target;
        readonly bool m_HasTarget;
        float m_Position;

        internal Tween(UnityEngine.Object target, float duration, Ease ease)
        {
            m_Target = target;
            m_HasTarget = !ReferenceEquals(target, null);
            this.duration = duration;
            this.ease = ease;
            TweenManager.Add(this);
        }

        // Length of all loops (infinite loops: forever).
        internal float FullDuration
        {
            get { return loops < 0 ? float.PositiveInfinity : duration * loops; }
        }

        internal virtual bool IsTargetDead()
        {
            return m_HasTarget && m_Target == null;
        }

        // Reads the start values; runs once, at the first update.
        internal abstract void Startup();

        // Applies the state at a time within one loop (0..duration).
        internal abstract void Apply(float time);

        internal void Advance(float deltaTime)
        {
            GotoPosition(m_Position + deltaTime);
        }

        // Moves to a time measured from the start of the first loop; at the end the tween completes.
        internal void GotoPosition(float position)
        {
            if (killed || completed)
            {
                return;
            }
            EnsureStarted();
            m_Position = position;
            if (position + EndTolerance >= FullDuration)
            {
                Finish();
                return;
            }
            Apply(duration > 0f ? position % duration : 0f);
        }

        // Jumps to the end, calls OnComplete once, and (unless inside a Sequence) kills the tween.
        internal void Finish()
        {
            if (killed || completed)
            {
                return;
            }
            EnsureStarted();
            Apply(duration);
            completed = true;
            if (!nested)
            {
                killed = true;
            }
            if (onComplete != null)
            {
                onComplete();
            }
        }

        internal void EnsureStarted()
        {
            if (!started)
            {
                started = true;
                Startup();
            }
        }
    }

    public class Tweener : Tween
    {
        readonly Action m_Startup;
        readonly Action<float> m_Apply;

        // startup reads the start value; apply sets the value for an eased progress (0 = start, 1 = end).
        internal Tweener(UnityEngine.Object target, float duration, Action startup, Action<float> apply)
            : base(target, duration, Ease.OutQuad)
        {
            m_Startup = startup;
            m_Apply = apply;
        }

        internal override void Startup()
        {
            m_Startup();
        }

        internal override void Apply(float time)
        {
            m_Apply(duration > 0f ? EaseFunctions.Evaluate(ease, time / duration) : 1f);
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<Tween> m_Tweens = new List<Tween>();
        readonly List<float> m_Offsets = new List<float>();

        internal Sequence() : base(null, 0f, Ease.Linear)
        {
        }

        // Puts the tween at the end of the timeline; from now on the sequence plays it.
        internal void AppendTween(Tween t)
        {
            t.nested = true;
            m_Offsets.Add(duration);
            m_Tweens.Add(t);
            duration += t.FullDuration;
        }

        internal override bool IsTargetDead()
        {
            foreach (Tween t in m_Tweens)
            {
                if (t.IsTargetDead())
                {
                    return true;
                }
            }
            return false;
        }

        internal override void Startup()
        {
        }

        // Each tween already reached plays to its own time; later ones wait (they start when reached).
        internal override void Apply(float time)
        {
            float t = duration > 0f ? EaseFunctions.Evaluate(ease, time / duration) * duration : duration;
            for (int i = 0; i < m_Tweens.Count; i++)
            {
                Tween child = m_Tweens[i];
                if (child.killed || t < m_Offsets[i])
                {
                    continue;
                }
                float childTime = t - m_Offsets[i];
                child.EnsureStarted();
                if (childTime < child.FullDuration)
                {
                    child.Apply(child.duration > 0f ? childTime % child.duration : 0f);
                }
                else if (!child.completed)
                {
                    child.Finish();
                }
                else
                {
                    child.Apply(child.duration);
                }
            }
        }
    }
}
