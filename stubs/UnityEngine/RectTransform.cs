// Stand-in for the Unity engine (UnityEngine.RectTransform): a UI Transform of a fixed size.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        /// <summary>A 100 x 100 rectangle around the pivot at its centre (no anchors or layout here).</summary>
        public Rect rect { get { return new Rect(-50f, -50f, 100f, 100f); } }
    }
}
