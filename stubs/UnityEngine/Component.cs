// Stand-in for the Unity engine (UnityEngine.Component): what is attached to a GameObject.
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_gameObject;

        // Life-cycle state kept by the frame loop (EngineHost): Awake ran, Start ran, OnEnable ran last.
        internal bool awoken;
        internal bool started;
        internal bool enabledState;

        public GameObject gameObject { get { return m_gameObject; } }

        public Transform transform { get { return m_gameObject.transform; } }

        /// <summary>The object's name.</summary>
        public override string name
        {
            get { return m_gameObject is null ? base.name : m_gameObject.name; }
            set { m_gameObject.name = value; }
        }

        public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }

        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
    }
}
