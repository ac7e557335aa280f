using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandIn;

/// <summary>Builds what an engine scene or prefab would hold: a component on its object, with every [SetComponent(path)]
/// field filled from the object at that path, made where missing (the editor did this wiring).</summary>
static class Scene
{
    /// <summary>An object with the component, wired, then made active (so Awake sees the wired fields).</summary>
    public static T Make<T>(string name, Transform parent = null, bool active = true) where T : Component
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.SetActive(false);
        if (parent != null) { go.transform.SetParent(parent, false); }
        T c = (T)Wire(go.AddComponent(typeof(T)));
        if (c is ControlBase) { go.AddComponent<GraphicRaycaster>(); }
        go.SetActive(active);
        return c;
    }

    public static Component Wire(Component c)
    {
        for (Type t = c.GetType(); t != null && t.Assembly == typeof(GameDatas).Assembly; t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                Attribute a = f.GetCustomAttributes().FirstOrDefault(x => x.GetType().Name == "SetComponentAttribute");
                if (a == null) { continue; }
                string path = (string)a.GetType().GetProperty("path").GetValue(a);
                int count = (int)a.GetType().GetProperty("count").GetValue(a);
                object current = f.GetValue(c);
                if (count == 0)
                {
                    if (current == null || current is UnityEngine.Object o && !o) { f.SetValue(c, Fill(At(c.transform, path), f.FieldType)); }
                    continue;
                }
                Type item = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType.GetGenericArguments()[0];
                IList list = f.FieldType.IsArray ? Array.CreateInstance(item, count) : (IList)Activator.CreateInstance(f.FieldType);
                for (int i = 0; i < count; i++)
                {
                    object v = Fill(At(c.transform, string.Format(path, i)), item);
                    if (f.FieldType.IsArray) { list[i] = v; } else { list.Add(v); }
                }
                f.SetValue(c, list);
            }
        }
        return c;
    }

    /// <summary>The object at a path: "this", "./a/b" from the scene's roots, or "a/b" below the component's object.</summary>
    static GameObject At(Transform from, string path)
    {
        if (path == "this") { return from.gameObject; }
        Transform t = null;
        if (path.StartsWith("./")) { path = path.Substring(2); }
        else { t = from; }
        foreach (string part in path.Split('/'))
        {
            Transform next = t != null ? t.Find(part) : SceneManager.GetActiveScene().GetRootGameObjects().FirstOrDefault(r => r.name == part)?.transform;
            if (next == null)
            {
                next = new GameObject(part, typeof(RectTransform)).transform;
                next.SetParent(t, false);
            }
            t = next;
        }
        return t.gameObject;
    }

    static object Fill(GameObject go, Type type)
    {
        if (type == typeof(GameObject)) { return go; }
        Component c = go.GetComponent(type);
        if (c == null && !type.IsAbstract && typeof(Component).IsAssignableFrom(type))
        {
            // A scene's buttons and toggles draw themselves with an image.
            if (typeof(Selectable).IsAssignableFrom(type) && go.GetComponent<Graphic>() == null) { go.AddComponent<Image>(); }
            c = Wire(go.AddComponent(type));
        }
        return c;
    }

    /// <summary>Sets a field the inspector would set (one without a [SetComponent] path).</summary>
    public static void Set(object o, string field, object value) { Field(o, field).SetValue(o, value); }

    public static T Get<T>(object o, string field) { return (T)Field(o, field).GetValue(o); }

    static FieldInfo Field(object o, string name)
    {
        for (Type t = o.GetType(); ; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (f != null) { return f; }
        }
    }

    /// <summary>A left click on the object, as the event system sends it.</summary>
    public static void Click(GameObject go)
    {
        ExecuteEvents.Execute(go, new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left }, ExecuteEvents.pointerClickHandler);
    }

    /// <summary>The modal system as the scenes hold it: an event system, the dialog prefab in Resources (its buttons answering
    /// through onButtonEvent, as the prefab's listeners did), and CoreModalControl.</summary>
    public static CoreModalControl Modals()
    {
        EventSystem events = new GameObject("EventSystem", typeof(EventSystem)).GetComponent<EventSystem>();
        DialogControl dialog = Make<DialogControl>("DefaultDialogPrefab", null, false);
        Engine.RegisterResource("DefaultDialogPrefab", dialog.gameObject);
        GameObject go = new GameObject("CoreModalControl");
        go.SetActive(false);
        CoreModalControl modals = go.AddComponent<CoreModalControl>();
        Set(modals, "_EventSystemTarget", events);
        go.SetActive(true);
        DialogControl copy = GameObject.Find("Dialog").GetComponent<DialogControl>();
        foreach (var (button, answer) in new[] { ("yes", true), ("no", false), ("ok", true) })
        {
            copy.transform.Find("Back/Panel/" + button + "Button").GetComponent<Button>().onClick.AddListener(() => copy.onButtonEvent(answer));
        }
        return modals;
    }
}
