// Stand-in for UnityEngine.SceneManagement (scenes are built by the host through onBuildScene / sceneLoaded)
using System;

namespace UnityEngine.SceneManagement;

public enum LoadSceneMode { Single, Additive }

public struct Scene
{
    public string name { get; internal set; }
    public bool IsValid() => name != null;
}

public static class SceneManager
{
    static Scene active = new Scene { name = "" };
    public static event Action<Scene, LoadSceneMode> sceneLoaded;
    public static Action<string> onBuildScene; // not Unity API: the host builds the scene's objects here

    public static Scene GetActiveScene() => active;

    // Destroys the scene's objects (not DontDestroyOnLoad ones) at once, then onBuildScene, then sceneLoaded
    public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
    {
        var scene = new Scene { name = sceneName };
        if (mode == LoadSceneMode.Single)
        {
            foreach (GameObject go in GameObject.all.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.keep) Engine.DestroyNow(go);
            active = scene;
        }
        onBuildScene?.Invoke(sceneName);
        sceneLoaded?.Invoke(scene, mode);
    }

    internal static void Reset()
    {
        active = new Scene { name = "" };
        onBuildScene = null;
    }
}
