// Stand-in for the Unity engine (UnityEngine.MonoBehaviour): the base of scripts, with coroutines and Invoke.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine to its first yield now, then on by the frame loop; null on an inactive object.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: the routine is null");
                return null;
            }
            if (!gameObject.activeInHierarchy || destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return EngineHost.StartRoutine(this, routine);
        }

        /// <summary>Stops the coroutine StartCoroutine was given this routine for.</summary>
        public void StopCoroutine(IEnumerator routine)
        {
            EngineHost.StopRoutines(this, routine);
        }

        /// <summary>Calls the method of that name (any visibility, no arguments) after time seconds.</summary>
        public void Invoke(string methodName, float time)
        {
            EngineHost.AddInvoke(this, methodName, time);
        }
    }
}
