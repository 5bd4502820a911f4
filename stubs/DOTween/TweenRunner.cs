// Stand-in for DOTween's update loop (DG.Tweening): the engine calls Tick once a frame with the scaled delta time.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    internal static class TweenRunner
    {
        // Tweens playing on their own (not queued in a sequence), in creation order.
        internal static List<Tween> live = new List<Tween>();

        internal static void Add(Tween t) { live.Add(t); }

        internal static void Remove(Tween t) { live.Remove(t); }

        /// <summary>Advances every live tween; tweens created during this tick start on the next one.</summary>
        internal static void Tick(float dt)
        {
            Tween[] now = live.ToArray();
            foreach (Tween t in now)
            {
                if (t.finished || t.killed || t.queued) continue;
                try
                {
                    t.Step(dt);
                }
                catch (Exception e)
                {
                    t.killed = true;
                    Engine.LogException(e);
                }
                if (t.finished || t.killed) live.Remove(t);
            }
        }

        /// <summary>Runs a tween callback; an exception is logged and the tweens go on.</summary>
        internal static void Call(TweenCallback cb)
        {
            if (cb == null) return;
            try
            {
                cb();
            }
            catch (Exception e)
            {
                Engine.LogException(e);
            }
        }
    }
}
