// Stand-in for Thread Ninja (renamed MultiThread here): coroutines that switch between a worker thread and the frame loop.
using System.Collections;
using System.Threading.Tasks;
using UnityEngine;

namespace MultiThread
{
    public static class MultiThreadNinja
    {
        /// <summary>Yielded on a worker: the routine goes on in the frame loop.</summary>
        public static readonly object JumpToUnity = new object();
        /// <summary>Yielded in the frame loop: the routine goes on on a worker thread.</summary>
        public static readonly object JumpBack = new object();
    }

    public static class MultiThreadNinjaMonoBehaviourExtensions
    {
        /// <summary>
        /// Starts the routine on a worker thread. On the worker other yields are ignored; in the frame loop they
        /// act as in any coroutine. The engine coroutine that drives it stops with the behaviour's object.
        /// </summary>
        public static Coroutine StartCoroutineAsync(this MonoBehaviour behaviour, IEnumerator routine)
        {
            return behaviour.StartCoroutine(Drive(routine));
        }

        private static IEnumerator Drive(IEnumerator routine)
        {
            bool background = true;
            while (true)
            {
                if (background)
                {
                    Task<bool> task = Task.Run(() =>
                    {
                        while (routine.MoveNext())
                        {
                            if (routine.Current == MultiThreadNinja.JumpToUnity) return true;
                        }
                        return false;
                    });
                    while (!task.IsCompleted) yield return null;
                    if (task.IsFaulted)
                    {
                        Debug.LogError("[MultiThreadNinja] " + task.Exception.InnerException);
                        yield break;
                    }
                    if (!task.Result) yield break;
                    background = false;
                }
                else
                {
                    if (!routine.MoveNext()) yield break;
                    object current = routine.Current;
                    if (current == MultiThreadNinja.JumpBack) background = true;
                    else if (current != MultiThreadNinja.JumpToUnity) yield return current;
                }
            }
        }
    }
}
