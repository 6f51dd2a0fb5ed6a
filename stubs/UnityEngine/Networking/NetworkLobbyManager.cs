// Stand-in for UNET's NetworkLobbyManager (one process: the local connection's lobby player, other devices' lobby players, the change to the play scene with a game player per lobby player).
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    public class NetworkLobbyManager : NetworkManager
    {
        public int maxPlayers = 4;
        public NetworkLobbyPlayer lobbyPlayerPrefab;
        public GameObject gamePlayerPrefab;
        public string playScene = "";
        public NetworkLobbyPlayer[] lobbySlots = new NetworkLobbyPlayer[0];

        private readonly List<GameObject> _gamePlayers = new List<GameObject>();

        // The local connection joins: its lobby player (kept through scene loads) takes the first free slot.
        internal override void OnLocalConnect()
        {
            ClientScene.RegisterPrefab(lobbyPlayerPrefab.gameObject);
            ClientScene.RegisterPrefab(gamePlayerPrefab);
            if (lobbySlots.Length != maxPlayers)
            {
                lobbySlots = new NetworkLobbyPlayer[maxPlayers];
            }
            addLobbyPlayer(true);
        }

        // Not UNET API: another device's client joins this host while the lobby is open; its lobby player, not local,
        // takes the first free slot. Null when the lobby is full or the match has begun.
        public NetworkLobbyPlayer ConnectRemotePlayer()
        {
            if (!NetworkServer.active || _gamePlayers.Count > 0 || System.Array.IndexOf(lobbySlots, null) < 0)
            {
                return null;
            }
            return addLobbyPlayer(false);
        }

        private NetworkLobbyPlayer addLobbyPlayer(bool local)
        {
            var slot = System.Array.IndexOf(lobbySlots, null);
            var player = Instantiate(lobbyPlayerPrefab);
            DontDestroyOnLoad(player.gameObject);
            player.slot = (byte)slot;
            lobbySlots[slot] = player;
            NetworkBehaviour.SpawnObject(player.gameObject, local);
            return player;
        }

        // The local connection leaves: its lobby and game players are destroyed.
        internal override void OnLocalDisconnect()
        {
            foreach (NetworkLobbyPlayer p in lobbySlots)
            {
                if (p != null)
                {
                    Destroy(p.gameObject);
                }
            }
            System.Array.Clear(lobbySlots, 0, lobbySlots.Length);
            _gamePlayers.ForEach(g => Destroy(g));
            _gamePlayers.Clear();
        }

        // The change to the play scene (the only scene change asked for): each lobby player gets a game player, which the hook may fill from the lobby player.
        public override void ServerChangeScene(string sceneName)
        {
            var players = System.Array.FindAll(lobbySlots, p => p != null);
            base.ServerChangeScene(sceneName);
            foreach (NetworkLobbyPlayer p in players)
            {
                var game = Instantiate(gamePlayerPrefab, Vector3.zero, Quaternion.identity);
                if (!OnLobbyServerSceneLoadedForPlayer(p.gameObject, game))
                {
                    Destroy(game);
                    continue;
                }
                _gamePlayers.Add(game);
                NetworkBehaviour.SpawnObject(game, p.isLocalPlayer);
            }
        }

        public virtual bool OnLobbyServerSceneLoadedForPlayer(GameObject lobbyPlayer, GameObject gamePlayer) { return true; }
    }
}
