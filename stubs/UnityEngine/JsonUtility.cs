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
            Serial.Write(w, obj.GetType(), obj);
        return System.Text.Encoding.UTF8.GetString(ms.ToArray());
    }

    // Throws on broken JSON (JsonException) or on JSON that is not an object (ArgumentException)
    public static T FromJson<T>(string json)
    {
        if (string.IsNullOrEmpty(json)) return default(T);
        using JsonDocument doc = JsonDocument.Parse(json);
        if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
        object o = Serial.New(typeof(T));
        Serial.Fill(o, doc.RootElement, null, null);
        return (T)o;
    }
}
