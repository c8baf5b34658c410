// Stand-in for DOTween's Transform and RectTransform shortcuts (DOTween, not available here).
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// The fixed seed makes every run shake along the same directions, unlike DOTween, whose
        /// shakes use UnityEngine.Random.
        /// </summary>
        static readonly System.Random s_Random = new System.Random(1);

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = Vector3.zero;
            return new Tweener(target, duration, () => start = target.localScale,
                t => target.localScale = start + (endValue - start) * t);
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = Vector3.zero;
            return new Tweener(target, duration, () => start = target.position,
                t => target.position = start + (endValue - start) * t);
        }

        // Only x moves; y and z stay as they are at each step.
        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            float start = 0f;
            return new Tweener(target, duration, () => start = target.position.x, t =>
            {
                Vector3 p = target.position;
                p.x = start + (endValue - start) * t;
                target.position = p;
            });
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            Vector2 start = Vector2.zero;
            return new Tweener(target, duration, () => start = target.anchoredPosition,
                t => target.anchoredPosition = start + (endValue - start) * t);
        }

        // Swings the scale by punch and back with shrinking swings (vibrato a second; elasticity scales the
        // backward swings); ends at the scale it started from.
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            Vector3 start = Vector3.zero;
            int swings = Math.Max(2, (int)(vibrato * duration));
            Tweener tween = new Tweener(target, duration, () => start = target.localScale, t =>
            {
                float wave = Mathf.Sin(t * Mathf.PI * swings);
                if (wave < 0f)
                {
                    wave *= elasticity;
                }
                target.localScale = start + punch * (wave * (1f - t));
            });
            return tween.SetEase(Ease.Linear);
        }

        // Jumps the anchored position about in random directions (vibrato jumps a second, each turning about
        // 180 degrees +- randomness); fadeOut shrinks the jumps; ends at the position it started from.
        public static Tweener DOShakeAnchorPos(this RectTransform target, float duration, float strength = 100f, int vibrato = 10,
            float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            int jumps = Math.Max(2, (int)(vibrato * duration));
            Vector2[] points = new Vector2[jumps + 1];
            Vector2 start = Vector2.zero;
            Action startup = () =>
            {
                start = target.anchoredPosition;
                float angle = (float)(s_Random.NextDouble() * 360.0);
                for (int i = 1; i < jumps; i++)
                {
                    float size = fadeOut ? strength * (jumps - i) / jumps : strength;
                    points[i] = new Vector2(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad)) * size;
                    angle = angle - 180f + (float)((s_Random.NextDouble() * 2.0 - 1.0) * randomness);
                }
            };
            Tweener tween = new Tweener(target, duration, startup, t =>
            {
                float f = t * jumps;
                int k = Math.Min((int)f, jumps - 1);
                Vector2 p = start + points[k] + (points[k + 1] - points[k]) * (f - k);
                if (snapping)
                {
                    p = new Vector2(Mathf.Round(p.x), Mathf.Round(p.y));
                }
                target.anchoredPosition = p;
            });
            return tween.SetEase(Ease.Linear);
        }
    }
}
