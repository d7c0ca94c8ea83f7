/*
 * Two lazy singleton bases keyed by type. Singleton<T> builds one T with its parameterless
 * constructor on the first Instance access and returns that same object afterwards.
 * SingletonMono<T> works only in play mode: it returns the cached component, else the first one
 * found in the scene, else adds T to a new GameObject. Instance and instance run the same code.
 */
using UnityEngine;

// ReSharper disable once CheckNamespace CheckNamespace
namespace Evvezo.Utils
{
    public abstract class Singleton<T> where T : new()
    {
        /// <summary>
        /// Static inside a generic class, so each closed type T has its own cached object.
        /// </summary>
        static T singleton;

        protected Singleton()
        {
        }

        public static T Instance
        {
            get
            {
                if (singleton == null)
                {
                    singleton = new T();

                }
                return singleton;
            }
        }

        public static T instance => Instance;
    }

    public class SingletonMono<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T singleton;

        public SingletonMono()
        {

        }

        public static bool IsInstanceValid()
        {
            // Checks the cache only; it never searches or creates an instance.
            return singleton != null;
        }

        void Reset()
        {
            // Unity calls Reset in the editor when the component is added or reset, so the object
            // is named after T.
            gameObject.name = typeof(T).Name;
        }

        public static T Instance
        {
            get
            {
                if (!Application.isPlaying)
                {
                    // Outside play mode callers get null and nothing is searched or created.
                    return default(T);
                }
                if (singleton == null)
                {
                    // A cached component that has since been destroyed compares equal to null in
                    // Unity, so it leads to a fresh search here.
                    singleton = (T) FindObjectOfType(typeof(T));
                    if (singleton == null)
                    {
                        var singletonObject = new GameObject();
                        // For a type named Foo the new object is named "[@Foo]".
                        singletonObject.name = "[@" + typeof(T).Name + "]";
                        singleton = singletonObject.AddComponent<T>();
                    }

                }
                return singleton;
            }
        }

        public static T instance
        {
            get
            {
                if (!Application.isPlaying)
                {
                    return default(T);
                }
                if (singleton == null)
                {
                    singleton = (T)FindObjectOfType(typeof(T));
                    if (singleton == null)
                    {
                        var singletonObject = new GameObject();
                        singletonObject.name = "[@" + typeof(T).Name + "]";
                        singleton = singletonObject.AddComponent<T>();
                    }

                }
                return singleton;
            }
        }
    }




}
