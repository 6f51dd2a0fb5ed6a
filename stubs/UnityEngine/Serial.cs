// Stand-in for Unity's serializer (not Unity API): serialized fields, Instantiate cloning, JSON read/write
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine;

internal static class Serial
{
    static readonly Type[] bases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject), typeof(object), typeof(ValueType) };
    static Dictionary<Type, List<FieldInfo>> cache = new Dictionary<Type, List<FieldInfo>>();

    internal static bool IsStub(Type t) => t.Assembly == typeof(Object).Assembly;
    internal static Type ListOf(Type t) => t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;

    // Serialized fields: public or [SerializeField], not [NonSerialized]; a stand-in's own fields are all kept
    internal static List<FieldInfo> Fields(Type type)
    {
        if (cache.TryGetValue(type, out List<FieldInfo> list)) return list;
        list = new List<FieldInfo>();
        for (Type t = type; Array.IndexOf(bases, t) < 0; t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && (f.IsPublic || IsStub(t) || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType))
                    list.Add(f);
        return cache[type] = list;
    }

    static bool Serializable(Type t)
    {
        if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
        // Nested arrays or lists pass here; Unity's serializer skips such fields.
        if (ListOf(t) != null) return (!t.IsArray || t.GetArrayRank() == 1) && Serializable(ListOf(t));
        if (t.IsPointer || t.IsInterface || t.IsAbstract || typeof(Delegate).IsAssignableFrom(t) || (t.Namespace ?? "").StartsWith("System")) return false;
        // Any non-System struct passes without [Serializable]; Unity requires the attribute on
        // custom structs too.
        return t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false);
    }

    internal static object New(Type t)
    {
        try { return Activator.CreateInstance(t, true); }
        catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
    }

    // Deep copy of a serialized value; engine objects found in map are replaced by their clones
    internal static object Copy(object v, Dictionary<object, object> map)
    {
        if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
        if (v == null || v is string || v.GetType().IsValueType) return v;
        if (v is IList l)
        {
            Type el = ListOf(v.GetType());
            IList r = v is Array ? Array.CreateInstance(el, l.Count) : (IList)Activator.CreateInstance(v.GetType());
            for (int i = 0; i < l.Count; i++) if (v is Array) r[i] = Copy(l[i], map); else r.Add(Copy(l[i], map));
            return r;
        }
        object n = New(v.GetType());
        CopyFields(v, n, map);
        return n;
    }

    internal static void CopyFields(object src, object dst, Dictionary<object, object> map)
    {
        foreach (FieldInfo f in Fields(src.GetType())) f.SetValue(dst, Copy(f.GetValue(src), map));
    }

    // Reads a JSON value as type t; engine-object references go to refs (null: left unset)
    internal static object Read(Type t, JsonElement e, Func<Type, JsonElement, object> refs)
    {
        if (typeof(Object).IsAssignableFrom(t)) return refs == null || e.ValueKind == JsonValueKind.Null ? null : refs(t, e);
        // A JSON null leaves a serializable class null here; Unity's serializer never leaves such
        // a field null but makes a new instance.
        if (e.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
        if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
        if (t == typeof(bool)) return e.ValueKind == JsonValueKind.Number ? e.GetDouble() != 0 : e.GetBoolean();
        if (t.IsEnum) return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString()) : Enum.ToObject(t, e.GetInt64());
        if (t == typeof(float)) return e.GetSingle();
        if (t.IsPrimitive) return t != typeof(double) && e.TryGetInt64(out long n) ? Convert.ChangeType(n, t) : Convert.ChangeType(e.GetDouble(), t);
        if (e.ValueKind == JsonValueKind.Array && ListOf(t) == null)
        {
            // Vector2/3, Quaternion (3 numbers: Euler degrees), Color as arrays of numbers
            var f = new List<float>();
            foreach (JsonElement x in e.EnumerateArray()) f.Add(x.GetSingle());
            while (f.Count < 4) f.Add(f.Count == 3 && t == typeof(Color) ? 1f : 0f);
            if (t == typeof(Vector2)) return new Vector2(f[0], f[1]);
            if (t == typeof(Vector3)) return new Vector3(f[0], f[1], f[2]);
            if (t == typeof(Color)) return new Color(f[0], f[1], f[2], f[3]);
            if (t == typeof(Quaternion)) return e.GetArrayLength() > 3 ? new Quaternion(f[0], f[1], f[2], f[3]) : Quaternion.Euler(f[0], f[1], f[2]);
        }
        if (ListOf(t) is Type el)
        {
            IList l = t.IsArray ? Array.CreateInstance(el, e.GetArrayLength()) : (IList)Activator.CreateInstance(t);
            int i = 0;
            foreach (JsonElement x in e.EnumerateArray()) if (t.IsArray) l[i++] = Read(el, x, refs); else l.Add(Read(el, x, refs));
            return l;
        }
        if (e.ValueKind != JsonValueKind.Object) throw new FormatException("Cannot read " + e.GetRawText() + " as " + t.Name);
        object o = New(t);
        Fill(o, e, refs, null);
        return o;
    }

    // Sets the fields named in a JSON object; with where (a prefab/asset file) also settable properties, unknown names warned
    internal static void Fill(object o, JsonElement e, Func<Type, JsonElement, object> refs, string where)
    {
        foreach (JsonProperty p in e.EnumerateObject())
        {
            FieldInfo f = Fields(o.GetType()).Find(x => x.Name == p.Name);
            PropertyInfo pi = o.GetType().GetProperty(p.Name, BindingFlags.Instance | BindingFlags.Public);
            if (f != null && where != null && p.Value.ValueKind == JsonValueKind.Number && ListOf(f.FieldType) != null) continue; // a count of placeholders
            if (f != null) f.SetValue(o, Read(f.FieldType, p.Value, refs));
            else if (where == null) continue;
            else if (pi != null && pi.CanWrite) pi.SetValue(o, Read(pi.PropertyType, p.Value, refs));
            else Debug.LogWarning(where + ": " + o.GetType().Name + " has no serialized field " + p.Name);
        }
    }

    internal static void Write(Utf8JsonWriter w, Type t, object v)
    {
        if (t == typeof(string)) w.WriteStringValue((string)v ?? "");
        else if (t == typeof(bool)) w.WriteBooleanValue((bool)v);
        else if (t == typeof(float)) w.WriteNumberValue((float)v);
        else if (t.IsEnum || t.IsPrimitive) w.WriteNumberValue(Convert.ToDecimal(v));
        else if (ListOf(t) is Type el)
        {
            w.WriteStartArray();
            if (v != null) foreach (object x in (IList)v) Write(w, el, x);
            w.WriteEndArray();
        }
        else
        {
            v ??= New(t);
            w.WriteStartObject();
            foreach (FieldInfo f in Fields(v.GetType()))
            {
                w.WritePropertyName(f.Name);
                Write(w, f.FieldType, f.GetValue(v));
            }
            w.WriteEndObject();
        }
    }
}

