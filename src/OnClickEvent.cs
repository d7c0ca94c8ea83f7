/*
 * Forwards each pointer click on this object to onInteraction, a serializable UnityEvent whose
 * listeners can be set in the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class OnClickEvent : MonoBehaviour, IPointerClickHandler
{
    [System.Serializable]
    public class InteractionEvent : UnityEvent { }

    public InteractionEvent onInteraction = new InteractionEvent();

    public void OnPointerClick(PointerEventData eventData)
    {
        onInteraction.Invoke();
    }
}
