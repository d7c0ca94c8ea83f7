// Stand-in for the Unity engine (UnityEngine.Animator): keeps the triggers it is set, plays nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        /// <summary>Stand-in state: every trigger set, in order.</summary>
        public List<string> triggers { get; } = new List<string>();

        public float speed { get; set; } = 1f;

        public void SetTrigger(string name) { triggers.Add(name); }

        public void SetBool(string name, bool value) { }
    }
}
