// Stand-in for the Unity engine (UnityEngine.Object): names, "destroyed equals null", Destroy, Find and Instantiate.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        private string m_name = string.Empty;

        /// <summary>Set when the object is really gone (end of the frame after Destroy).</summary>
        internal bool destroyed;

        public virtual string name { get { return m_name; } set { m_name = value; } }

        internal static bool IsNull(Object o) { return o is null || o.destroyed; }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x), yNull = IsNull(y);
            return xNull || yNull ? xNull && yNull : ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public static implicit operator bool(Object exists) { return !IsNull(exists); }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }

        public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }

        public override string ToString() { return destroyed ? "null" : name + " (" + GetType().FullName + ")"; }

        /// <summary>Takes effect at the end of the frame; a component is removed from its object.</summary>
        public static void Destroy(Object obj)
        {
            if (!(obj is null))
            {
                EngineHost.QueueDestroy(obj);
            }
        }

        /// <summary>Keeps a root object (or a component's root object) when another scene loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (IsNull(go))
            {
                return;
            }
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.keepOnLoad = true;
        }

        /// <summary>The first component of the type on an active object, or null.</summary>
        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in EngineHost.objects.ToArray())
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component c in go.components)
                    {
                        if (type.IsInstanceOfType(c))
                        {
                            return c;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>Every component of the type on active objects.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in EngineHost.objects.ToArray())
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component c in go.components)
                    {
                        if (c is T t)
                        {
                            found.Add(t);
                        }
                    }
                }
            }
            return found.ToArray();
        }

        /// <summary>A copy at the root, where the original is in the world.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original, null, true, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Clone(original, null, true, (position, rotation));
        }

        /// <summary>A copy under parent, keeping the original's local position, rotation and scale.</summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.Clone(original, parent, false, null);
        }

        /// <summary>worldPositionStays: the copy keeps the original's world placement under parent.</summary>
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Cloner.Clone(original, parent, worldPositionStays, null);
        }
    }
}
