// Stand-in for the Unity engine (UnityEngine.Coroutine, WaitForSeconds, AsyncOperation): what coroutines run and wait on.
using System;
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// One routine run by the frame loop. It waits on what it yields: null (the next frame), WaitForSeconds,
    /// a nested IEnumerator (run as its own coroutine) or Coroutine, a WWW or an AsyncOperation until done;
    /// anything else waits one frame. An exception ends it and is printed.
    /// </summary>
    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool done;
        private object waitFor;
        private int yieldFrame;
        private double resumeAt;
        private Coroutine waiter;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool OwnerActive { get { return !owner.destroyed && owner.gameObject.activeInHierarchy; } }

        internal bool Ready
        {
            get
            {
                if (done || Time.frameCount <= yieldFrame)
                {
                    return false;
                }
                switch (waitFor)
                {
                    case WaitForSeconds _: return EngineHost.now >= resumeAt - 1e-6;
                    case Coroutine c: return c.done;
                    case AsyncOperation op: return op.isDone;
                    case WWW www: return www.isDone;
                    default: return true;
                }
            }
        }

        /// <summary>Runs to the next yield that has to wait.</summary>
        internal void Step()
        {
            while (!done)
            {
                object current;
                try
                {
                    if (!routine.MoveNext())
                    {
                        Finish();
                        return;
                    }
                    current = routine.Current;
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish();
                    return;
                }
                if (current is IEnumerator nested)
                {
                    current = EngineHost.StartRoutine(owner, nested);
                }
                if (current is Coroutine child)
                {
                    if (child.done)
                    {
                        continue;
                    }
                    child.waiter = this;
                }
                waitFor = current;
                yieldFrame = Time.frameCount;
                if (current is WaitForSeconds wait)
                {
                    resumeAt = EngineHost.now + wait.seconds;
                }
                return;
            }
        }

        /// <summary>A coroutine waiting on this one goes on at once, as in Unity.</summary>
        private void Finish()
        {
            done = true;
            if (waiter != null && !waiter.done && waiter.OwnerActive)
            {
                waiter.Step();
            }
        }
    }

    public sealed class WaitForSeconds
    {
        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }

        public float seconds { get; }
    }

    /// <summary>A scene load in progress; done when the scene is built (at the end of the frame).</summary>
    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }
}
