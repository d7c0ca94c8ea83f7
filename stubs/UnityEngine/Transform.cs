// Stand-in for the Unity engine (UnityEngine.Transform): the hierarchy and the local and world placement.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>World = parent's world after local translate * rotate * scale, as Unity composes them.</summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform m_parent;

        internal Transform() { }

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get { return m_parent; } set { SetParent(value, true); } }

        public int childCount { get { return children.Count; } }

        /// <summary>
        /// An index out of range throws the list's ArgumentOutOfRangeException here, where Unity
        /// throws a UnityException.
        /// </summary>
        public Transform GetChild(int index) { return children[index]; }

        public Vector3 position
        {
            get { return m_parent is null ? localPosition : m_parent.TransformPoint(localPosition); }
            set { localPosition = m_parent is null ? value : m_parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_parent is null ? localRotation : m_parent.rotation * localRotation; }
            set { localRotation = m_parent is null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        /// <summary>The scale in the world (exact without rotated non-uniform parents).</summary>
        public Vector3 lossyScale { get { return m_parent is null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale); } }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        /// <summary>Turns about the object's own axes (z, then x, then y degrees).</summary>
        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        public void Rotate(Vector3 eulers) { Rotate(eulers.x, eulers.y, eulers.z); }

        /// <summary>A point of this object's space in the world.</summary>
        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = localPosition + localRotation * Vector3.Scale(localScale, point);
            return m_parent is null ? p : m_parent.TransformPoint(p);
        }

        /// <summary>A world point in this object's space.</summary>
        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = m_parent is null ? point : m_parent.InverseTransformPoint(point);
            return Divide(Quaternion.Inverse(localRotation) * (p - localPosition), localScale);
        }

        private static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
        }

        public void SetParent(Transform parent) { SetParent(parent, true); }

        /// <summary>worldPositionStays: keeps the world placement (the local values change); else keeps the local values.</summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            for (Transform t = parent; !(t is null); t = t.m_parent)
            {
                if (ReferenceEquals(t, this))
                {
                    throw new InvalidOperationException("SetParent: '" + name + "' cannot be its own ancestor");
                }
            }
            Vector3 worldPosition = position, worldScale = lossyScale;
            Quaternion worldRotation = rotation;
            m_parent?.children.Remove(this);
            m_parent = parent;
            parent?.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                localScale = parent is null ? worldScale : Divide(worldScale, parent.lossyScale);
            }
            EngineHost.SyncTree(gameObject);
        }

        /// <summary>What AddComponent&lt;RectTransform&gt; does: the object's Transform becomes a RectTransform in place.</summary>
        internal RectTransform ToRectTransform()
        {
            RectTransform rect = new RectTransform { localPosition = localPosition, localRotation = localRotation, localScale = localScale };
            rect.m_gameObject = m_gameObject;
            rect.m_parent = m_parent;
            if (!(m_parent is null))
            {
                m_parent.children[m_parent.children.IndexOf(this)] = rect;
            }
            foreach (Transform child in children)
            {
                child.m_parent = rect;
                rect.children.Add(child);
            }
            children.Clear();
            m_gameObject.components[m_gameObject.components.IndexOf(this)] = rect;
            m_gameObject.transform = rect;
            destroyed = true;
            return rect;
        }
    }
}
