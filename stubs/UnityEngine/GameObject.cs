// Stand-in for the Unity engine (UnityEngine.GameObject): an object in the scene with a Transform and components.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        /// <summary>The Transform first, then the others in the order they were added.</summary>
        internal readonly List<Component> components = new List<Component>();
        internal bool keepOnLoad;
        private bool m_active = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool rectTransform)
        {
            this.name = name;
            Transform t = rectTransform ? new RectTransform() : new Transform();
            Attach(t);
            transform = t;
            EngineHost.objects.Add(this);
        }

        public Transform transform { get; internal set; }

        public string tag { get; set; } = "Untagged";

        public int layer { get; set; }

        public bool activeSelf { get { return m_active; } }

        public bool activeInHierarchy
        {
            get { return m_active && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>Runs Awake/OnEnable or OnDisable down the hierarchy as the objects turn on or off.</summary>
        public void SetActive(bool value)
        {
            if (m_active != value)
            {
                m_active = value;
                EngineHost.SyncTree(this);
            }
        }

        internal void Attach(Component c)
        {
            c.m_gameObject = this;
            components.Add(c);
        }

        /// <summary>The first component that is a T (a class, a base class or an interface), or null.</summary>
        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            return components.Find(type.IsInstanceOfType);
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    found.Add(t);
                }
            }
            return found.ToArray();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>Adds what [RequireComponent] asks for first; on an active object Awake and OnEnable run at once.</summary>
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform))
            {
                return transform is RectTransform ? transform : transform.ToRectTransform();
            }
            if (type == typeof(Transform))
            {
                return transform;
            }
            foreach (RequireComponent require in type.GetCustomAttributes<RequireComponent>(true))
            {
                if (GetComponent(require.m_Type0) == null)
                {
                    AddComponent(require.m_Type0);
                }
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            EngineHost.Sync(c);
            return c;
        }

        /// <summary>
        /// The active object with that name; a name with '/' is a path of names from a root ('/' first) or
        /// from any object.
        /// </summary>
        public static GameObject Find(string name)
        {
            return EngineHost.FindPath(name, true);
        }

        /// <summary>Calls the method of that name (no argument, or value) on every behaviour of the active object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            if (activeInHierarchy)
            {
                foreach (Component c in components.ToArray())
                {
                    MethodInfo m = c is MonoBehaviour ? EngineHost.FindMethod(c.GetType(), methodName, true) : null;
                    if (m != null && !c.destroyed)
                    {
                        received = true;
                        EngineHost.Invoke(c, m, m.GetParameters().Length == 1 ? new[] { value } : null);
                    }
                }
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }
    }
}
