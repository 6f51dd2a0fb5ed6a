// Stand-in for UnityEngine.PlayerPrefs: kept in memory, written to prefs.json under Application.persistentDataPath on Save
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine;

public static class PlayerPrefs
{
    class Data
    {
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

    public static void SetString(string key, string value) { D.strings[key] = value; }
    public static string GetString(string key, string defaultValue = "") => D.strings.TryGetValue(key, out string v) ? v : defaultValue;
    /// <summary>
    /// Only this writes the file; Unity also writes preferences to disk when the application quits.
    /// </summary>
    public static void Save()
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(FilePath, JsonSerializer.Serialize(D, new JsonSerializerOptions { WriteIndented = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
    }
}
