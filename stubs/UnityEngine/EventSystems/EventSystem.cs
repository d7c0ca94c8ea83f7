// Stand-in for the Unity engine (UnityEngine.EventSystems): EventSystem, pointer click handler and its event data.
namespace UnityEngine.EventSystems
{
    /// <summary>Implemented by components that take a click; the host calls it for its click command.</summary>
    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
    }

    /// <summary>The scene's event system; whether the pointer is over UI is a flag the host sets.</summary>
    public class EventSystem : MonoBehaviour
    {
        /// <summary>Host API: true while the host's last pointer event went to a UI element.</summary>
        public static bool PointerOverUI;

        public static EventSystem current { get; set; }

        public bool IsPointerOverGameObject() { return PointerOverUI; }

        private void OnEnable() { current = this; }

        private void OnDisable()
        {
            if (current == this)
            {
                current = null;
            }
        }
    }
}
