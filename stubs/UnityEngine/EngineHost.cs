// Stand-in for the Unity engine's player loop: the host API that registers scenes, runs frames and finds objects.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>
    /// A frame (Step): time advances 1/60 s; input; queued callbacks (Later); Start, then Update; coroutines;
    /// physics; audio; Invoke timers; Destroy; a pending scene load. Awake/OnEnable run when a component is
    /// added to an active object or its object turns active, except while a scene or a copy is being built:
    /// then they run once it is complete, as when Unity loads a scene. Exceptions from scripts are printed
    /// and the loop goes on.
    /// </summary>
    public static class EngineHost
    {
        internal const float FrameTime = 1f / 60f;

        /// <summary>Every live GameObject, in the order they were made.</summary>
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static int frame;
        internal static double now;
        internal static int suspended;

        private static readonly List<Coroutine> routines = new List<Coroutine>();
        private static readonly List<(MonoBehaviour owner, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly List<Action> later = new List<Action>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly List<AsyncOperation> loadOperations = new List<AsyncOperation>();
        private static readonly ConcurrentDictionary<(Type, string, bool), MethodInfo> methods = new ConcurrentDictionary<(Type, string, bool), MethodInfo>();
        private static string pendingScene;

        /// <summary>
        /// The frame loop may itself hold a pool thread (a test runner's), and the stand-ins' workers (WWW,
        /// Thread Ninja, file saves) must not wait behind it for the pool to grow: a few threads are kept ready.
        /// </summary>
        static EngineHost()
        {
            ThreadPool.GetMinThreads(out int workers, out int io);
            ThreadPool.SetMinThreads(Math.Max(workers, 16), io);
        }

        /// <summary>When true, Run and RunUntil pace each frame to 1/60 s of wall-clock time.</summary>
        public static bool RealTime { get; set; }

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary>One frame of 1/60 s.</summary>
        public static void Step()
        {
            frame++;
            now = frame * (double)FrameTime;
            Input.NextFrame();
            RunLater();
            List<Component> all = new List<Component>();
            foreach (GameObject go in objects.ToArray())
            {
                all.AddRange(go.components);
            }
            foreach (Component c in all)
            {
                if (c.enabledState && !c.started && !c.destroyed)
                {
                    c.started = true;
                    if (Call(c, "Start") is IEnumerator routine && c is MonoBehaviour mb && c.enabledState)
                    {
                        mb.StartCoroutine(routine);
                    }
                }
            }
            foreach (Component c in all)
            {
                if (c.enabledState && c.started && !c.destroyed)
                {
                    Call(c, "Update");
                }
            }
            foreach (Coroutine r in routines.ToArray())
            {
                if (!r.done && !r.OwnerActive)
                {
                    r.done = true;
                }
                else if (r.Ready)
                {
                    r.Step();
                }
            }
            routines.RemoveAll(r => r.done);
            // What the scripts destroyed this frame is gone before physics sees it, as in Unity.
            FlushDestroy();
            Guard(() => Physics2D.Simulate(FrameTime));
            Guard(() => AudioSource.TickAll(FrameTime));
            RunInvokes();
            FlushDestroy();
            LoadPendingScene();
        }

        /// <summary>Steps for that many seconds of simulated time.</summary>
        public static void Run(float seconds)
        {
            Stopwatch clock = Stopwatch.StartNew();
            int frames = FramesIn(seconds);
            for (int i = 1; i <= frames; i++)
            {
                Step();
                Pace(clock, i);
            }
        }

        /// <summary>
        /// Steps until the condition (checked after each frame) holds or maxSeconds of simulated time pass,
        /// giving worker threads about 1 ms a frame. Returns the condition's last value.
        /// </summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds)
        {
            Stopwatch clock = Stopwatch.StartNew();
            int frames = FramesIn(maxSeconds);
            for (int i = 1; i <= frames; i++)
            {
                Step();
                if (RealTime)
                {
                    Pace(clock, i);
                }
                else
                {
                    Thread.Sleep(1);
                }
                if (condition())
                {
                    return true;
                }
            }
            return condition();
        }

        private static int FramesIn(float seconds)
        {
            return Math.Max(0, (int)Math.Ceiling(seconds / FrameTime - 1e-3));
        }

        private static void Pace(Stopwatch clock, int frames)
        {
            if (RealTime)
            {
                double ahead = frames * (double)FrameTime - clock.Elapsed.TotalSeconds;
                if (ahead > 0)
                {
                    Thread.Sleep(TimeSpan.FromSeconds(ahead));
                }
            }
        }

        /// <summary>
        /// Back to an empty world: every object destroyed (OnDisable/OnDestroy run), scenes, loads, coroutines,
        /// timers and input cleared, time 0, PlayerPrefs reloaded from the new persistent folder (a fresh temp
        /// folder when null).
        /// </summary>
        public static void Reset(string persistentDataPath = null)
        {
            suspended = 0;
            for (int pass = 0; pass < 3 && objects.Count > 0; pass++)
            {
                foreach (GameObject go in objects.ToArray())
                {
                    if (!go.destroyed && go.transform.parent is null)
                    {
                        DestroyNow(go);
                    }
                }
            }
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            routines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            lock (later)
            {
                later.Clear();
            }
            scenes.Clear();
            loadOperations.Clear();
            pendingScene = null;
            frame = 0;
            now = 0;
            Input.Clear();
            Random.Reseed();
            EventSystem.PointerOverUI = false;
            Analytics.Analytics.Events.Clear();
            Screen.SetResolution(Screen.DefaultWidth, Screen.DefaultHeight, true);
            Application.ResetHost(persistentDataPath);
            PlayerPrefs.Load();
        }

        /// <summary>Calls the method (any visibility; no argument or arg) on every behaviour of the active objects.</summary>
        public static void Broadcast(string methodName, object arg = null)
        {
            foreach (GameObject go in objects.ToArray())
            {
                foreach (Component c in go.components.ToArray())
                {
                    MethodInfo m = c is MonoBehaviour && go.activeInHierarchy ? FindMethod(c.GetType(), methodName, true) : null;
                    if (m != null && !c.destroyed)
                    {
                        Invoke(c, m, m.GetParameters().Length == 1 ? new[] { arg } : null);
                    }
                }
            }
        }

        /// <summary>An active or inactive object by its path of names from a root ("Root/Child"), else by name.</summary>
        public static GameObject Find(string path)
        {
            return FindPath(path, false);
        }

        internal static GameObject FindPath(string path, bool activeOnly)
        {
            string[] parts = path.Trim('/').Split('/');
            foreach (bool rootsOnly in new[] { true, false })
            {
                if (!rootsOnly && path.StartsWith("/", StringComparison.Ordinal))
                {
                    break;
                }
                foreach (GameObject go in objects.ToArray())
                {
                    if (rootsOnly == go.transform.parent is null && go.name == parts[0] && (!activeOnly || go.activeInHierarchy))
                    {
                        GameObject found = Descend(go, parts, 1, activeOnly);
                        if (found != null)
                        {
                            return found;
                        }
                    }
                }
            }
            return null;
        }

        private static GameObject Descend(GameObject go, string[] parts, int index, bool activeOnly)
        {
            if (index == parts.Length)
            {
                return go;
            }
            foreach (Transform child in go.transform.children)
            {
                if (child.name == parts[index] && (!activeOnly || child.gameObject.activeInHierarchy))
                {
                    GameObject found = Descend(child.gameObject, parts, index + 1, activeOnly);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        /// <summary>Runs the action on the main loop at the start of the next frame (any thread may call it).</summary>
        internal static void Later(Action action)
        {
            lock (later)
            {
                later.Add(action);
            }
        }

        private static void RunLater()
        {
            Action[] due;
            lock (later)
            {
                due = later.ToArray();
                later.Clear();
            }
            foreach (Action action in due)
            {
                Guard(action);
            }
        }

        private static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
            }
        }

        // ---- life cycle ----

        /// <summary>Brings a component in line with its object: Awake once active, then OnEnable/OnDisable.</summary>
        internal static void Sync(Component c)
        {
            if (suspended > 0 || c.destroyed || c.gameObject is null)
            {
                return;
            }
            GameObject go = c.gameObject;
            if (!c.awoken && go.activeInHierarchy)
            {
                c.awoken = true;
                Call(c, "Awake");
                // As Unity, a behaviour hears OnApplicationPause(false) as it starts, just after Awake.
                if (c is MonoBehaviour && !c.destroyed && FindMethod(c.GetType(), "OnApplicationPause", true) is MethodInfo pause)
                {
                    Invoke(c, pause, pause.GetParameters().Length == 1 ? new object[] { false } : null);
                }
            }
            bool enable = !c.destroyed && go.activeInHierarchy && (!(c is Behaviour b) || b.m_enabled);
            if (enable != c.enabledState)
            {
                c.enabledState = enable;
                Call(c, enable ? "OnEnable" : "OnDisable");
            }
            if (!go.activeInHierarchy && c.awoken && c is MonoBehaviour mb)
            {
                StopRoutines(mb, null);
            }
        }

        internal static void SyncTree(GameObject go)
        {
            if (suspended > 0 || go.destroyed)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                Sync(c);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                SyncTree(child.gameObject);
            }
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!destroyQueue.Contains(obj))
            {
                destroyQueue.Add(obj);
            }
        }

        private static void FlushDestroy()
        {
            while (destroyQueue.Count > 0)
            {
                Object[] due = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in due)
                {
                    DestroyNow(o);
                }
            }
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                List<GameObject> tree = new List<GameObject>();
                Collect(go, tree);
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components.ToArray())
                    {
                        Disable(c);
                    }
                }
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components.ToArray())
                    {
                        if (c.awoken && !c.destroyed)
                        {
                            Call(c, "OnDestroy");
                        }
                    }
                }
                go.transform.parent?.children.Remove(go.transform);
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components)
                    {
                        c.destroyed = true;
                    }
                    g.destroyed = true;
                    objects.Remove(g);
                }
            }
            else if (obj is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. Destroy the GameObject instead.");
            }
            else if (obj is Component c)
            {
                Disable(c);
                if (c.awoken)
                {
                    Call(c, "OnDestroy");
                }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void Collect(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform child in go.transform.children)
            {
                Collect(child.gameObject, tree);
            }
        }

        private static void Disable(Component c)
        {
            if (c.enabledState)
            {
                c.enabledState = false;
                Call(c, "OnDisable");
            }
            if (c is MonoBehaviour mb)
            {
                StopRoutines(mb, null);
                invokes.RemoveAll(i => ReferenceEquals(i.owner, mb));
            }
        }

        // ---- messages ----

        /// <summary>The most derived method of that name (any visibility) with no parameter, or also one parameter.</summary>
        internal static MethodInfo FindMethod(Type type, string name, bool allowOneArgument)
        {
            return methods.GetOrAdd((type, name, allowOneArgument), key =>
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (Type t = key.Item1; t != null && t != typeof(Component); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(flags))
                    {
                        int count = m.GetParameters().Length;
                        if (m.Name == key.Item2 && !m.IsGenericMethodDefinition && (count == 0 || (count == 1 && key.Item3)))
                        {
                            return m;
                        }
                    }
                }
                return null;
            });
        }

        private static object Call(Component c, string message)
        {
            MethodInfo m = FindMethod(c.GetType(), message, false);
            return m == null ? null : Invoke(c, m, null);
        }

        /// <summary>Invokes a script's method; an exception it throws is printed, not passed on.</summary>
        internal static object Invoke(object target, MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        // ---- coroutines and Invoke ----

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine(owner, routine);
            routines.Add(co);
            co.Step();
            return co;
        }

        /// <summary>Stops the owner's coroutines of that routine (all of them when routine is null).</summary>
        internal static void StopRoutines(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine r in routines)
            {
                if (ReferenceEquals(r.owner, owner) && (routine == null || ReferenceEquals(r.routine, routine)))
                {
                    r.done = true;
                }
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay)
        {
            invokes.Add((owner, method, now + delay));
        }

        private static void RunInvokes()
        {
            foreach (var call in invokes.ToArray())
            {
                if (call.due > now + 1e-6)
                {
                    continue;
                }
                invokes.Remove(call);
                MethodInfo m = call.owner.destroyed ? null : FindMethod(call.owner.GetType(), call.method, false);
                if (m != null)
                {
                    Invoke(call.owner, m, null);
                }
                else if (!call.owner.destroyed)
                {
                    Debug.LogError("Trying to Invoke method: " + call.owner.GetType().Name + "." + call.method + " couldn't be called.");
                }
            }
        }

        // ---- scenes ----

        internal static AsyncOperation LoadScene(string name)
        {
            if (name == null || !scenes.ContainsKey(name))
            {
                throw new ArgumentException("Scene '" + name + "' is not registered");
            }
            pendingScene = name;
            AsyncOperation op = new AsyncOperation();
            loadOperations.Add(op);
            return op;
        }

        /// <summary>
        /// Destroys the roots not kept by DontDestroyOnLoad, builds the scene, then wakes it (what its Awake
        /// destroyed is gone before the first Start).
        /// </summary>
        private static void LoadPendingScene()
        {
            if (pendingScene == null)
            {
                return;
            }
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && go.transform.parent is null && !go.keepOnLoad)
                {
                    DestroyNow(go);
                }
            }
            suspended++;
            try
            {
                Guard(scenes[name]);
            }
            finally
            {
                suspended--;
            }
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent is null)
                {
                    SyncTree(go);
                }
            }
            FlushDestroy();
            foreach (AsyncOperation op in loadOperations)
            {
                op.isDone = true;
            }
            loadOperations.Clear();
        }
    }
}
