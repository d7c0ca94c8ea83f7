// Stand-in for the Unity engine (UnityEngine.UI.Toggle, ToggleGroup): isOn with onValueChanged and group exclusivity.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();

        private bool m_IsOn;
        private ToggleGroup m_Group;

        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                if (m_Group != null)
                {
                    m_Group.UnregisterToggle(this);
                }
                m_Group = value;
                if (m_Group != null && enabled && gameObject.activeInHierarchy)
                {
                    m_Group.RegisterToggle(this);
                    if (m_IsOn)
                    {
                        m_Group.NotifyToggleOn(this);
                    }
                }
            }
        }

        /// <summary>
        /// A change raises onValueChanged; turning on first turns the group's others off, and a group
        /// that does not allow switch-off keeps its last toggle on.
        /// </summary>
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value)
                {
                    return;
                }
                m_IsOn = value;
                if (m_Group != null && enabled && gameObject.activeInHierarchy)
                {
                    if (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff))
                    {
                        m_IsOn = true;
                        m_Group.NotifyToggleOn(this);
                    }
                }
                onValueChanged.Invoke(m_IsOn);
            }
        }

        /// <summary>An enabled toggle belongs to its group, as in Unity (a clone joins it here).</summary>
        private void OnEnable()
        {
            if (m_Group != null)
            {
                m_Group.RegisterToggle(this);
                if (m_IsOn)
                {
                    m_Group.NotifyToggleOn(this);
                }
            }
        }

        private void OnDisable()
        {
            if (m_Group != null)
            {
                m_Group.UnregisterToggle(this);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Any pointer button toggles here, while Unity's Toggle ignores clicks that are not
            // the left button.
            if (CanInteract())
            {
                isOn = !isOn;
            }
        }
    }

    public class ToggleGroup : MonoBehaviour
    {
        public bool allowSwitchOff;

        private readonly List<Toggle> toggles = new List<Toggle>();

        internal void RegisterToggle(Toggle toggle)
        {
            if (!toggles.Contains(toggle))
            {
                toggles.Add(toggle);
            }
        }

        internal void UnregisterToggle(Toggle toggle) { toggles.Remove(toggle); }

        /// <summary>
        /// Nothing checks that toggle is registered here, while Unity's NotifyToggleOn throws an
        /// ArgumentException for a toggle outside the group.
        /// </summary>
        internal void NotifyToggleOn(Toggle toggle)
        {
            foreach (Toggle other in toggles.ToArray())
            {
                if (other != toggle && other != null)
                {
                    other.isOn = false;
                }
            }
        }

        public bool AnyTogglesOn() { return ActiveToggles().Any(); }

        public IEnumerable<Toggle> ActiveToggles()
        {
            return toggles.Where(t => t != null && t.isOn);
        }
    }
}
