// Stand-in for UnityEngine.Resources and TextAsset: <path>.prefab.json / .asset.json / text files under the output's Resources folder
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine;

public class TextAsset : Object
{
    byte[] data;
    internal TextAsset(byte[] bytes) => data = bytes;
    public string text => Encoding.UTF8.GetString(data).TrimStart('\uFEFF');
    public byte[] bytes => data;
    public override string ToString() => text;
}

public static class Resources
{
    internal static Dictionary<string, Object> cache = new Dictionary<string, Object>();
    static Dictionary<string, Type> types = new Dictionary<string, Type>();
    static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

    public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
    public static Object Load(string path, Type type)
    {
        bool any = type == typeof(Object), go = type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
        bool so = typeof(ScriptableObject).IsAssignableFrom(type), text = type == typeof(TextAsset);
        if ((any || go) && Cached(path + ".prefab.json", LoadPrefab) is GameObject g) return any || type == typeof(GameObject) ? g : g.GetComponent(type);
        if ((any || so) && Cached(path + ".asset.json", LoadAsset) is Object a) return a;
        if (any || text)
            foreach (string ext in new[] { ".txt", ".json", ".bytes" })
                if (Cached(path + ext, f => new TextAsset(File.ReadAllBytes(f)) { name = Path.GetFileName(path) }) is Object t) return t;
        if (any || go || so || text) return null;
        // art (clip, texture, material, ...): a blank placeholder named after the path
        if (!cache.TryGetValue(type.FullName + ":" + path, out Object o))
        {
            // Unity's Load gives null when nothing is at the path; here any other type always gets
            // a placeholder, one per type and path.
            o = cache[type.FullName + ":" + path] = (Object)Serial.New(type);
            o.name = Path.GetFileName(path);
        }
        return o;
    }

    /// <summary>
    /// Unloads nothing here and the cache keeps every asset; Unity frees unreferenced assets.
    /// </summary>
    public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();

    static Object Cached(string key, Func<string, Object> load)
    {
        if (cache.TryGetValue(key, out Object o)) return o;
        string f = Path.Combine(Root, key);
        return File.Exists(f) ? cache[key] = load(f) : null;
    }

