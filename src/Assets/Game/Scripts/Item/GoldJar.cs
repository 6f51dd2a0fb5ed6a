/*
 * A jar worth gold points. While a round is playing, CreateGold adds them to the round score
 * through BaseGameMode and destroys the jar; otherwise the jar stays.
 */
using UnityEngine;
using Assets.Game.Scripts.GameMode;
using Assets.Game.Scripts.Player.Person;

namespace Assets.Game.Scripts.Item
{
    /// <summary>
    /// 电脑携带的金瓶，被真人撞到后金币计入真人的得分
    /// </summary>
    [AddComponentMenu("Game/Item/GoldJar")]
    public class GoldJar : ExtensionMonoBehaviour
    {
        public int gold = 1;

        public void CreateGold(Person person)
        {
            if (BaseGameMode.Instance.isPlaying)
            {
                BaseGameMode.Instance.AddScore(gold);
                Destroy(myGameObject);
            }
        }
    }
}
