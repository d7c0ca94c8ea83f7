// Stand-in for the Unity engine (UnityEngine.RectTransform): a UI Transform with a size the host sets.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        /// <summary>Host API: the width and height of the rectangle (no anchors here).</summary>
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        /// <summary>The rectangle around the pivot at its centre.</summary>
        public Rect rect { get { return new Rect(-sizeDelta.x / 2f, -sizeDelta.y / 2f, sizeDelta.x, sizeDelta.y); } }
    }
}
