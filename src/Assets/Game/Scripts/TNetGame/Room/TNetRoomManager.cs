using Assets.Game.Scripts.UI.TNetGame;
using TNet;
using UnityEngine;
using ELROREL.Core;

namespace Assets.Game.Scripts.TNetGame.Room
{
    /// <summary>
    /// TNet room: the chosen game mode and the local player's room data.
    /// </summary>
    [AddComponentMenu("Game/TNetGame/Room/TNetRoomManager")]
    public class TNetRoomManager : MonoBehaviour
    {
        public const string ROOM_SCENE = "tnet-room";
        // Game modes: every player for himself, or red against blue.
        public const int MODE_PERSONAL = 0;
        public const int MODE_TEAM = 1;

        public static int GameMode = MODE_PERSONAL;

        public string mineNickname;
        public int mineCarID = -1;

        private void Start()
        {
            gbb.GetUIManager.OpenUI<UITNetRoom>("TNetGame/UITNetRoom").Reset(this);
        }

        public void SetMineRoomPlayerData(int carID)
        {
            this.mineNickname = TNManager.playerName;
            this.mineCarID = carID;
            Debuger.Log("[TNetRoomManager]: mine " + this.mineNickname + " car " + carID);
        }
    }
}
