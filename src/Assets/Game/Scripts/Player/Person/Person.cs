using UnityEngine;
using Assets.Game.Scripts.GameMode;
using Assets.Game.Scripts.GameLogicSystem;

namespace Assets.Game.Scripts.Player.Person
{
    /// <summary>
    /// 真人玩家
    /// </summary>
    [AddComponentMenu("Game/Player/Person")]
    public class Person : PlayerObject
    {
        // 每次被撞增加的愤怒值
        public int angryValuePerCollision = 10;

        public override void OnScream()
        {
            base.OnScream();

            if (BaseGameMode.Instance.isPlaying)
            {
                AngrySystem.Instance.PlusAngryValue(angryValuePerCollision);
            }
        }
    }
}
