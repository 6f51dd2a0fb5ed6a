// Stand-in for UnityEngine.GameObject (components, activation, tags, messages)
using System;
using System.Collections.Generic;

namespace UnityEngine;

public sealed class GameObject : Object
{
    internal static List<GameObject> all = new List<GameObject>(); // live objects, creation order
    internal static int prefabMode; // >0: new objects are hidden prefab parts (never live, no messages)
    internal List<Component> components = new List<Component>();
    internal bool isPrefab, keep;
    bool _active = true;
    /// <summary>
    /// Any int is accepted here; Unity only allows layers 0 to 31 and reports an error otherwise.
    /// </summary>
    public int layer;
    /// <summary>
    /// Any string is accepted here; Unity refuses a tag that is not defined in the project's tag
    /// list.
    /// </summary>
    public string tag = "Untagged";
    public Transform transform { get; }

    public GameObject(string name = "New Game Object")
    {
        this.name = name;
        isPrefab = prefabMode > 0;
        if (!isPrefab) all.Add(this);
        transform = new Transform();
        Attach(transform);
    }
    public GameObject(string name, params Type[] components) : this(name) { foreach (Type t in components) AddComponent(t); }

    public bool activeSelf => _active;
    public bool activeInHierarchy => !isPrefab && !destroyed && _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
    public void SetActive(bool value)
    {
        if (_active == value) return;
        bool was = activeInHierarchy;
        _active = value;
        Engine.ActiveChanged(this, was);
    }
    internal void SetActiveRaw(bool value) => _active = value;

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
    public Component AddComponent(Type type) => AddComponent(type, true);
    internal Component AddComponent(Type type, bool require)
    {
        if (require) AddRequired(type);
        var c = (Component)Activator.CreateInstance(type, true);
        Attach(c);
        if (activeInHierarchy) Engine.Wake(c);
        return c;
    }
    internal void AddRequired(Type type)
    {
        foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            if (!r.m_Type0.IsAbstract && GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
    }
    internal void Attach(Component c) { c.gameObject = this; components.Add(c); }

    public Component GetComponent(Type type) => components.Find(c => type.IsInstanceOfType(c) && !c.destroyed);
    public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
    public Component[] GetComponents(Type type) => components.FindAll(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray();
    public T GetComponentInChildren<T>(bool includeInactive = false) { T[] a = GetComponentsInChildren<T>(includeInactive); return a.Length > 0 ? a[0] : default; }
    public T[] GetComponentsInChildren<T>(bool includeInactive = false)
    {
        var r = new List<Component>();
        Collect(typeof(T), includeInactive, r);
        return Array.ConvertAll(r.ToArray(), c => (T)(object)c);
    }
    void Collect(Type type, bool includeInactive, List<Component> r)
    {
        if (!includeInactive && !activeInHierarchy && !(isPrefab && _active)) return;
        r.AddRange(GetComponents(type));
        foreach (Transform t in transform.children) t.gameObject.Collect(type, includeInactive, r);
    }
    public T GetComponentInParent<T>()
    {
        for (Transform t = transform; t != null; t = t.parent)
            if (t.gameObject.GetComponent(typeof(T)) is Component c) return (T)(object)c;
        return default;
    }

    // A name, or a path "root/child/..." from a root object
    public static GameObject Find(string name)
    {
        string[] p = name.TrimStart('/').Split('/', 2);
        foreach (GameObject go in all)
        {
            if (!go.activeInHierarchy || go.name != p[0] || (p.Length > 1 && go.transform.parent != null)) continue;
            GameObject r = p.Length > 1 ? go.transform.Find(p[1])?.gameObject : go;
            if (r != null && r.activeInHierarchy) return r;
        }
        return null;
    }

    // Calls the method (0 or 1 parameter) on every enabled Behaviour and every other component of this object
    public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
    {
        if (!Engine.SendToObject(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
            Debug.LogError("SendMessage " + methodName + " has no receiver!");
    }
    public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
}
