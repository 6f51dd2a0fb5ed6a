// Stand-in for UnityEngine basics (Time, Debug, Application, enums, attributes, yield instructions)
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine;

public static class Time
{
    /// <summary>
    /// fixedDeltaTime starts at 1/30 s, not Unity's 0.02 s; EngineLoop.Frame sets all three step
    /// values again every frame.
    /// </summary>
    public static float time, deltaTime = 1 / 30f, unscaledDeltaTime = 1 / 30f, fixedDeltaTime = 1 / 30f, timeScale = 1f;
    public static int frameCount;
    internal static void Reset()
    {
        time = 0f; frameCount = 0; timeScale = 1f;
        deltaTime = unscaledDeltaTime = fixedDeltaTime = 1 / 30f;
    }
}

public static class Debug
{
    public static List<string> lines = new List<string>(); // not Unity API: every logged line
    static void Write(string s) { Console.WriteLine(s); lines.Add(s); }
    public static void Log(object message) => Write("" + message);
    public static void LogWarning(object message) => Write("Warning: " + message);
    public static void LogError(object message) => Write("Error: " + message);
}

public enum SystemLanguage { Chinese = 6, English = 10, ChineseSimplified = 40, ChineseTraditional = 41 }
public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11 }
public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

public static class Application
{
    public static SystemLanguage systemLanguage = SystemLanguage.English;
    public static RuntimePlatform platform = RuntimePlatform.Android;
    static string dataPath;
    public static string persistentDataPath
    {
        get
        {
            if (dataPath == null) dataPath = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
            if (string.IsNullOrEmpty(dataPath)) dataPath = Path.Combine(Path.GetTempPath(), "BumperCarsData");
            return dataPath;
        }
        // Settable here, unlike Unity's read-only persistentDataPath; by default it comes from
        // GAME_DATA_PATH or a temp folder.
        set => dataPath = value;
    }
}

public class YieldInstruction { }
public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) => this.seconds = seconds; }
public class AsyncOperation : YieldInstruction { }

[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
[AttributeUsage(AttributeTargets.Class)] public sealed class CreateAssetMenuAttribute : Attribute { public string fileName, menuName; }
[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public sealed class RequireComponent : Attribute
{
    public Type m_Type0;
    public RequireComponent(Type t0) { m_Type0 = t0; }
}
