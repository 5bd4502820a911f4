// Stand-in for the Unity engine (UnityEngine): Behaviour, MonoBehaviour, coroutines and Invoke; plain, only what the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool isEnabled = true;

        /// <summary>Changing it on an active object sends OnEnable / OnDisable.</summary>
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour mb) Engine.SyncEnabled(mb);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        // Lifecycle state kept by the engine.
        internal bool awoken, started, enabledState;

        public static void print(object message) { Debug.Log(message); }

        /// <summary>Calls the method after that many seconds of scaled time (even if disabled; not once destroyed).</summary>
        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.PendingInvoke { owner = this, method = methodName, due = Engine.time + time, order = Engine.invokeCounter++ });
        }

        /// <summary>Cancels all of this behaviour's pending Invokes.</summary>
        public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.owner == this); }

        /// <summary>Runs the routine at once up to its first yield, then from frame to frame.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            if (!gameObject.activeInHierarchy)
            {
                Debug.Log($"Coroutine couldn't be started because the game object '{name}' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            Engine.coroutines.Add(c);
            c.Step();
            return c;
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Engine.FindMethod(GetType(), methodName, 1);
            if (m == null)
            {
                Debug.Log($"Coroutine '{methodName}' couldn't be started!");
                return null;
            }
            Type p = m.GetParameters()[0].ParameterType;
            object arg = value == null || p.IsInstanceOfType(value) ? value : Convert.ChangeType(value, p);
            return StartCoroutine(Engine.Call(this, m, arg) as IEnumerator);
        }

        /// <summary>Stops the coroutine started with this very enumerator (no-op otherwise).</summary>
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in Engine.coroutines)
                if (c.owner == this && c.root == routine) c.done = true;
        }

        public void StopCoroutine(Coroutine routine) { routine.done = true; }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>A running coroutine: a stack of enumerators (nested IEnumerators run inside it) and what it waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal bool done;
        Stack<IEnumerator> stack = new Stack<IEnumerator>();
        int resumeFrame;          // first frame it may run again
        double resumeTime;        // scaled time it waits for (WaitForSeconds)
        bool endOfFrame;          // resumes in the end-of-frame phase
        WWW download;             // resumes once this is done

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            root = routine;
            stack.Push(routine);
        }

        internal bool Ready(bool endOfFramePhase)
            => !done && endOfFrame == endOfFramePhase && Engine.frame >= resumeFrame
               && Engine.time + 1e-6 >= resumeTime && (download == null || download.DoneWithinFrame());

        internal void Step()
        {
            while (!done)
            {
                if (stack.Count == 0) { done = true; return; }
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Engine.LogException(e); done = true; return; }
                if (done) return;
                if (!more) { stack.Pop(); continue; }

                object y = top.Current;
                resumeFrame = Engine.frame + 1;
                resumeTime = 0;
                endOfFrame = false;
                download = null;
                if (y is IEnumerator nested) { stack.Push(nested); continue; }
                if (y is WaitForSeconds w) resumeTime = Engine.time + w.seconds;
                else if (y is WaitForEndOfFrame)
                {
                    endOfFrame = true;
                    if (Engine.inFrame && !Engine.inEndOfFrame) resumeFrame = Engine.frame;
                }
                else if (y is WWW www) download = www;
                return;
            }
        }
    }
}
