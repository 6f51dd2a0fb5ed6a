/*
 * Runs the LAN menu on two panels: the main one offers host, join, car choice and back, and the
 * other lists the hosts heard by discovery. Hosting puts the local nickname into the broadcast;
 * the broadcast's second delegate closes this screen and starts the host. Joining shows the host
 * panel, which Update refreshes from the discovery data every frame. Tapping a row stops
 * discovery, points the network address at that host and starts the client. Back goes from the
 * list to the main panel, or leaves and loads a random scene. Discovery errors appear in the alert
 * box.
 */
using System;
using Assets.Game.Scripts.Data;
using Assets.Game.Scripts.GameMode;
using Assets.Game.Scripts.LANGame;
using Assets.Game.Scripts.Moudel;
using Assets.Game.Scripts.UI.TNetGame;
using UnityEngine;
using ELROREL.Core;

namespace Assets.Game.Scripts.UI
{
    /// <summary>
    /// LAN entry: host (broadcast and start the host) or join (listen, list the hosts heard, tap
    /// one to join it); the nickname and car are chosen first in the car choice.
    /// </summary>
    [AddComponentMenu("Game/UI/UILAN")]
    public class UILAN : UIBase
    {
        public GameObject pan_Main;
        public GameObject pan_Hosts;
        public GameObject but_Host;
        public GameObject but_Join;
        public GameObject but_SelectCar;
        public GameObject but_Back;
        public GameObject[] but_Hosts;
        public UILabel[] lab_Hosts;

        /// <summary>
        /// Read from the network singleton on every use rather than cached.
        /// </summary>
        private LANDiscovery discovery
        {
            get
            {
                return LANNetwork.Instance.discovery;
            }
        }

        public override void Init()
        {
            UIEventListener.Get(this.but_Host).onPress += this.onHostButtonPressHandler;
            UIEventListener.Get(this.but_Join).onPress += this.onJoinButtonPressHandler;
            UIEventListener.Get(this.but_SelectCar).onPress += this.onSelectCarButtonPressHandler;
            UIEventListener.Get(this.but_Back).onPress += this.onBackButtonPressHandler;
            // All host rows share one handler; the handler finds which row was pressed by its
            // position in the array.
            for (int i = 0; i < this.but_Hosts.Length; i++)
            {
                UIEventListener.Get(this.but_Hosts[i]).onPress += this.onHostItemPressHandler;
            }
        }

        /// <summary>
        /// Also used by Back from the host list: it stops listening and returns to the main panel.
        /// </summary>
        public override void Reset()
        {
            this.discovery.Stop();
            this.pan_Main.SetActive(true);
            this.pan_Hosts.SetActive(false);
        }

        public override void Dispose()
        {
            UIEventListener.Get(this.but_Host).onPress -= this.onHostButtonPressHandler;
            UIEventListener.Get(this.but_Join).onPress -= this.onJoinButtonPressHandler;
            UIEventListener.Get(this.but_SelectCar).onPress -= this.onSelectCarButtonPressHandler;
            UIEventListener.Get(this.but_Back).onPress -= this.onBackButtonPressHandler;
            for (int i = 0; i < this.but_Hosts.Length; i++)
            {
                UIEventListener.Get(this.but_Hosts[i]).onPress -= this.onHostItemPressHandler;
            }
        }

        private void Update()
        {
            // The list follows the hosts heard; rows beyond them are hidden.
            if (!this.pan_Hosts.activeSelf)
            {
                return;
            }
            // Row i shows received entry i. Hosts beyond the number of rows are not shown.
            var datas = this.discovery.receivedDatas;
            for (int i = 0; i < this.but_Hosts.Length; i++)
            {
                this.but_Hosts[i].SetActive(i < datas.Count);
                if (i < datas.Count)
                {
                    // For hosts started from this screen, the broadcast data is their nickname.
                    this.lab_Hosts[i].text = datas[i].data;
                }
            }
        }

        private void onHostButtonPressHandler(GameObject go, bool state)
        {
            if (state)
            {
                return;
            }
            // The host's nickname is what the others see in their list.
            this.discovery.hook.broadcastData = GameLocalDataHelper.Instance.data.nickname;
            // Failures are routed to the alert through onErrorHandler.
            this.discovery.StartBroadcast(null, () =>
            {
                Debuger.Log("[UILAN]: host");
                gbb.GetUIManager.CloseUI(this.myGameObject);
                LANNetwork.Instance.StartHost();
            }, this.onErrorHandler);
        }

        private void onJoinButtonPressHandler(GameObject go, bool state)
        {
            if (state)
            {
                return;
            }
            // The panels are switched before the direct Update call, so its activeSelf check
            // passes and the rows are filled before listening starts.
            this.pan_Main.SetActive(false);
            this.pan_Hosts.SetActive(true);
            this.Update();
            this.discovery.StartListen(null, null, this.onErrorHandler);
        }

        private void onSelectCarButtonPressHandler(GameObject go, bool state)
        {
            if (!state)
            {
                // Opened on top; this screen stays open underneath.
                gbb.GetUIManager.OpenUI<UITNetSelectCar>("TNetGame/UITNetSelectCar").Reset();
            }
        }

        private void onHostItemPressHandler(GameObject go, bool state)
        {
            // The row's array index matches the entry Update put in it. The count check skips a
            // row whose host has dropped from the list since it was drawn.
            var i = Array.IndexOf(this.but_Hosts, go);
            if (state || i >= this.discovery.receivedDatas.Count)
            {
                return;
            }
            Debuger.Log("[UILAN]: join " + this.discovery.receivedDatas[i].address);
            // The address must be set before StartClient, which uses it to connect.
            LANNetwork.Instance.networkAddress = this.discovery.receivedDatas[i].address;
            this.discovery.Stop();
            gbb.GetUIManager.CloseUI(this.myGameObject);
            LANNetwork.Instance.StartClient();
        }

        private void onBackButtonPressHandler(GameObject go, bool state)
        {
            if (state)
            {
                return;
            }
            // From the host list back to the choice; from the choice back to the single game.
            if (this.pan_Hosts.activeSelf)
            {
                this.Reset();
                return;
            }
            // Leaving the LAN menu entirely: discovery is stopped, lobby flags are set, and this
            // screen is destroyed before a random scene loads.
            this.discovery.Stop();
            LobbyMoudel.IsNeedRunUILogic = true;
            LobbyMoudel.IsNeedLoadingPlayExit = true;
            gbb.GetUIManager.CloseUIAndClearUIBuffer(this.myGameObject);
            BaseGameMode.LoadRandomScene();
        }

        private void onErrorHandler(string message)
        {
            // The alert opens with no callback; OK only closes it.
            gbb.GetUIManager.Alert().Show(message);
        }
    }
}
