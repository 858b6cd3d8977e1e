// Stand-in for DOTween: Transform.DOMove moves the transform to its end value over its duration, on
// the Engine stand-in's game time.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public class Tweener
    {
        internal Transform target;
        internal Vector3 from, to;
        internal float start, duration;
    }

    public static class DOTween
    {
        internal static readonly List<Tweener> tweens = new List<Tweener>();

        internal static void Update()
        {
            foreach (Tweener t in tweens.ToArray())
            {
                if (t.target == null) { tweens.Remove(t); continue; }
                float done = t.duration <= 0f ? 1f : (Engine.time - t.start) / t.duration;
                t.target.position = Vector3.Lerp(t.from, t.to, done >= 1f ? 1f : done);
                if (done >= 1f) tweens.Remove(t);
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            var tween = new Tweener { target = target, from = target.position, to = endValue, start = Engine.time, duration = duration };
            DOTween.tweens.Add(tween);
            return tween;
        }
    }
}

namespace DG.Tweening.Core.Enums
{
    // The game's scripts only name this namespace in a using.
    public enum UpdateNotice { None }
}
