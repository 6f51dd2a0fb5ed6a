/*
 * Runs when the first scene wakes: it loads the saved local data, starts the game's helper
 * services, sets the listener volume from the saved setting and opens the logo screen.
 */
using UnityEngine;
using ELROREL.Core;
using Assets.Game.Scripts.Data;

namespace Assets.Game.Scripts.Moudel
{
    /// <summary>
    /// 启动模块（第一个场景）
    /// </summary>
    [AddComponentMenu("Game/Moudel/StartMoudel")]
    public class StartMoudel : MonoBehaviour
    {
        void Awake()
        {
            Debuger.Log("[StartMoudel]:Enter");
            // Read comes first because the volume set below is taken from the loaded data.
            GameLocalDataHelper.Instance.Read();
            LanguageHelper.Instance.Init();
            BadWordFilterHelper.Instance.Init();
            AdsHelper.Instance.Init(false);
            PurchaseHelper.Instance.Init(false);
            PurchaseModule.Instance.Regist();
            SocialHelper.Instance.Authenticate(false);
            AudioListener.volume = GameLocalDataHelper.Instance.data.isEnableListener ? 1f : 0f;
            gbb.GetUIManager.OpenUI("UILogo");
        }
    }
}
