// Stand-in for UnityEngine.Object, GameObject, Component and Behaviour (Unity): the object tree, components and messages; no rendering.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityStandIn;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        int id = ++nextId;
        string objectName = "";
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }
        public int GetInstanceID() { return id; }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
        public override int GetHashCode() { return id; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) { return IsNull(a) && IsNull(b); }
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static void Destroy(Object obj) { if (!IsNull(obj)) { Engine.DestroyLater(obj); } }
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) { Engine.DestroyNow(obj); } }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) { go.transform.root.gameObject.scene = Engine.DontDestroyScene; }
        }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            if (typeof(GameObject).IsAssignableFrom(typeof(T))) { return Engine.GameObjects.Where(g => g.activeInHierarchy).Cast<T>().ToArray(); }
            return Engine.Components.Where(c => c is T && c.gameObject.activeInHierarchy).Cast<T>().ToArray();
        }
        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original); }
        /// <summary>
        /// The rotation argument is ignored and only the position is set. Unity also applies the
        /// rotation to the copy.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Instantiate(original);
            GameObject go = copy as GameObject ?? (copy as Component)?.gameObject;
            if (go != null) { go.transform.position = position; }
            return copy;
        }

        // Plain copy for assets (TextAsset, Material...); GameObjects are copied by the engine.
        internal virtual Object CloneAsset()
        {
            Object copy = (Object)MemberwiseClone();
            copy.id = ++nextId;
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal string scene;
        internal bool active = true;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            scene = SceneManagement.SceneManager.GetActiveScene().name;
            Engine.GameObjects.Add(this);
            Engine.Attach(this, new Transform());
            foreach (Type t in components) { AddComponent(t); }
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (value == active) { return; }
            active = value;
            Engine.ActivityChanged(this);
        }

        /// <summary>An active object by name, or by path ("a/b" below any object a; "/a/b" from the root a).</summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split('/');
            return Engine.GameObjects.FirstOrDefault(g => g.activeInHierarchy && Matches(g.transform, parts, parts.Length - 1, name.StartsWith("/")));
        }

        static bool Matches(Transform t, string[] parts, int i, bool fromRoot)
        {
            if (t == null || t.name != parts[i]) { return false; }
            return i == 0 ? !fromRoot || t.parent == null : Matches(t.parent, parts, i - 1, fromRoot);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (req.m_Type0 != null && GetComponent(req.m_Type0) == null) { AddComponent(req.m_Type0); }
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type.IsInstanceOfType(transform)) { return transform; }
                return Engine.ReplaceTransform(this, (Transform)Activator.CreateInstance(type, true));
            }
            return Engine.Attach(this, (Component)Activator.CreateInstance(type, true));
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>(false).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }
        static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy) { return; }
            found.AddRange(go.components.OfType<T>());
            foreach (Transform child in go.transform) { Collect(child.gameObject, includeInactive, found); }
        }
    }

    public class Component : Object
    {
        internal GameObject owner;
        internal bool awoken, started, enabledCalled;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner?.transform; } }
        public override string name { get { return owner != null ? owner.name : base.name; } set { if (owner != null) { owner.name = value; } else { base.name = value; } } }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public Component GetComponent(Type type) { return owner.GetComponent(type); }
        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }

        // Whether this component takes messages (Update, OnEnable...): Behaviours only while enabled.
        internal virtual bool Live { get { return owner != null && !destroyed && owner.activeInHierarchy; } }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (value == isEnabled) { return; }
                isEnabled = value;
                Engine.Refresh(this);
            }
        }
        public bool isActiveAndEnabled { get { return Live; } }
        internal override bool Live { get { return isEnabled && base.Live; } }
    }
}
