// Stand-in for Doozy UI Manager's engine namespace (Doozy.Engine, Doozy.Engine.Progress): a message type for the
// namespace the game imports, a progress holder, and the small frame clock the Doozy stand-ins use for their delays.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Doozy.Engine
{
    // Doozy's game-event message: here it only logs the event it is sent.
    public static class GameEventMessage
    {
        public static void SendEvent(string gameEvent) => Debug.Log("Doozy GameEvent " + gameEvent);
    }

    // Runs an action after a delay in host frames, unless its owner is destroyed or the handle is cancelled.
    internal static class DoozyClock
    {
        internal sealed class Handle
        {
            internal UnityEngine.Object owner;
            internal float due;
            internal Action action;
            internal bool cancelled;
            internal void Cancel() => cancelled = true;
        }

        static readonly List<Handle> pending = new List<Handle>();
        static readonly Action<float> tick = Tick;

        internal static Handle Schedule(UnityEngine.Object owner, float delay, Action action)
        {
            if (!global::UnityEngine.Engine.updaters.Contains(tick)) global::UnityEngine.Engine.updaters.Add(tick);
            Handle h = new Handle { owner = owner, due = global::UnityEngine.Engine.time + Math.Max(0f, delay), action = action };
            pending.Add(h);
            return h;
        }

        internal static void Clear() => pending.Clear();

        static void Tick(float dt)
        {
            foreach (Handle h in pending.ToArray())
            {
                if (h.cancelled || !ReferenceEquals(h.owner, null) && h.owner == null)
                {
                    pending.Remove(h);
                    continue;
                }
                if (global::UnityEngine.Engine.time < h.due - 1e-4f) continue;
                pending.Remove(h);
                try
                {
                    h.action();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}

namespace Doozy.Engine.Progress
{
    // Doozy's progress component: keeps a value between a minimum and a maximum.
    public class Progressor : MonoBehaviour
    {
        public float MinValue = 0f;
        public float MaxValue = 1f;
        public float Value;

        public void SetValue(float value) => Value = Mathf.Clamp(value, MinValue, MaxValue);
    }
}
