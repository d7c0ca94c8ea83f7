// Stand-in for the Unity engine (UnityEngine.Behaviour): a component that can be enabled and disabled.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool m_enabled = true;

        /// <summary>Turning it on or off on an active object runs OnEnable or OnDisable.</summary>
        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled != value)
                {
                    m_enabled = value;
                    EngineHost.Sync(this);
                }
            }
        }
    }
}
