// Stand-in for UnityEngine.Object (null when destroyed, Instantiate, Destroy, Find)
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine;

public class Object
{
    internal bool destroyed;
    string _name = "";
    public virtual string name { get => _name; set => _name = value; }

    public static bool operator ==(Object a, Object b) => a is null ? b is null || b.destroyed : b is null ? a.destroyed : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);
    public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
    public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
    public override string ToString() => name + " (" + GetType().FullName + ")";

    public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, false, null, null);
    public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace = false) where T : Object => (T)Cloner.Clone(original, parent, instantiateInWorldSpace, null, null);
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent = null) where T : Object => (T)Cloner.Clone(original, parent, true, position, rotation);

    // Destroy takes effect at the end of the frame (or t seconds later)
    public static void Destroy(Object obj, float t = 0f) { if (obj != null) Engine.pendingDestroys.Add((obj, Time.time + t)); }
    public static void DontDestroyOnLoad(Object target)
    {
        GameObject go = target as GameObject ?? (target as Component)?.gameObject;
        if (go?.transform.parent != null) Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
        else if (go != null) go.keep = true;
    }

    public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
    public static T[] FindObjectsOfType<T>() where T : Object => Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o);
    public static Object FindObjectOfType(Type type) { Object[] a = FindObjectsOfType(type); return a.Length > 0 ? a[0] : null; }
    public static Object[] FindObjectsOfType(Type type)
    {
        var r = new List<Object>();
        foreach (GameObject go in GameObject.all)
            if (go.activeInHierarchy)
            {
                if (type.IsInstanceOfType(go)) r.Add(go);
                r.AddRange(go.GetComponents(type));
            }
        return r.ToArray();
    }
}
