// Stand-in for the Unity engine (UnityEngine.UI.LayoutGroup, HorizontalLayoutGroup): padding only, no layout pass.
namespace UnityEngine.UI
{
    public abstract class LayoutGroup : MonoBehaviour
    {
        public RectOffset padding { get; set; } = new RectOffset();
    }

    public class HorizontalLayoutGroup : LayoutGroup { }
}
