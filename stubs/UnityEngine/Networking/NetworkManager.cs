// Stand-in for UNET's NetworkManager, NetworkServer, NetworkClient and ClientScene (one process: no transport, the state is kept by the manager).
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine.Networking
{
    public class NetworkManager : MonoBehaviour
    {
        public static NetworkManager singleton;

        public string networkAddress = "localhost";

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
            DontDestroyOnLoad(gameObject);
        }

        /// <summary>
        /// Returns nothing, unlike UNET's StartHost, which returns the local NetworkClient.
        /// </summary>
        public virtual void StartHost()
        {
            if (isNetworkActive)
            {
                return;
            }
            serverActive = true;
            StartClient();
        }

        public virtual void StartClient()
        {
            if (clientActive)
            {
                return;
            }
            makeSingleton();
            clientActive = true;
            OnLocalConnect();
        }

        public virtual void StopHost()
        {
            StopClient();
            serverActive = false;
        }

        public virtual void StopClient()
        {
            if (clientActive)
            {
                OnLocalDisconnect();
                clientActive = false;
            }
        }

        public virtual void ServerChangeScene(string newSceneName)
        {
            makeSingleton();
            // Loads at once in this process; UNET loads the scene asynchronously and tells
            // connected clients to load it too.
            SceneManager.LoadScene(newSceneName);
        }

        // For the lobby manager: the local connection joined / left.
        internal virtual void OnLocalConnect() { }
        internal virtual void OnLocalDisconnect() { }
    }

    public static class NetworkServer
    {
        public static bool active { get { return NetworkManager.singleton != null && NetworkManager.singleton.serverActive; } }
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
                // Keyed by object name and taking any object; UNET keys prefabs by their
                // NetworkIdentity asset id.
                prefabs[prefab.name] = prefab;
            }
        }
    }
}
