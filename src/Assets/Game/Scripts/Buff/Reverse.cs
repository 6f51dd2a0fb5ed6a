/*
 * Six-second buff that switches the player into reverse mode on Enter, spawns a follower
 * ReverseEntity at the player's rigidbody position, and switches the mode back on Exit.
 */
using UnityEngine;
using Assets.Game.Scripts.Player;

namespace Assets.Game.Scripts.Buff
{
    public class Reverse : BuffBase
    {
        public Reverse(PlayerObject playerObject):base(playerObject)
        {
            id = BuffType.Reverse;
        }

        public override void Enter()
        {
            base.Enter();

            duration = 6;
            playerObject.EnterReverseBuff();

            var entity = Object.Instantiate(GlobalRes.Instance.Buff_Reverse, playerObject.controller.myRigidbody.position, Quaternion.identity).GetComponent<ReverseEntity>();
            entity.buff = this;
            
            // Registers the entity's Dispose on the exit handler so the spawned object can be
            // destroyed along with the buff.
            onExitHandler += entity.Dispose;
        }

        public override void Execute(float deltaTime)
        {
            base.Execute(deltaTime);
        }

        public override void Exit()
        {
            base.Exit();
            playerObject.ExitReverseBuff();
        }
    }
}
