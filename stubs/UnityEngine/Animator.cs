// Stand-in for the Unity engine (UnityEngine.Animator): keeps the parameters it is set, plays nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        /// <summary>Stand-in state: every trigger set, in order.</summary>
        public List<string> triggers { get; } = new List<string>();

        public float speed { get; set; } = 1f;

        public void SetTrigger(string name) { triggers.Add(name); }

        public void SetBool(string name, bool value) { bools[name] = value; }

        public bool GetBool(string name) { return bools.TryGetValue(name, out bool value) && value; }
    }
}
