// Stand-in for UNET's NetworkManager, NetworkServer, NetworkClient and ClientScene (one process: no transport, the state is kept by the manager).
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine.Networking
{
    public class NetworkManager : MonoBehaviour
    {
        public static NetworkManager singleton;

        public string networkAddress = "localhost";
        public int networkPort = 7777;
        public bool dontDestroyOnLoad = true;
        public List<GameObject> spawnPrefabs = new List<GameObject>();
        public NetworkClient client;

        internal bool serverActive;
        internal bool clientActive;

        public bool isNetworkActive { get { return serverActive || clientActive; } }

        private void Awake()
        {
            // Two managers (the lobby scene loaded again): a running one is kept, as UNET does; an idle one gives way to the new one.
            if (singleton != null && singleton != this)
            {
                if (singleton.isNetworkActive)
                {
                    Destroy(gameObject);
                    return;
                }
                Destroy(singleton.gameObject);
            }
            makeSingleton();
        }

        private void makeSingleton()
        {
            singleton = this;
            if (dontDestroyOnLoad)
            {
                DontDestroyOnLoad(gameObject);
            }
        }

        public virtual NetworkClient StartHost()
        {
            if (isNetworkActive)
            {
                return client;
            }
            serverActive = true;
            OnStartHost();
            return StartClient();
        }

        public virtual NetworkClient StartClient()
        {
            if (clientActive)
            {
                return client;
            }
            makeSingleton();
            client = new NetworkClient();
            clientActive = true;
            foreach (GameObject p in spawnPrefabs)
            {
                ClientScene.RegisterPrefab(p);
            }
            OnLocalConnect();
            return client;
        }

        public virtual void StopHost()
        {
            OnStopHost();
            StopClient();
            serverActive = false;
        }

        public virtual void StopClient()
        {
            if (clientActive)
            {
                OnLocalDisconnect();
                clientActive = false;
                client = null;
            }
        }

        public virtual void ServerChangeScene(string newSceneName)
        {
            makeSingleton();
            SceneManager.LoadScene(newSceneName);
        }

        // For the lobby manager: the local connection joined / left.
        internal virtual void OnLocalConnect() { }
        internal virtual void OnLocalDisconnect() { }

        public virtual void OnStartHost() { }
        public virtual void OnStopHost() { }
    }

    public static class NetworkServer
    {
        public static bool active { get { return NetworkManager.singleton != null && NetworkManager.singleton.serverActive; } }

        // Spawns the object on "every client" (here this process): its start callbacks run.
        public static void Spawn(GameObject obj)
        {
            NetworkBehaviour.SpawnObject(obj, false);
        }

        public static void Destroy(GameObject obj)
        {
            Object.Destroy(obj);
        }
    }

    public class NetworkClient
    {
        public static bool active { get { return NetworkManager.singleton != null && NetworkManager.singleton.clientActive; } }
    }

    public static class ClientScene
    {
        public static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        static ClientScene()
        {
            EngineLoop.onResetWorld += prefabs.Clear;
        }

        public static void RegisterPrefab(GameObject prefab)
        {
            if (prefab != null)
            {
                prefabs[prefab.name] = prefab;
            }
        }
    }
}
