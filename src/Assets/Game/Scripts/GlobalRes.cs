/*
 * Holds the game's shared prefabs, sounds, product and leaderboard ids, and its car and map lists
 * in one ScriptableObject. The asset is loaded lazily from Resources under the name GlobalRes on
 * first use. The two GetCarModel overloads scan CarModels in order, by numeric id or by product
 * id, and return the first match or null.
 */
using UnityEngine;
using Assets.Game.Scripts.Model;

namespace Assets.Game.Scripts
{
    /// <summary>
    /// 全局资源（Resources/GlobalRes）
    /// </summary>
    [CreateAssetMenu(fileName = "GlobalRes", menuName = "Model/GlobalRes")]
    public class GlobalRes : ScriptableObject
    {
        private static GlobalRes _Instance;

        public static GlobalRes Instance
        {
            get
            {
                // Resources.Load returns null when no asset is at that path, in which case the
                // next access tries again.
                if (_Instance == null)
                {
                    _Instance = Resources.Load<GlobalRes>("GlobalRes");
                }
                return _Instance;
            }
        }

        public GameObject Buff_Reverse;
        // 收集模式中电脑携带的金瓶
        public GameObject Item_GoldJar;
        public GameObject Effect_Broken;
        public GameObject Effect_BrushPlayer;

        public AudioClip Sound_BrushPlayer;
        public AudioClip Sound_NewBestScore;
        public AudioClip Sound_Angry_Click;

        public string ProductID_Golds_500;
        public string ProductID_Golds_1000;
        // 回合得分上报的排行榜
        public string LeaderBoardID;

        public CarModel[] CarModels;
        public MapModel[] MapModels;
        // 金币车箱的奖池
        public RewardPoolModel GoldCarPoolModel;

        public CarModel GetCarModel(int id)
        {
            for (int i = 0; i < CarModels.Length; i++)
            {
                if (CarModels[i].id == id)
                {
                    return CarModels[i];
                }
            }
            return null;
        }

        public CarModel GetCarModel(string productID)
        {
            for (int i = 0; i < CarModels.Length; i++)
            {
                if (CarModels[i].productID == productID)
                {
                    return CarModels[i];
                }
            }
            return null;
        }

        /// <summary>
        /// True when some entry in CarModels has that id, found through the linear id lookup.
        /// </summary>
        public bool CarModelContains(int id)
        {
            return GetCarModel(id) != null;
        }
    }
}
