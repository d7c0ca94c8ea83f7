// Stand-in for the Unity engine (UnityEngine.UI.InputField): text with onValueChanged, no keyboard.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }

        private string m_Text = string.Empty;

        public OnChangeEvent onValueChanged { get; } = new OnChangeEvent();

        /// <summary>onValueChanged fires only when the value really changes.</summary>
        public string text
        {
            get { return m_Text; }
            set
            {
                string newText = value ?? string.Empty;
                if (newText == m_Text)
                {
                    return;
                }
                m_Text = newText;
                onValueChanged.Invoke(m_Text);
            }
        }
    }
}
