// The scenes' part of the Unity player: scenes are not written as assets, so each scene the game
// loads is built here from the project's own components and prefabs.
using Assets.Game.Scripts;
using Assets.Game.Scripts.Debug;
using Assets.Game.Scripts.GameMode;
using Assets.Game.Scripts.LANGame;
using Assets.Game.Scripts.LANGame.LANMap;
using Assets.Game.Scripts.Map;
using Assets.Game.Scripts.Moudel;
using Assets.Game.Scripts.TNetGame.Room;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

public static class Scenes
{
    public const string FIRST = "start";

    /// <summary>Hands the scene builder to the engine and loads the first scene.</summary>
    public static void Boot()
    {
        SceneManager.onBuildScene = Build;
        SceneManager.LoadScene(FIRST);
    }

    public static void Build(string name)
    {
        switch (name)
        {
            case FIRST:
                new GameObject("StartMoudel").AddComponent<StartMoudel>();
                break;
            case "map1":
            case "map2":
                buildMap();
                break;
            case "lobby":
            case "tnet-lobby":
                Object.Instantiate(Resources.Load<GameObject>("Prefabs/LANNetwork"));
                new GameObject("LobbyMoudel").AddComponent<LobbyMoudel>();
                // kept through scene loads, so the lobby loaded again finds it there
                if (Object.FindObjectOfType<NetworkMonitor>() == null)
                {
                    new GameObject("NetworkMonitor").AddComponent<NetworkMonitor>();
                }
                break;
            case TNetRoomManager.ROOM_SCENE:
                new GameObject("TNetRoomManager").AddComponent<TNetRoomManager>();
                break;
            default:
                buildLANMap();
                break;
        }
    }

    static GameObject box(string name, Vector3 position, Vector3 size, bool isTrigger, string tag = "Untagged")
    {
        GameObject go = new GameObject(name);
        go.tag = tag;
        go.transform.position = position;
        BoxCollider collider = go.AddComponent<BoxCollider>();
        collider.size = size;
        collider.isTrigger = isTrigger;
        return go;
    }

    static void camera()
    {
        GameObject go = new GameObject("Main Camera");
        go.tag = "MainCamera";
        go.transform.position = new Vector3(0, 20, -14);
        go.transform.rotation = Quaternion.Euler(55, 0, 0);
        go.AddComponent<Camera>();
    }

    // A camera, the ground with the boundary around it, the game mode with its spawn point,
    // a computer car, an item, a breakable vase and a bumper that sparks when hit.
    static void buildMap()
    {
        NavMesh.walkableArea = new Bounds(Vector3.zero, new Vector3(30, 4, 30));
        camera();
        box("Ground", new Vector3(0, -0.5f, 0), new Vector3(30, 1, 30), false);
        box("Boundary", new Vector3(0, -6, 0), new Vector3(80, 2, 80), true, "Boundary");
        GameObject mode = new GameObject("GameMode");
        Transform spawn = new GameObject("SpawnPoint").transform;
        spawn.SetParent(mode.transform);
        spawn.position = new Vector3(0, 0.5f, -4);
        mode.AddComponent<BaseGameMode>().spawnPoint = spawn;
        Object.Instantiate(Resources.Load<GameObject>("Prefabs/Computer"), new Vector3(6, 0.5f, 6), Quaternion.identity).name = "Computer";
        Object.Instantiate(Resources.Load<GameObject>("Prefabs/Item_Reverse"), new Vector3(-6, 0.5f, 6), Quaternion.identity).name = "Item";
        Scenery vase = box("Vase", new Vector3(6, 0.5f, -6), Vector3.one, false).AddComponent<Scenery>();
        vase.brokenForce = 10;
        vase.blockColor = Color.red;
        vase.blockSize = 0.3f;
        vase.blockCount = 12;
        vase.effectDropCollision = GlobalRes.Instance.Effect_BrushPlayer;
        box("Bumper", new Vector3(-6, 0.5f, -6), Vector3.one, false).AddComponent<TriggerCollision>().effectCollison = GlobalRes.Instance.Effect_Broken;
    }

    // The LAN match: a camera, the ground, the boundary, the map's spawn points and the manager.
    static void buildLANMap()
    {
        camera();
        box("Ground", new Vector3(0, -0.5f, 0), new Vector3(30, 1, 30), false);
        box("Boundary", new Vector3(0, -6, 0), new Vector3(80, 2, 80), true, "Boundary");
        GameObject map = new GameObject("LANMapManager");
        Transform[] points = new Transform[4];
        for (int i = 0; i < points.Length; i++)
        {
            points[i] = new GameObject("Point" + i).transform;
            points[i].SetParent(map.transform);
            points[i].position = new Vector3(i % 2 == 0 ? -8 : 8, 0.5f, i < 2 ? -8 : 8);
        }
        map.AddComponent<LANMapManager>().brushPlayerPoints = points;
        new GameObject("LANGameManager").AddComponent<LANGameManager>();
    }
}
