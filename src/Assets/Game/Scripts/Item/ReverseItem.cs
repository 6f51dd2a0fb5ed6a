/*
 * An item that, when Pick is called, gives the player a Reverse buff and destroys itself. It
 * registers as ItemManager's current item on Awake and unregisters on destroy if it is still
 * current.
 */
using UnityEngine;
using ELROREL.Core;
using Assets.Game.Scripts.Buff;
using Assets.Game.Scripts.Player;

namespace Assets.Game.Scripts.Item
{
    /// <summary>
    /// 反转道具：碰到它的玩家获得反转buff，道具消失
    /// </summary>
    [AddComponentMenu("Game/Item/ReverseItem")]
    public class ReverseItem : ExtensionMonoBehaviour
    {
        void Awake()
        {
            ItemManager.Instance.item = this;
        }

        void OnDestroy()
        {
            if (ItemManager.Instance.item == this)
            {
                ItemManager.Instance.item = null;
            }
        }

        public void Pick(PlayerObject player)
        {
            // 同一帧内只给第一个碰到的玩家
            if (ItemManager.Instance.item != this)
            {
                return;
            }
            Debuger.Log("[ReverseItem]: Pick " + player.name);
            // Cleared before Destroy, which takes effect only later in the frame, so a second Pick
            // in the same frame fails the check above.
            ItemManager.Instance.item = null;
            player.AddBuff(new Reverse(player));
            Destroy(myGameObject);
        }
    }
}
