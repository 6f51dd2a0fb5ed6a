/*
 * Shows a fixed set of lobby player slots and a start button that only the host sees. Init stores
 * this screen in a static field so the static helpers can reach it. Reset gives each slot a back
 * reference and empties it. GetUILANLobbyPlayer opens and resets the screen when no instance is
 * stored. DestroyUILANLobby destroys the screen and clears the static field.
 */
using Assets.Game.Scripts.LANGame;
using UnityEngine;
using UnityEngine.Networking;
using ELROREL.Core;

namespace Assets.Game.Scripts.UI
{
    /// <summary>
    /// LAN lobby: a slot per lobby player and, for the host, the start button.
    /// </summary>
    [AddComponentMenu("Game/UI/UILANLobby")]
    public class UILANLobby : UIBase
    {
        private static UILANLobby _Instance;

        public UILANLobbyPlayer[] uiPlayers;
        public GameObject but_Start;

        public override void Init()
        {
            _Instance = this;
            UIEventListener.Get(this.but_Start).onPress += this.onStartButtonPressHandler;
        }

        public override void Reset()
        {
            // NetworkServer.active is true only where the server runs, so only the host can start
            // the game.
            this.but_Start.SetActive(NetworkServer.active);
            for (int i = 0; i < this.uiPlayers.Length; i++)
            {
                // Each slot keeps a reference back to this lobby before it is cleared.
                this.uiPlayers[i].uiLANLobby = this;
                this.uiPlayers[i].SetNull();
            }
        }

        public override void Dispose()
        {
            UIEventListener.Get(this.but_Start).onPress -= this.onStartButtonPressHandler;
        }

        private void onStartButtonPressHandler(GameObject go, bool state)
        {
            if (!state)
            {
                LANNetwork.Instance.StartGame();
            }
        }

        /// <summary>
        /// The slot's UI, opening the lobby screen first when it is not open.
        /// </summary>
        public static UILANLobbyPlayer GetUILANLobbyPlayer(int slot)
        {
            if (_Instance == null)
            {
                gbb.GetUIManager.OpenUI<UILANLobby>("UILANLobby").Reset();
            }
            // The slot must be between 0 and uiPlayers.Length - 1; otherwise the array access
            // throws.
            return _Instance.uiPlayers[slot];
        }

        public static void DestroyUILANLobby()
        {
            if (_Instance != null)
            {
                gbb.GetUIManager.CloseUIAndClearUIBuffer(_Instance.myGameObject);
                // Clearing the static field makes the next GetUILANLobbyPlayer open a fresh lobby.
                _Instance = null;
            }
        }
    }
}
