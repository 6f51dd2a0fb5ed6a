using Assets.Game.Scripts.LANGame;
using Assets.Game.Scripts.LANGame.LANPlayer;
using UnityEngine;
using ELROREL.Core;

namespace Assets.Game.Scripts.UI
{
    /// <summary>
    /// LAN match screen: the time left and a marker per player, kept inside the edge points.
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

        public override void Init()
        {
            _Instance = this;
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
