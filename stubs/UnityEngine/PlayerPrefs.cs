// Stand-in for UnityEngine.PlayerPrefs: kept in memory, written to prefs.json under Application.persistentDataPath on Save
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine;

public static class PlayerPrefs
{
    class Data
    {
        public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
        public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
        public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
    }
    static Data data;
    static string FilePath => Path.Combine(Application.persistentDataPath, "prefs.json");
    static Data D
    {
        get
        {
            if (data == null)
            {
                try { data = File.Exists(FilePath) ? JsonSerializer.Deserialize<Data>(File.ReadAllText(FilePath)) : null; }
                catch (JsonException) { }
                data ??= new Data();
            }
            return data;
        }
    }
    internal static void Clear() => data = null; // world reset, as a restart: the next access reads the file again

    public static void SetInt(string key, int value) { DeleteKey(key); D.ints[key] = value; }
    public static void SetFloat(string key, float value) { DeleteKey(key); D.floats[key] = value; }
    public static void SetString(string key, string value) { DeleteKey(key); D.strings[key] = value; }
    public static int GetInt(string key, int defaultValue = 0) => D.ints.TryGetValue(key, out int v) ? v : defaultValue;
    public static float GetFloat(string key, float defaultValue = 0f) => D.floats.TryGetValue(key, out float v) ? v : defaultValue;
    public static string GetString(string key, string defaultValue = "") => D.strings.TryGetValue(key, out string v) ? v : defaultValue;
    public static bool HasKey(string key) => D.ints.ContainsKey(key) || D.floats.ContainsKey(key) || D.strings.ContainsKey(key);
    public static void DeleteKey(string key) { D.ints.Remove(key); D.floats.Remove(key); D.strings.Remove(key); }
    public static void DeleteAll() => data = new Data();
    public static void Save()
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(FilePath, JsonSerializer.Serialize(D, new JsonSerializerOptions { WriteIndented = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
    }
}
