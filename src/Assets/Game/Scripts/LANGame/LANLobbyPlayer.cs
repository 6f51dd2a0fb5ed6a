/*
 * Lobby player object that syncs a nickname and a selected car from its owning client to every
 * peer and shows them in a lobby UI slot. The local player sends both values to the server through
 * commands; the server sets the SyncVars, and the hooks on clients store the values and update the
 * UI. Start applies the values that are already set when the object appears.
 */
using Assets.Game.Scripts.Data;
using Assets.Game.Scripts.GameMode;
using Assets.Game.Scripts.UI;
using UnityEngine;
using UnityEngine.Networking;

namespace Assets.Game.Scripts.LANGame
{
    /// <summary>
    /// 游戏局域网大厅玩家组件
    /// </summary>
    [AddComponentMenu("Game/LANGame/LANLobbyPlayer")]
    public class LANLobbyPlayer : NetworkLobbyPlayer
    {
        [SyncVar(hook = "onUpdateNicknameHook")] public string nickname;
        [SyncVar(hook = "onUpdateSelectCarIDHook")] public int selectCarID;

        public UILANLobbyPlayer ui;

        public override void OnClientEnterLobby()
        {
            base.OnClientEnterLobby();
            // Binds this object to the lobby UI element for its slot number.
            ui = UILANLobby.GetUILANLobbyPlayer(slot);
        }

        public override void OnStartLocalPlayer()
        {
            // Runs only on the owning client and sends the locally saved nickname and chosen car
            // to the server.
            Cmd_SetNickname(GameLocalDataHelper.Instance.data.nickname);
            Cmd_SetCar(BaseGameMode.GetSelectCarID());
        }

        private void Start()
        {
            // Keeps the object alive when a new scene loads.
            DontDestroyOnLoad(gameObject);
            if (ui != null)
            {
                // Shows the values already synced when the object spawns, for which the hooks do
                // not run.
                ui.SetNickName(nickname,isLocalPlayer);
                ui.AddCar(selectCarID);
            }
        }

        private void OnDestroy()
        {
            if (ui != null)
            {
                ui.SetNull();
            }
        }

        private void onUpdateNicknameHook(string newNickname)
        {
            // A SyncVar hook must store the value itself before the UI reads it.
            nickname = newNickname;
            if (ui != null)
            {
                ui.SetNickName(nickname, isLocalPlayer);
            }
        }

        private void onUpdateSelectCarIDHook(int newSelectCarID)
        {
            selectCarID = newSelectCarID;
            if (ui != null)
            {
                ui.AddCar(selectCarID);
            }
        }

        #region rpc

        [Command]
        public void Cmd_SetNickname(string nickname)
        {
            // Runs on the server; the change reaches clients through the SyncVar and its hook.
            this.nickname = nickname;
        }

        [Command]
        public void Cmd_SetCar(int selectCarID)
        {
            this.selectCarID = selectCarID;
        }

        #endregion

        #region rpc
        [ClientRpc]
        public void Rpc_ExitLobby()
        {
            UILANLobby.DestroyUILANLobby();
        }
        #endregion
    }
}
