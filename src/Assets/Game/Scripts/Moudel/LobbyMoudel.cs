/*
 * On Awake it logs entry, opens and resets UILAN only while the static run flag is set, and plays
 * the switch-scene animation while IsNeedLoadingPlayExit allows it.
 */
using UnityEngine;
using ELROREL.Core;
using Assets.Game.Scripts.UI;

namespace Assets.Game.Scripts.Moudel
{
    [AddComponentMenu("Game/Moudel/LobbyMoudel")]
    public class LobbyMoudel : MonoBehaviour
    {
        public static bool IsNeedLoadingPlayExit = true;
        public static bool IsNeedRunUILogic = true;

        void Awake()
        {
            Debuger.Log("[LobbyMoudel]:Enter");
            // The static flag is cleared here, so later loads skip the UI setup until other code
            // sets it true again.
            if (IsNeedRunUILogic)
            {
                IsNeedRunUILogic = false;
                gbb.GetUIManager.OpenUI("UILAN").GetComponent<UILAN>().Reset();
            }
            if (IsNeedLoadingPlayExit)
            {
                gbb.GetUIManager.SwitchScene().Play(1);
            }

        }

        void OnDestroy()
        {
        }
    }
}
