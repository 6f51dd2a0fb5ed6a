// Stand-in for UnityEngine.JsonUtility: public/[SerializeField] fields, arrays, List<T>, nested [Serializable] classes
using System;
using System.IO;
using System.Text.Json;

namespace UnityEngine;

public static class JsonUtility
{
    public static string ToJson(object obj)
    {
        if (obj == null) return "";
        using var ms = new MemoryStream();
        using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
            Serial.Write(w, obj.GetType(), obj, true);
        return System.Text.Encoding.UTF8.GetString(ms.ToArray());
    }

    public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
    public static object FromJson(string json, Type type)
    {
        if (string.IsNullOrEmpty(json)) return null;
        object o = Serial.New(type);
        FromJsonOverwrite(json, o);
        return o;
    }

    // Throws on broken JSON (JsonException) or on JSON that is not an object (ArgumentException)
    public static void FromJsonOverwrite(string json, object objectToOverwrite)
    {
        using JsonDocument doc = JsonDocument.Parse(json);
        if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
        Serial.Fill(objectToOverwrite, doc.RootElement, null, null);
    }
}
