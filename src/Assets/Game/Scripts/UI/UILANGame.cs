using Assets.Game.Scripts.LANGame;
using Assets.Game.Scripts.LANGame.LANPlayer;
using Assets.Game.Scripts.Player;
using UnityEngine;
using ELROREL.Core;
using ELROREL.UI;

namespace Assets.Game.Scripts.UI
{
    /// <summary>
    /// LAN match screen: the time left, a marker per player, kept inside the edge points, and the
    /// joystick that drives the local player's car.
    /// </summary>
    [AddComponentMenu("Game/UI/UILANGame")]
    public class UILANGame : UIBase
    {
        private static UILANGame _Instance;

        public GameObject prefab_UILANPlayer;
        public UILabel lab_Time;
        public Transform left;
        public Transform right;
        public Transform up;
        public Transform bottom;
        public MyJoystick joystick;

        public override void Init()
        {
            _Instance = this;
            PlayerObject.JoinJoystick(joystick, () =>
                                                {
                                                    var player = LANGameManager.players.Find(p => p.isLocalPlayer);
                                                    return player == null ? null : player.playerObject;
                                                });
        }

        public override void Reset()
        {
        }

        public override void Dispose()
        {
        }

        private void Update()
        {
            this.lab_Time.text = LANGameManager.GetGameTime().ToString();
        }

        /// <summary>
        /// Puts the player's marker under the game screen, opening it first when it is not open.
        /// </summary>
        public static void CreateUILANPlayer(LANPlayerObject player)
        {
            if (_Instance == null)
            {
                gbb.GetUIManager.OpenUI("UILANGame");
            }
            var ui = Instantiate(_Instance.prefab_UILANPlayer).GetComponent<UILANPlayer>();
            ui.myTransform.parent = _Instance.myTransform;
            ui.myTransform.localScale = Vector3.one;
            ui.Reset(_Instance, player);
        }

        public static void DestroyUILANGame()
        {
            if (_Instance != null)
            {
                gbb.GetUIManager.CloseUIAndClearUIBuffer(_Instance.myGameObject);
                _Instance = null;
            }
        }
    }
}
