/*
 * Base for a timed effect on a player. Enter zeroes the timer, and each Execute adds the elapsed
 * seconds to it. Exit calls onExitHandler if one is set.
 */
using System;
using Assets.Game.Scripts.Player;

namespace Assets.Game.Scripts.Buff
{
    /// <summary>
    /// buff基类，由PlayerObject每个物理帧驱动，时间到后移除
    /// </summary>
    public abstract class BuffBase
    {
        public PlayerObject playerObject;
        public BuffType id;
        // 持续时间与已过时间（秒）
        public float duration;
        public float timer;

        /// <summary>
        /// The owner sets this to learn when the buff exits; a null value is allowed and skipped.
        /// </summary>
        public Action onExitHandler;

        public BuffBase(PlayerObject playerObject)
        {
            this.playerObject = playerObject;
        }

        public virtual void Enter()
        {
            timer = 0;
        }

        public virtual void Execute(float deltaTime)
        {
            timer += deltaTime;
        }

        public virtual void Exit()
        {
            if (onExitHandler != null)
            {
                onExitHandler();
            }
        }
    }
}