internal static class Cloner
{
    // Clones the whole hierarchy like Unity: serialized fields copied, references inside it remapped, then Awake/OnEnable
    internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
    {
        if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
        var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
        if (original is ScriptableObject so)
        {
            var n = (ScriptableObject)Serial.New(so.GetType());
            Serial.CopyFields(so, n, map);
            n.name = so.name + "(Clone)";
            Engine.Awaken(n);
            return n;
        }
        GameObject src = original as GameObject ?? ((Component)original).gameObject;
        var made = new List<GameObject>();
        GameObject.prefabMode++;
        try { Build(src, null, map, made); }
        finally { GameObject.prefabMode--; }
        foreach (KeyValuePair<object, object> p in map)
            if (p.Key is Component c && !(c is Transform)) Serial.CopyFields(c, p.Value, map);
        GameObject root = made[0];
        root.name = src.name + "(Clone)";
        Transform rt = root.transform;
        if (parent != null)
        {
            rt._parent = parent;
            parent.children.Add(rt);
            if (worldSpace) { rt.position = src.transform.position; rt.rotation = src.transform.rotation; }
        }
        if (position.HasValue) { rt.position = position.Value; rt.rotation = rotation.Value; }
        foreach (GameObject g in made) { g.isPrefab = false; GameObject.all.Add(g); }
        Engine.ActiveChanged(root, false);
        return (Object)map[original];
    }

    static void Build(GameObject src, Transform parent, Dictionary<object, object> map, List<GameObject> made)
    {
        var g = new GameObject(src.name) { layer = src.layer, tag = src.tag };
        made.Add(g);
        g.SetActiveRaw(src.activeSelf);
        map[src] = g;
        map[src.transform] = g.transform;
        Transform t = g.transform, s = src.transform;
        (t.localPosition, t.localRotation, t.localScale) = (s.localPosition, s.localRotation, s.localScale);
        if (parent != null) { t._parent = parent; parent.children.Add(t); }
        foreach (Component c in src.components)
        {
            if (c is Transform || c.destroyed) continue;
            var n = (Component)Serial.New(c.GetType());
            g.Attach(n);
            if (c is Behaviour b) ((Behaviour)n).SetEnabledRaw(b.enabled);
            map[c] = n;
        }
        foreach (Transform ch in s.children) Build(ch.gameObject, t, map, made);
    }
}
