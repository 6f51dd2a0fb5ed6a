// Stand-in for the Unity player loop (not Unity API): frames, messages, activation, coroutines, destroys
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public static class EngineLoop
{
    public static event Action onLateFrame;
    public static event Action onResetWorld; // other stand-ins clear their static state here

    public static void Frame(float deltaTime)
    {
        Time.frameCount++;
        Time.unscaledDeltaTime = deltaTime;
        // One FixedUpdate and one physics step of deltaTime times timeScale run per frame, unlike
        // Unity, which runs FixedUpdate zero or more times per frame at a fixed step; with
        // timeScale 0 neither runs.
        Time.deltaTime = Time.fixedDeltaTime = deltaTime * Time.timeScale;
        Time.time += Time.deltaTime;
        Engine.RunStarts();
        if (Time.deltaTime > 0f)
        {
            Engine.Broadcast("FixedUpdate");
            Rigidbody.StepAll(Time.fixedDeltaTime);
        }
        Engine.Broadcast("Update");
        Engine.RunCoroutines();
        Engine.Broadcast("LateUpdate");
        onLateFrame?.Invoke();
        GUI.lines.Clear();
        Engine.Broadcast("OnGUI");
        Engine.RunDestroys();
    }

    public static void Run(float seconds, float dt = 1 / 30f)
    {
        // The frame count is seconds/dt rounded up, and the 1e-4 keeps float error from adding a
        // frame: 1 s at 1/30 s gives 30 frames, and 0.1 s gives 3.
        for (int i = (int)Math.Ceiling(seconds / dt - 1e-4); i > 0; i--) Frame(dt);
    }

    public static void ResetWorld()
    {
        // Destroys roots one at a time, since destroying a root takes its whole subtree out of
        // GameObject.all; the 100000 cap ends the loop if the list never empties.
        for (int i = 0; GameObject.all.Count > 0 && i < 100000; i++) Engine.DestroyNow(GameObject.all[0].transform.root.gameObject);
        Engine.pendingDestroys.Clear();
        Engine.coroutines.Clear();
        onResetWorld?.Invoke();
        PlayerPrefs.Clear();
        Resources.cache.Clear();
        SceneManagement.SceneManager.Reset();
        Application.systemLanguage = SystemLanguage.English;
        Application.platform = RuntimePlatform.Android;
        Time.Reset();
        Debug.lines.Clear();
        GUI.lines.Clear();
    }
}

internal static class Engine
{
    internal static List<(Object obj, float time)> pendingDestroys = new List<(Object, float)>();
    internal static List<Coroutine> coroutines = new List<Coroutine>();

    static Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();

