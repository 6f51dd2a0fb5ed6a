/*
 * Copies the nickname saved in local game data into TNet's player name and logs it; being static,
 * it needs no instance of the component.
 */
using Assets.Game.Scripts.Data;
using TNet;
using UnityEngine;
using ELROREL.Core;

namespace Assets.Game.Scripts.TNetGame
{
    [AddComponentMenu("Game/TNetGame/TNetLobbyManager")]
    public class TNetLobbyManager : MonoBehaviour
    {
        /// <summary>
        /// The saved nickname becomes the TNet player name.
        /// </summary>
        public static void SyncTNetPlayerNameAndServerName()
        {
            // TNetRoomManager.SetMineRoomPlayerData later reads the name back from TNManager.
            TNManager.playerName = GameLocalDataHelper.Instance.data.nickname;
            Debuger.Log("[TNetLobbyManager]: playerName " + TNManager.playerName);
        }
    }
}
