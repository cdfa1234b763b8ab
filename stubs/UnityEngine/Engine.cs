// Stand-in for the Unity engine: the host API (what the Unity player itself does) — scenes, the
// frame loop, pointer input, prefabs, reset and quit — and the lifecycle messages it sends
// (Awake, OnEnable, Start, Update, OnDisable, OnDestroy, OnApplicationQuit), found by name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        private static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        private static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
        private static readonly List<(Object obj, double due)> pendingDestroys = new List<(Object, double)>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static int lastSeq;
        internal static string activeScene = "";
        internal static AsyncOperation pendingLoad;

        /// <summary>The builder that makes the scene of that name.</summary>
        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        internal static bool HasScene(string name) => scenes.ContainsKey(name);

        /// <summary>At once: destroys every scene object not kept by DontDestroyOnLoad (OnDestroy
        /// runs), sets the active scene's name and calls the builder.</summary>
        public static void LoadScene(string name)
        {
            if (!scenes.TryGetValue(name, out Action build)) throw new ArgumentException("No scene registered under the name '" + name + "'.");
            pendingLoad = null;
            foreach (GameObject go in objects.ToArray())
                if (Object.Alive(go) && ReferenceEquals(go.transform.m_Parent, null) && !go.m_IsPrefab && !kept.Contains(go))
                    DestroyNow(go);
            activeScene = name;
            build();
        }

        /// <summary>One frame: clock, triggers, Start, Update, coroutines, end-of-frame coroutines,
        /// pending Destroy()s, input flags cleared, then a scene switch if one is allowed.</summary>
        public static void Frame(float deltaTime)
        {
            Time.Advance(deltaTime);
            pendingLoad?.Tick(deltaTime);
            Physics2D.DetectTriggers();

            for (int i = 0; i < components.Count; i++)
            {
                if (components[i] is MonoBehaviour b && b.m_Running && !b.m_Started && !b.m_Destroyed)
                {
                    b.m_Started = true;
                    Send(b, "Start");
                }
            }

            int count = components.Count;
            for (int i = 0; i < count; i++)
                if (components[i] is MonoBehaviour b && b.m_Running && b.m_Started && !b.m_Destroyed)
                    Send(b, "Update");

            Coroutines.RunPass();
            Coroutines.EndOfFramePass();

            var due = pendingDestroys.Where(p => p.due <= Time.s_Time).ToList();
            pendingDestroys.RemoveAll(p => p.due <= Time.s_Time);
            foreach (var p in due) DestroyNow(p.obj);

            Input.EndFrame();

            if (pendingLoad != null && pendingLoad.allowSceneActivation)
            {
                AsyncOperation op = pendingLoad;
                LoadScene(op.m_SceneName);
                op.Complete();
            }

            objects.RemoveAll(o => o.m_Destroyed);
            components.RemoveAll(c => c.m_Destroyed);
            Coroutines.Prune();
        }

        /// <summary>Pointer input in screen pixels. Down and up make GetMouseButtonDown(0) and
        /// GetMouseButtonUp(0) true during the next Frame only.</summary>
        public static void PointerDown(Vector2 screenPos) => Input.Down(screenPos);
        public static void PointerMove(Vector2 screenPos) => Input.Move(screenPos);
        public static void PointerUp() => Input.Up();

        /// <summary>Live objects of the running scene (kept ones included, prefabs excluded), in
        /// creation order.</summary>
        public static IEnumerable<GameObject> SceneObjects => objects.Where(go => Object.Alive(go) && !go.IsAsset).ToList();

        /// <summary>A GameObject that is an asset: nothing under it gets lifecycle messages, it is
        /// not in SceneObjects and LoadScene leaves it alone.</summary>
        public static GameObject NewPrefab(string name) => new GameObject(name, false, true);

        /// <summary>Sends OnApplicationQuit to every scene behaviour.</summary>
        public static void Quit()
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour b && b.m_Awoken && !b.m_Destroyed && !b.gameObject.IsAsset)
                    Send(b, "OnApplicationQuit");
        }

        /// <summary>For tests: forgets everything (no OnDestroy). PlayerPrefs are left as they are.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects) go.m_Destroyed = true;
            foreach (Component c in components) c.m_Destroyed = true;
            objects.Clear();
            components.Clear();
            kept.Clear();
            pendingDestroys.Clear();
            scenes.Clear();
            Coroutines.Clear();
            Physics2D.overlaps.Clear();
            Resources.assets.Clear();
            activeScene = "";
            pendingLoad = null;
            Time.Reset();
            Input.Reset();
            Screen.width = Screen.DefaultWidth;
            Screen.height = Screen.DefaultHeight;
            Application.targetFrameRate = 60;
        }

        // ----- registry and lifecycle -----

        internal static void Register(GameObject go)
        {
            go.m_Seq = ++lastSeq;
            objects.Add(go);
        }

        internal static void Register(Component c)
        {
            c.m_Seq = ++lastSeq;
            components.Add(c);
        }

        internal static void KeepOnLoad(GameObject root) => kept.Add(root);

        /// <summary>Brings every behaviour under root up to date with its object's state.</summary>
        internal static void Refresh(GameObject root)
        {
            var all = new List<GameObject>();
            Collect(root, all);
            foreach (GameObject go in all)
                foreach (Component c in go.m_Components.ToArray())
                    if (c is MonoBehaviour b) RefreshBehaviour(b);
        }

        private static void Collect(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.transform.m_Children) Collect(child.m_GameObject, into);
        }

        /// <summary>Awake once when first live; OnEnable/OnDisable as live-and-enabled changes;
        /// coroutines stop when the object stops being live.</summary>
        internal static void RefreshBehaviour(MonoBehaviour b)
        {
            while (!b.m_Destroyed)
            {
                GameObject go = b.m_GameObject;
                bool live = !go.m_Destroyed && go.activeInHierarchy && !go.IsAsset;
                if (live && !b.m_Awoken)
                {
                    b.m_Awoken = true;
                    Send(b, "Awake");
                    continue;
                }
                if (!live && b.m_Live) Coroutines.StopAll(b);
                b.m_Live = live;
                bool run = live && b.m_Enabled;
                if (run && !b.m_Running)
                {
                    b.m_Running = true;
                    Send(b, "OnEnable");
                    continue;
                }
                if (!run && b.m_Running)
                {
                    b.m_Running = false;
                    Send(b, "OnDisable");
                    continue;
                }
                return;
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (!pendingDestroys.Any(p => ReferenceEquals(p.obj, obj))) pendingDestroys.Add((obj, Time.s_Time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.Alive(obj)) return;
            switch (obj)
            {
                case GameObject go:
                    var all = new List<GameObject>();
                    Collect(go, all);
                    foreach (GameObject g in all)
                        foreach (Component c in g.m_Components.ToArray())
                            if (c is MonoBehaviour b) BeforeDestroy(b);
                    foreach (GameObject g in all)
                    {
                        g.m_Destroyed = true;
                        foreach (Component c in g.m_Components) c.m_Destroyed = true;
                        kept.Remove(g);
                    }
                    go.transform.AttachTo(null);
                    Coroutines.StopDestroyed();
                    break;
                case Transform _:
                    Debug.LogError("Destroying the transform component is not allowed.");
                    break;
                case Component comp:
                    if (comp is MonoBehaviour mb) BeforeDestroy(mb);
                    comp.m_Destroyed = true;
                    comp.m_GameObject.m_Components.Remove(comp);
                    Coroutines.StopDestroyed();
                    break;
                default:
                    obj.m_Destroyed = true;
                    break;
            }
        }

        private static void BeforeDestroy(MonoBehaviour b)
        {
            if (b.m_Destroyed) return;
            Coroutines.StopAll(b);
            if (b.m_Running)
            {
                b.m_Running = false;
                Send(b, "OnDisable");
            }
            if (b.m_Awoken) Send(b, "OnDestroy");
        }

        /// <summary>Calls the message method of that name (private or not, the most derived one)
        /// if the behaviour has one; an exception is logged, as Unity does.</summary>
        internal static void Send(MonoBehaviour b, string message, object arg = null)
        {
            MethodInfo m = FindMessage(b.GetType(), message);
            if (m == null) return;
            try
            {
                m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }

        private static MethodInfo FindMessage(Type type, string name)
        {
            if (messages.TryGetValue((type, name), out MethodInfo cached)) return cached;
            MethodInfo found = null;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1);
            }
            messages[(type, name)] = found;
            return found;
        }
    }
}
