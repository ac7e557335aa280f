// Stand-in for Unity's player loop: the frame loop, object registry, messages and test controls (used only by host/ and tests/).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace UnityStandIn
{
    public static class Engine
    {
        public const string DontDestroyScene = "DontDestroyOnLoad";
        internal static readonly List<GameObject> GameObjects = new List<GameObject>();
        internal static readonly List<Component> Components = new List<Component>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static int quietDepth;

        /// <summary>Seconds a frame lasts.</summary>
        public static float DeltaTime = 1f / 60f;
        public static int FrameCount { get; private set; }
        /// <summary>Exceptions thrown by messages and coroutines (logged and passed over, as Unity does).</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        /// <summary>Set when Application.Quit went through.</summary>
        public static bool HasQuit { get; internal set; }
        internal static bool QuitAsked, QuitCancelled;
        public static bool IsDebugBuild;
        public static string CompanyName = "DefaultCompany";
        public static string ProductName = "Game";
        static string dataPath;
        /// <summary>The Assets folder (Application.dataPath): found upward from the working folder unless set.</summary>
        public static string DataPath
        {
            get
            {
                foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                {
                    for (DirectoryInfo d = new DirectoryInfo(start); d != null && dataPath == null; d = d.Parent)
                    {
                        if (Directory.Exists(Path.Combine(d.FullName, "Assets"))) { dataPath = Path.Combine(d.FullName, "Assets"); }
                    }
                }
                return dataPath;
            }
            set { dataPath = value; }
        }

        // Input: what is held in the coming frame and what was held in the last one.
        static readonly HashSet<string> held = new HashSet<string>();
        static readonly HashSet<string> pressOnce = new HashSet<string>();
        internal static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
        internal static HashSet<string> HeldNow = new HashSet<string>(), HeldLast = new HashSet<string>();
        public static Vector3 MousePosition;

        /// <summary>Holds or releases a named button ("LeftButton"), a key ("key:Space") or a mouse button ("mouse:0") from the next frame on.</summary>
        public static void Hold(string input, bool down) { if (down) { held.Add(input); } else { held.Remove(input); } }
        /// <summary>Presses a named button for the next frame only.</summary>
        public static void Press(string button) { held.Add(button); pressOnce.Add(button); }
        public static void PressKey(KeyCode key) { Press("key:" + key); }
        public static void PressMouse(int button) { Press("mouse:" + button); }
        public static void SetAxis(string axis, float value) { Axes[axis] = value; }
        internal static void ResetInput() { HeldLast = new HashSet<string>(HeldNow); }

        /// <summary>Makes an object that Resources.Load finds under the path (prefabs are engine assets and are not shipped).
        /// A GameObject leaves the scene to become a prefab: active, but found, updated and awoken only in its copies.</summary>
        public static void RegisterResource(string path, Object asset)
        {
            resources[path] = asset;
            if (asset is GameObject go)
            {
                foreach (Component c in go.GetComponentsInChildren<Component>(true)) { Components.Remove(c); GameObjects.Remove(c.gameObject); }
                go.active = true;
            }
        }
        internal static Object FindRegistered(string path) { return resources.TryGetValue(path, out Object o) && o ? o : null; }

        /// <summary>Forgets every object, coroutine, input and setting (debug build, names, data folder): a fresh player for the next test.</summary>
        public static void Reset()
        {
            foreach (GameObject go in GameObjects.ToList()) { if (go.transform.parent == null) { DestroyNow(go); } }
            GameObjects.Clear(); Components.Clear(); Coroutines.Clear(); pendingDestroy.Clear(); resources.Clear(); Errors.Clear();
            held.Clear(); pressOnce.Clear(); Axes.Clear(); HeldNow.Clear(); HeldLast.Clear();
            MousePosition = Vector3.zero;
            HasQuit = QuitAsked = QuitCancelled = IsDebugBuild = false;
            CompanyName = "DefaultCompany";
            ProductName = "Game";
            dataPath = null;
            Time.realtimeSinceStartup = 0f; Time.deltaTime = 0f; FrameCount = 0;
            SceneManager.ResetScenes();
        }

        public static void Run(int frames) { for (int i = 0; i < frames && !HasQuit; i++) { Step(); } }
        /// <summary>Runs frames until the condition holds or the limit passes; returns whether it held.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames = 6000)
        {
            for (int i = 0; i < maxFrames; i++) { if (condition()) { return true; } Step(); }
            return condition();
        }

        /// <summary>One frame: Start, Update, coroutines, LateUpdate, end of frame, destroys, scene loads, quit.</summary>
        public static void Step()
        {
            FrameCount++;
            Time.deltaTime = DeltaTime;
            // Real time advances by the fixed frame length each frame rather than by the wall
            // clock as in Unity.
            Time.realtimeSinceStartup += DeltaTime;
            HeldLast = HeldNow; HeldNow = new HashSet<string>(held);
            foreach (string p in pressOnce) { held.Remove(p); }
            pressOnce.Clear();

            foreach (Component c in Components.ToList())
            {
                if (c.Live && !c.started) { c.started = true; Send(c, "Start"); }
            }
            foreach (Component c in Components.ToList()) { if (c.Live && c.started) { Send(c, "Update"); } }
            ResumeCoroutines(false);
            foreach (Component c in Components.ToList()) { if (c.Live && c.started) { Send(c, "LateUpdate"); } }
            ResumeCoroutines(true);
            foreach (Object o in pendingDestroy.ToList()) { DestroyNow(o); }
            pendingDestroy.Clear();
            SceneManager.LoadPending();
            if (QuitAsked)
            {
                QuitAsked = QuitCancelled = false;
                foreach (Component c in Components.ToList()) { if (c.Live) { Send(c, "OnApplicationQuit"); } }
                HasQuit = !QuitCancelled;
            }
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in Coroutines.ToList())
            {
                if (!co.Done && co.Ready(endOfFrame)) { co.Resume(); }
            }
            Coroutines.RemoveAll(co => co.Done);
        }

        internal static void Send(Component c, string message)
        {
            MethodInfo m = FindMessage(c.GetType(), message);
            if (m == null) { return; }
            try { m.Invoke(c, null); }
            catch (TargetInvocationException e) { LogError(e.InnerException); }
        }

        internal static void LogError(Exception e)
        {
            Errors.Add(e);
            Console.WriteLine("[Exception] " + e);
        }

        static MethodInfo FindMessage(Type type, string name)
        {
            if (messages.TryGetValue((type, name), out MethodInfo found)) { return found; }
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == 0);
            }
            return messages[(type, name)] = found;
        }

        internal static Component Attach(GameObject go, Component c)
        {
            InitSerialized(c, 0);
            c.owner = go;
            go.components.Add(c);
            Components.Add(c);
            Refresh(c);
            return c;
        }

        // As Unity's serializer does for a new component: serialized strings, lists, arrays and [Serializable] classes of the game's types are never null.
        static void InitSerialized(object o, int depth)
        {
            for (Type t = o.GetType(); t != null && t.Assembly != typeof(Engine).Assembly && depth < 7; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null || f.GetValue(o) != null) { continue; }
                    Type ft = f.FieldType;
                    object value = ft == typeof(string) ? "" : ft.IsArray ? Array.CreateInstance(ft.GetElementType(), 0) : null;
                    if (value == null && !ft.IsAbstract && !typeof(Object).IsAssignableFrom(ft) && (ft.IsSerializable && ft.Assembly != typeof(object).Assembly || ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                        && !typeof(Delegate).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
                    {
                        value = Activator.CreateInstance(ft);
                        InitSerialized(value, depth + 1);
                    }
                    if (value != null) { f.SetValue(o, value); }
                }
            }
        }

        internal static Transform ReplaceTransform(GameObject go, Transform t)
        {
            Transform old = go.transform;
            t.owner = go;
            t.CopyFrom(old);
            go.components[0] = t;
            Components[Components.IndexOf(old)] = t;
            old.destroyed = true;
            return t;
        }

        /// <summary>Awake on first activation, OnEnable/OnDisable as the component comes alive or goes.</summary>
        internal static void Refresh(Component c)
        {
            if (quietDepth > 0 || c.destroyed) { return; }
            if (!c.awoken && c.gameObject.activeInHierarchy) { c.awoken = true; Send(c, "Awake"); }
            if (c.destroyed) { return; }
            bool live = c.Live;
            if (live && !c.enabledCalled) { c.enabledCalled = true; Send(c, "OnEnable"); }
            else if (!live && c.enabledCalled) { c.enabledCalled = false; Send(c, "OnDisable"); }
        }

        internal static void ActivityChanged(GameObject go)
        {
            List<Component> under = go.GetComponentsInChildren<Component>(true).ToList();
            foreach (Component c in under) { Refresh(c); }
            if (!go.activeInHierarchy) { Coroutines.RemoveAll(co => { bool stop = under.Contains(co.owner); if (stop) { co.Done = true; } return stop; }); }
        }

        internal static void DestroyLater(Object o) { if (!pendingDestroy.Contains(o)) { pendingDestroy.Add(o); } }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) { return; }
            if (o is GameObject go)
            {
                foreach (Transform child in go.transform.Cast<Transform>().ToList()) { DestroyNow(child.gameObject); }
                foreach (Component c in go.components.ToList()) { DestroyComponent(c); }
                go.transform.SetParent(null);
                go.destroyed = true;
                GameObjects.Remove(go);
            }
            else if (o is Component c)
            {
                if (c is Transform) { DestroyNow(c.gameObject); }
                else { DestroyComponent(c); c.gameObject.components.Remove(c); }
            }
            else { o.destroyed = true; }
        }

        static void DestroyComponent(Component c)
        {
            if (c.enabledCalled) { c.enabledCalled = false; Send(c, "OnDisable"); }
            if (c.awoken) { Send(c, "OnDestroy"); }
            c.destroyed = true;
            Components.Remove(c);
            foreach (Coroutine co in Coroutines) { if (co.owner == c) { co.Done = true; } }
        }

        // Instantiate: copies an asset, or a GameObject tree with its components' fields.
        internal static Object Clone(Object original)
        {
            if (!(original is GameObject source)) { return original.CloneAsset(); }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            quietDepth++;
            GameObject copy;
            try
            {
                copy = CopyTree(source, null, map);
                foreach (var pair in map.ToList())
                {
                    if (pair.Key is Component from && !(from is Transform)) { CopyFields(from, pair.Value, map); }
                }
            }
            finally { quietDepth--; }
            copy.scene = SceneManager.GetActiveScene().name;
            foreach (Component c in copy.GetComponentsInChildren<Component>(true)) { Refresh(c); }
            return copy;
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(source.name);
            map[source] = go;
            Transform t = source.transform.GetType() == typeof(Transform) ? go.transform : ReplaceTransform(go, (Transform)Activator.CreateInstance(source.transform.GetType(), true));
            t.CopyFrom(source.transform);
            t.SetParent(parent, false);
            map[source.transform] = t;
            foreach (Component c in source.components.Skip(1))
            {
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                Attach(go, n);
                if (c is Behaviour b) { ((Behaviour)n).enabled = b.enabled; }
                map[c] = n;
            }
            if (!source.activeSelf) { go.SetActive(false); }
            foreach (Transform child in source.transform) { CopyTree(child.gameObject, t, map); }
            return go;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) { continue; }
                    if (t.Assembly != typeof(Engine).Assembly && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) { continue; }
                    if (!IsCopied(f.FieldType)) { continue; }
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        static bool IsCopied(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsValueType) { return true; }
            if (t.IsArray) { return IsCopied(t.GetElementType()); }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) { return IsCopied(t.GetGenericArguments()[0]); }
            return t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t);
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum) { return value; }
            if (value is Object o) { return map.TryGetValue(o, out object mapped) ? mapped : o; }
            Type t = value.GetType();
            if (value is Array a)
            {
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) { n.SetValue(CopyValue(a.GetValue(i), map), i); }
                return n;
            }
            if (value is IList list && t.IsGenericType)
            {
                IList n = (IList)Activator.CreateInstance(t);
                foreach (object item in list) { n.Add(CopyValue(item, map)); }
                return n;
            }
            if (t.IsValueType && t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).All(f => f.FieldType.IsPrimitive || f.FieldType.IsEnum)) { return value; }
            object copy = t.IsValueType ? value : Activator.CreateInstance(t, true);
            CopyFields(value, copy, map);
            return copy;
        }
    }
}
