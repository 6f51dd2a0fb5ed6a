using Assets.Game.Scripts.LANGame.LANPlayer;
using UnityEngine;
using UnityEngine.Networking;
using ELROREL.Core;

namespace Assets.Game.Scripts.LANGame
{
    /// <summary>
    /// LAN lobby manager: the lobby, the start of the match and the game players.
    /// </summary>
    [AddComponentMenu("Game/LANGame/LANNetwork")]
    public class LANNetwork : NetworkLobbyManager
    {
        public static LANNetwork Instance
        {
            get
            {
                return singleton as LANNetwork;
            }
        }

        public LANDiscovery discovery;

        /// <summary>
        /// The host starts the match: the lobby players leave the lobby and the play scene loads.
        /// </summary>
        public void StartGame()
        {
            Debuger.Log("[LANNetwork]: StartGame " + playScene);
            discovery.Stop();
            for (int i = 0; i < lobbySlots.Length; i++)
            {
                if (lobbySlots[i] != null)
                {
                    ((LANLobbyPlayer)lobbySlots[i]).Rpc_ExitLobby();
                }
            }
            ServerChangeScene(playScene);
        }

        public override bool OnLobbyServerSceneLoadedForPlayer(GameObject lobbyPlayer, GameObject gamePlayer)
        {
            // The game player takes the lobby player's nickname.
            var lanLobbyPlayer = lobbyPlayer.GetComponent<LANLobbyPlayer>();
            var lanPlayer = gamePlayer.GetComponent<LANPlayerObject>();
            lanPlayer.nickname = lanLobbyPlayer.nickname;
            return true;
        }
    }
}