    // A full type name, or a short one that is unique in the app's assemblies
    internal static Type FindType(string name)
    {
        if (types.TryGetValue(name, out Type t)) return t;
        for (int pass = 0; pass < 2; pass++)
        {
            var found = new List<Type>();
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (a.IsDynamic) continue;
                if (a.GetType(name) is Type x) return types[name] = x;
                Type[] all;
                try { all = a.GetTypes(); } catch (ReflectionTypeLoadException e) { all = Array.FindAll(e.Types, y => y != null); }
                found.AddRange(Array.FindAll(all, y => y.Name == name));
            }
            if (found.Count == 1) return types[name] = found[0];
            if (found.Count > 1) throw new Exception("Type name " + name + " is not unique");
            foreach (string dll in Directory.GetFiles(AppContext.BaseDirectory, "*.dll")) // not loaded yet: the app's assemblies
                try { Assembly.Load(AssemblyName.GetAssemblyName(dll)); } catch (Exception) { }
        }
        throw new Exception("Unknown type " + name);
    }

    static string Key(string file) => Path.GetRelativePath(Root, file).Replace('\\', '/');

    // ---- prefabs: kept hidden (never live), cloned by Instantiate
    static Object LoadPrefab(string file)
    {
        string key = Key(file);
        using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file));
        var fills = new List<(Component, JsonElement)>();
        GameObject.prefabMode++;
        try
        {
            GameObject root = Build(doc.RootElement, null, fills);
            cache[key] = root;
            Func<Type, JsonElement, object> refs = (t, e) => e.ValueKind == JsonValueKind.String ? Child(root, e.GetString(), t, key) : Ref(t, e);
            foreach (var (c, f) in fills)
            {
                Serial.Fill(c, f, refs, key);
                Placeholders(c, f);
            }
            return root;
        }
        finally { GameObject.prefabMode--; }
    }

    static GameObject Build(JsonElement e, Transform parent, List<(Component, JsonElement)> fills)
    {
        var go = new GameObject(Str(e, "name", "GameObject")) { tag = Str(e, "tag", "Untagged") };
        Transform tr = go.transform;
        if (parent != null) { tr._parent = parent; parent.children.Add(tr); }
        if (e.TryGetProperty("active", out JsonElement v)) go.SetActiveRaw(v.GetBoolean());
        if (e.TryGetProperty("layer", out v)) go.layer = v.GetInt32();
        if (e.TryGetProperty("position", out v)) tr.localPosition = (Vector3)Serial.Read(typeof(Vector3), v, null);
        if (e.TryGetProperty("rotation", out v)) tr.localRotation = (Quaternion)Serial.Read(typeof(Quaternion), v, null);
        if (e.TryGetProperty("scale", out v)) tr.localScale = (Vector3)Serial.Read(typeof(Vector3), v, null);
        var added = new List<Type>();
        if (e.TryGetProperty("components", out v))
            foreach (JsonElement c in v.EnumerateArray())
            {
                Type t = FindType(c.GetProperty("type").GetString());
                Component comp = t == typeof(Transform) ? tr : go.AddComponent(t, false);
                added.Add(t);
                if (comp is Behaviour b && c.TryGetProperty("enabled", out JsonElement en)) b.SetEnabledRaw(en.GetBoolean());
                fills.Add((comp, c.TryGetProperty("fields", out JsonElement f) ? f : JsonDocument.Parse("{}").RootElement));
            }
        added.ForEach(go.AddRequired);
        if (e.TryGetProperty("children", out v))
            foreach (JsonElement c in v.EnumerateArray()) Build(c, tr, fills);
        return go;
    }

    static string Str(JsonElement e, string key, string def) => e.TryGetProperty(key, out JsonElement v) ? v.GetString() : def;

    // "a/b" below the prefab root ("" = the root): that object, or its component of the field's type
    static Object Child(GameObject root, string path, Type t, string where)
    {
        Transform tr = path == "" ? root.transform : root.transform.Find(path);
        Object o = tr == null ? null : t == typeof(GameObject) ? tr.gameObject : tr.gameObject.GetComponent(t);
        return o ?? throw new Exception(where + ": no " + t.Name + " at " + path);
    }

    // {"res": path} (or, in assets, a plain string): a resource
    static Object Ref(Type t, JsonElement e)
    {
        string path = e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetProperty("res").GetString();
        Object o = Load(path, t);
        if (o == null) Debug.LogWarning("Resources: nothing at " + path + " for " + t.Name);
        return o;
    }

    // An unset engine/NGUI-typed field gets a blank child named after it; an array/List given a number N gets N of them;
    // unset strings, arrays and lists become empty, as Unity's serializer leaves them
    static void Placeholders(Component c, JsonElement given)
    {
        foreach (FieldInfo f in Serial.Fields(c.GetType()).FindAll(x => !Serial.IsStub(x.DeclaringType)))
        {
            Type ft = f.FieldType, el = Serial.ListOf(ft);
            bool has = given.TryGetProperty(f.Name, out JsonElement g);
            if (el != null && has && g.ValueKind == JsonValueKind.Number && Blank(el))
            {
                Array a = Array.CreateInstance(el, g.GetInt32());
                for (int i = 0; i < a.Length; i++) a.SetValue(Make(c.transform, f.Name + i, el), i);
                f.SetValue(c, ft.IsArray ? a : Activator.CreateInstance(ft, a));
            }
            else if (has || f.GetValue(c) != null) continue;
            else if (el == null && Blank(ft)) f.SetValue(c, Make(c.transform, f.Name, ft));
            else if (ft == typeof(string)) f.SetValue(c, "");
            else if (el != null) f.SetValue(c, ft.IsArray ? Array.CreateInstance(el, 0) : Activator.CreateInstance(ft));
        }
    }

    static bool Blank(Type t) => t == typeof(GameObject) || (typeof(Component).IsAssignableFrom(t) && Serial.IsStub(t) && !t.IsAbstract);

    static Object Make(Transform parent, string name, Type t)
    {
        Transform ch = parent.children.Find(x => x.gameObject.name == name);
        if (ch == null)
        {
            ch = new GameObject(name).transform;
            ch._parent = parent;
            parent.children.Add(ch);
        }
        return t == typeof(GameObject) ? ch.gameObject : ch.gameObject.GetComponent(t) ?? ch.gameObject.AddComponent(t, true);
    }

    // ---- assets: a ScriptableObject of the "type" key; the other keys are its fields ("name": its name)
    static Object LoadAsset(string file)
    {
        string key = Key(file);
        using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file));
        JsonElement e = doc.RootElement;
        var so = (ScriptableObject)Serial.New(FindType(e.GetProperty("type").GetString()));
        so.name = Str(e, "name", Path.GetFileName(key).Replace(".asset.json", ""));
        cache[key] = so;
        var fields = new Dictionary<string, JsonElement>();
        foreach (JsonProperty p in e.EnumerateObject()) if (p.Name != "type" && p.Name != "name") fields[p.Name] = p.Value;
        using JsonDocument f = JsonDocument.Parse(JsonSerializer.Serialize(fields));
        Serial.Fill(so, f.RootElement, Ref, key);
        Engine.Awaken(so);
        return so;
    }
}
