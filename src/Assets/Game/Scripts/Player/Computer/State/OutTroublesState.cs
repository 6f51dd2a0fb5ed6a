/*
 * Wanders at random until the Computer is back in the main area, then performs Recovery to Wait;
 * Reverse buff messages send it to Insanity instead.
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
    public class OutTroublesState:AIStateBase
    {
        private RandomMove _randomMove;
        private float _checkTimer;


        public OutTroublesState(Computer computer):base(computer)
        {
            id =StateID.OutTroubles;
        }

        public override void Enter()
        {
            // A fresh RandomMove on each entry picks a new random turn direction and spell length.
            _randomMove = new RandomMove(computer);
            _checkTimer = 0;
        }

        public override void Execute(float deltaTime)
        {
            _randomMove.Tick(deltaTime);

            // IsInTheMainArea is checked only after _checkTimer passes 0.2, roughly five times a
            // second, while RandomMove runs on every tick.
            if (_checkTimer > 0.2f)
            {
                _checkTimer = 0;
                if (computer.IsInTheMainArea())
                {
                    computer.PerformTransition(TransitionID.Recovery);
                }
            }
            else
            {
                _checkTimer += deltaTime;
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