    // A method by name on the type or its bases, public or not: engine messages take no parameter, SendMessage 0 or 1
    internal static bool Send(object target, string name, object arg = null, bool oneParam = false)
    {
        Type type = target.GetType();
        if (!methods.TryGetValue((type, name, oneParam), out MethodInfo m))
            for (Type t = type; t != null && m == null; t = t.BaseType)
                methods[(type, name, oneParam)] = m = Array.Find(t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic),
                    x => x.Name == name && x.GetParameters().Length <= (oneParam ? 1 : 0) && !x.IsGenericMethodDefinition);
        if (m == null) return false;
        ParameterInfo[] ps = m.GetParameters();
        Type pt = ps.Length == 1 ? ps[0].ParameterType : null;
        try
        {
            object r = m.Invoke(target, pt == null ? null : new[] { arg ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) });
            if (r is IEnumerator e && target is MonoBehaviour mb) StartCoroutine(mb, e);
        }
        catch (Exception ex)
        {
            Debug.LogError("Exception in " + target.GetType().Name + "." + name + ": " + (ex is TargetInvocationException ? ex.InnerException : ex));
        }
        // True once the method is found, even when it threw, so SendToObject counts it as
        // received.
        return true;
    }

    static bool Listening(Component c) => !c.destroyed && (!(c is Behaviour b) || b.enabled);

    internal static bool SendToObject(GameObject go, string name, object arg)
    {
        bool any = false;
        foreach (Component c in go.components.ToArray()) if (Listening(c)) any |= Send(c, name, arg, true);
        return any;
    }

    internal static void Broadcast(string name)
    {
        foreach (GameObject go in GameObject.all.ToArray())
            foreach (Component c in go.components.ToArray())
                if (c.started && Listening(c) && go.activeInHierarchy) Send(c, name);
    }

    // Start before the first Update of every awake, enabled component (also those made by a Start)
    internal static void RunStarts()
    {
        for (List<Component> list; ; )
        {
            list = new List<Component>();
            foreach (GameObject go in GameObject.all)
                if (go.activeInHierarchy) list.AddRange(go.components.FindAll(c => c.awoken && !c.started && Listening(c)));
            if (list.Count == 0) return;
            foreach (Component c in list)
                if (!c.started && Listening(c) && c.gameObject.activeInHierarchy) { c.started = true; Send(c, "Start"); }
        }
    }

    internal static IEnumerable<Transform> Subtree(Transform t)
    {
        yield return t;
        foreach (Transform c in t.children.ToArray()) foreach (Transform d in Subtree(c)) yield return d;
    }

    internal static void Wake(Component c)
    {
        c.awoken = true;
        Send(c, "Awake");
        if (Listening(c) && c.gameObject.activeInHierarchy) Send(c, "OnEnable");
    }

    internal static void Awaken(ScriptableObject so) { Send(so, "Awake"); Send(so, "OnEnable"); }

    internal static void ActiveChanged(GameObject go, bool was)
    {
        if (was != go.activeInHierarchy) SetLive(go.transform, !was, true);
    }

    // Awake/OnEnable (or OnDisable) through the objects whose activeInHierarchy changed
    static void SetLive(Transform t, bool on, bool root)
    {
        GameObject go = t.gameObject;
        if (!root && !go.activeSelf) return;
        foreach (Component c in go.components.ToArray())
        {
            if (c.destroyed) continue;
            if (!on)
            {
                if (c is MonoBehaviour mb) StopCoroutines(mb);
                if (c.awoken && Listening(c)) Send(c, "OnDisable");
            }
            else if (!go.activeInHierarchy) continue;
            else if (!c.awoken) Wake(c);
            else if (Listening(c)) Send(c, "OnEnable");
        }
        foreach (Transform ch in t.children.ToArray()) SetLive(ch, on, false);
    }

    internal static void StopCoroutines(MonoBehaviour mb) => coroutines.ForEach(co => co.done |= co.owner == mb);

    internal static void DestroyNow(Object obj)
    {
        if (obj == null) return;
        if (obj is GameObject go)
        {
            if (go.activeInHierarchy) SetLive(go.transform, false, true);
            var all = new List<Transform>(Subtree(go.transform));
            foreach (Transform t in all)
                foreach (Component c in t.gameObject.components.ToArray())
                    if (c.awoken && !c.destroyed) Send(c, "OnDestroy");
            go.transform._parent?.children.Remove(go.transform);
            go.transform._parent = null;
            foreach (Transform t in all)
            {
                t.gameObject.destroyed = true;
                t.gameObject.components.ForEach(c => c.destroyed = true);
                GameObject.all.Remove(t.gameObject);
            }
        }
        else if (obj is Component c)
        {
            if (c is Transform) { Debug.LogError("Can't destroy Transform component."); return; }
            if (c.awoken && Listening(c) && c.gameObject.activeInHierarchy) Send(c, "OnDisable");
            if (c.awoken) Send(c, "OnDestroy");
            if (c is MonoBehaviour mb) StopCoroutines(mb);
            c.gameObject.components.Remove(c);
            c.destroyed = true;
        }
        else obj.destroyed = true;
    }

    internal static void RunDestroys()
    {
        // Repeats until nothing is due, so entries added while destroying whose times have already
        // passed go in the same frame.
        for (List<(Object obj, float time)> due; (due = pendingDestroys.FindAll(p => p.time <= Time.time)).Count > 0; )
        {
            pendingDestroys.RemoveAll(p => p.time <= Time.time);
            foreach (var p in due) DestroyNow(p.obj);
        }
    }

    internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
    {
        if (!owner.gameObject.activeInHierarchy)
        {
            Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
            return null;
        }
        var co = new Coroutine { owner = owner, lastFrame = Time.frameCount };
        co.stack.Push(routine);
        Step(co);
        if (!co.done) coroutines.Add(co);
        return co;
    }

    // Runs to the next yield: null = next frame, WaitForSeconds = scaled time, Coroutine = its end, IEnumerator = nested
    static void Step(Coroutine co)
    {
        while (!co.done)
        {
            IEnumerator top = co.stack.Peek();
            bool moved;
            try { moved = top.MoveNext(); }
            catch (Exception ex) { Debug.LogError("Exception in coroutine of " + co.owner.GetType().Name + ": " + ex); co.done = true; return; }
            if (!moved)
            {
                co.stack.Pop();
                co.done = co.stack.Count == 0;
                continue;
            }
            if (top.Current is IEnumerator ie) { co.stack.Push(ie); continue; }
            // Any other yielded value, an AsyncOperation included, resumes on the next frame here,
            // while Unity waits for the operation to finish.
            if (top.Current is WaitForSeconds ws) co.waitUntil = Time.time + ws.seconds;
            co.waitFor = top.Current as Coroutine;
            return;
        }
    }

    internal static void RunCoroutines()
    {
        foreach (Coroutine co in coroutines.ToArray())
        {
            if (co.done || co.lastFrame == Time.frameCount || Time.time < co.waitUntil || (co.waitFor != null && !co.waitFor.done)) continue;
            co.lastFrame = Time.frameCount;
            Step(co);
        }
        coroutines.RemoveAll(c => c.done);
    }
}
