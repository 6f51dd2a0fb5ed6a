/*
 * Lazily created singleton holding the one ReverseItem that can currently be picked. ReverseItem
 * sets and clears it, and a newer item's Awake replaces an older one.
 */
namespace Assets.Game.Scripts.Item
{
    /// <summary>
    /// 地图上的道具
    /// </summary>
    public class ItemManager
    {
        private static ItemManager _Instance;

        private ItemManager()
        {
        }

        public static ItemManager Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new ItemManager();
                }
                return _Instance;
            }
        }

        public ReverseItem item;
    }
}
