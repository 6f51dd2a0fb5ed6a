// Stand-in for UnityEngine.SceneManagement (scenes are built by the host through onBuildScene)
using System;

namespace UnityEngine.SceneManagement;

public enum LoadSceneMode { Single }

public struct Scene
{
    public string name { get; internal set; }
}

public static class SceneManager
{
    static Scene active = new Scene { name = "" };
    public static event Action<Scene, LoadSceneMode> sceneLoaded;
    public static Action<string> onBuildScene; // not Unity API: the host builds the scene's objects here

    public static Scene GetActiveScene() => active;

    // Destroys the scene's objects (not DontDestroyOnLoad ones) at once, then onBuildScene and sceneLoaded
    public static void LoadScene(string sceneName)
    {
        foreach (GameObject go in GameObject.all.ToArray())
            if (!go.destroyed && go.transform.parent == null && !go.keep) Engine.DestroyNow(go);
        active = new Scene { name = sceneName };
        onBuildScene?.Invoke(sceneName);
        sceneLoaded?.Invoke(active, LoadSceneMode.Single);
    }

    internal static void Reset()
    {
        active = new Scene { name = "" };
        onBuildScene = null;
    }
}
