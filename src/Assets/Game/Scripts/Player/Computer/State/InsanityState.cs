/*
 * Moves the Computer at random while the Reverse buff lasts. Enter starts a RandomMove and each
 * tick runs it. Once GetBuffType is no longer Reverse, the Recovery transition returns the
 * computer to Wait, and Exit disposes the move.
 */
using System;
using ELROREL.Core;
using ELROREL.Core.Tool;
using Assets.Game.Scripts.Model;
using Assets.Game.Scripts.Player.Computer.Action;
using Assets.Game.Scripts.UI;
using Assets.Game.Scripts.Buff;

namespace Assets.Game.Scripts.Player.Computer.State
{
    public class InsanityState:AIStateBase
    {
        private RandomMove _randomMove;


        public InsanityState(Computer computer)
            : base(computer)
        {
            id =StateID.Insanity;
        }

        public override void Enter()
        {
            _randomMove = new RandomMove(computer);
        }

        public override void Execute(float deltaTime)
        {
            _randomMove.Tick(deltaTime);
            // The buff check comes after the move on each tick, so the last tick still applies its
            // random push and turn.
            if (computer.GetBuffType() != BuffType.Reverse)
            {
                computer.PerformTransition(TransitionID.Recovery);
            }
        }

        public override void Exit()
        {
            _randomMove.Dispose();
        }

        public override bool MessageHandler(FSMMessage message)
        {
            if (message.id == (int)BuffType.Reverse)
            {
                computer.PerformTransition(TransitionID.Insanity);
                return true;
            }

            return false;
        }
    }
}
