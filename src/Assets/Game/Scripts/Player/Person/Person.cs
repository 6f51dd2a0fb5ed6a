/*
 * A human-driven car: it drives by the joystick only while a round is playing, and when another
 * player hits it, it plays the scream and, during a round, adds anger.
 */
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

        // 回合中按摇杆驾驶
        public override void FixedTick(float deltaTime)
        {
            if (BaseGameMode.Instance.isPlaying)
            {
                Drive();
            }
        }

        public override void OnScream()
        {
            // The base call plays the scream animation even outside a round.
            base.OnScream();

            if (BaseGameMode.Instance.isPlaying)
            {
                AngrySystem.Instance.PlusAngryValue(angryValuePerCollision);
            }
        }
    }
}
