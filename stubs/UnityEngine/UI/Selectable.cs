// Stand-in for the Unity engine (UnityEngine.UI.Selectable, Button): interactable state and click events.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;

        /// <summary>Active, enabled and interactable, as Unity requires before a control reacts.</summary>
        protected bool CanInteract()
        {
            return interactable && enabled && gameObject.activeInHierarchy;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        /// <summary>A click raises onClick only on an active, interactable button.</summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (CanInteract())
            {
                onClick.Invoke();
            }
        }
    }
}
