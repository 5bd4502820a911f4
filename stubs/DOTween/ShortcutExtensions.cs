// Stand-in for DOTween's shortcut extensions (DG.Tweening): the DO* methods the game calls, linear easing.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static Vector3 Lerp(Vector3 a, Vector3 b, float p)
        {
            return a + (b - a) * p;
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = Vector3.zero;
            return new Tweener(target, duration,
                () => start = target.localPosition,
                p => target.localPosition = p >= 1f ? endValue : Lerp(start, endValue, p));
        }

        /// <summary>x, y, z go linearly to the end; y also rises in numJumps arcs of height jumpPower.</summary>
        public static Sequence DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            if (numJumps < 1) numJumps = 1;
            Vector3 start = Vector3.zero;
            Tweener jump = new Tweener(target, duration,
                () => start = target.localPosition,
                p =>
                {
                    if (p >= 1f) { target.localPosition = endValue; return; }
                    float f = p * numJumps;
                    f -= (float)Math.Floor(f);
                    Vector3 v = Lerp(start, endValue, p);
                    v.y += jumpPower * 4f * f * (1f - f);
                    target.localPosition = v;
                });
            return DOTween.Sequence().Append(jump);
        }

        /// <summary>Turns linearly from the start angles to the end value, so 0 to 360 is a full turn (the game asks for
        /// FastBeyond360 only).</summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 start = Vector3.zero;
            return new Tweener(target, duration,
                () => start = target.localEulerAngles,
                p => target.localEulerAngles = p >= 1f ? endValue : Lerp(start, endValue, p));
        }

        /// <summary>Scale swings to start + punch and back (vibrato swings a second, elasticity sizes the
        /// backswings), fading out, and ends exactly at the start scale.</summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            int swings = Math.Max(1, (int)(vibrato * duration));
            Vector3 start = Vector3.one;
            return new Tweener(target, duration,
                () => start = target.localScale,
                p =>
                {
                    if (p >= 1f) { target.localScale = start; return; }
                    float s = (float)Math.Sin(Math.PI * p * swings);
                    if (s < 0f) s *= elasticity;
                    if (swings > 1) s *= 1f - p;
                    target.localScale = start + punch * s;
                });
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            float start = 0f;
            return new Tweener(target, duration,
                () => start = target.color.a,
                p =>
                {
                    Color c = target.color;
                    target.color = new Color(c.r, c.g, c.b, p >= 1f ? endValue : start + (endValue - start) * p);
                });
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            if (endValue > 1f) endValue = 1f; else if (endValue < 0f) endValue = 0f;
            float start = 0f;
            return new Tweener(target, duration,
                () => start = target.fillAmount,
                p => target.fillAmount = p >= 1f ? endValue : start + (endValue - start) * p);
        }
    }
}
