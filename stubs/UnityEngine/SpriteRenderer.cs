// Stand-in for the Unity engine (UnityEngine.SpriteRenderer, Sprite, SpriteDrawMode): state only, nothing drawn.
namespace UnityEngine
{
    public enum SpriteDrawMode
    {
        Simple,
        Sliced,
        Tiled
    }

    /// <summary>An image; the host makes blank ones with new Sprite { name = ... }.</summary>
    public sealed class Sprite : Object
    {
    }

    public sealed class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }
        public SpriteDrawMode drawMode { get; set; }
        public Vector2 size { get; set; } = Vector2.one;
    }
}
