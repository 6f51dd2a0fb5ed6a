/*
 * Debug overlay that survives scene loads and draws, in red, the count of prefabs registered with
 * ClientScene and whether the UNET server and client are active.
 */
using UnityEngine.Networking;
using UnityEngine;
using Assets.Game.Scripts;

namespace Assets.Game.Scripts.Debug
{
    [AddComponentMenu("Game/Debug/NetworkMonitor")]
    public class NetworkMonitor : MonoBehaviour
    {
        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }

        private void OnGUI()
        {
            GUI.color = Color.red;
            GUILayout.Label("RegisterPrefab " + ClientScene.prefabs.Count);
            GUILayout.Label("Server active = " + NetworkServer.active);
            GUILayout.Label("Client active = " + NetworkClient.active);
        }
    }
}
