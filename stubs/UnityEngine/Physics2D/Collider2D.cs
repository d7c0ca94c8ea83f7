// Stand-in for the Unity engine (UnityEngine.Collider2D and its box, circle and polygon shapes, Collision2D, RaycastHit2D).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A world shape: a circle, or an axis-aligned box around the transformed points.</summary>
    internal struct Shape2D
    {
        public bool isCircle;
        public Vector2 center;
        public float radius;
        public Vector2 min;
        public Vector2 max;
    }

    public abstract class Collider2D : Behaviour
    {
        internal static readonly List<Collider2D> all = new List<Collider2D>();

        protected Collider2D()
        {
            all.Add(this);
        }

        public Vector2 offset { get; set; }
        public bool isTrigger { get; set; }

        /// <summary>The nearest Rigidbody2D on this object or a parent; null for a static collider.</summary>
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D body = t.gameObject.GetComponent<Rigidbody2D>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        internal abstract Shape2D WorldShape();

        /// <summary>Box of the given local points (plus offset) after the object's world transform.</summary>
        internal Shape2D BoundsOf(Vector2[] points)
        {
            Shape2D shape = new Shape2D();
            bool first = true;
            foreach (Vector2 p in points)
            {
                Vector2 w = transform.TransformPoint(new Vector3(p.x + offset.x, p.y + offset.y, 0f));
                shape.min = first ? w : new Vector2(System.Math.Min(shape.min.x, w.x), System.Math.Min(shape.min.y, w.y));
                shape.max = first ? w : new Vector2(System.Math.Max(shape.max.x, w.x), System.Math.Max(shape.max.y, w.y));
                first = false;
            }
            return shape;
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);

        internal override Shape2D WorldShape()
        {
            float x = size.x / 2f, y = size.y / 2f;
            return BoundsOf(new[] { new Vector2(-x, -y), new Vector2(x, -y), new Vector2(x, y), new Vector2(-x, y) });
        }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        internal override Shape2D WorldShape()
        {
            Vector3 scale = transform.lossyScale;
            return new Shape2D
            {
                isCircle = true,
                center = transform.TransformPoint(offset),
                radius = radius * System.Math.Max(System.Math.Abs(scale.x), System.Math.Abs(scale.y))
            };
        }
    }

    public sealed class PolygonCollider2D : Collider2D
    {
        private Vector2[] m_Points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0f, 0.5f) };

        /// <summary>Returns a copy, as Unity does; assign to change the shape.</summary>
        public Vector2[] points
        {
            get { return (Vector2[])m_Points.Clone(); }
            set { m_Points = (Vector2[])value.Clone(); }
        }

        internal override Shape2D WorldShape() { return BoundsOf(m_Points); }
    }

    /// <summary>What OnCollisionEnter2D receives: the other collider and its object.</summary>
    public class Collision2D
    {
        internal Collision2D(Collider2D other)
        {
            collider = other;
        }

        public Collider2D collider { get; }

        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public struct RaycastHit2D
    {
        internal RaycastHit2D(Collider2D hit)
        {
            collider = hit;
        }

        public Collider2D collider { get; }

        public Transform transform { get { return collider != null ? collider.transform : null; } }

        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public struct LayerMask
    {
        private static readonly string[] names =
            { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "GamePlay" };

        /// <summary>The stand-in's fixed layer table; -1 for a name it does not hold.</summary>
        public static int NameToLayer(string layerName)
        {
            return layerName == null ? -1 : System.Array.IndexOf(names, layerName);
        }
    }
}
