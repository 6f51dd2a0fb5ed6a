/*
 * An AI state in which a computer car idles for a random time and then picks its next state:
 * getting out of trouble when off the main area, fetching an item, chasing a target, or the
 * null-target transition. A Reverse buff message sends it to Insanity at any time, even during the
 * wait.
 */
using ELROREL.Core.Tool;
using Assets.Game.Scripts.Buff;
using Assets.Game.Scripts.Item;

namespace Assets.Game.Scripts.Player.Computer.State
{
    public class WaitState : AIStateBase
    {
        private float _timer;
        private float _duration;

        public WaitState(Computer computer) : base(computer)
        {
            id = StateID.Wait;
        }

        public override void Enter()
        {
            _timer = 0;
            // Each entry draws a fresh wait, e.g. waitMinTime 1 and waitMaxTime 3 give any time
            // from 1 to 3 seconds.
            _duration = UnityEngine.Random.Range(computer.waitMinTime, computer.waitMaxTime);
        }

        public override void Execute(float deltaTime)
        {
            // Time only accumulates until the wait is over; the choice below runs on the first
            // Execute after that.
            if (_timer < _duration)
            {
                _timer += deltaTime;
                return;
            }

            // The checks go in priority order: being outside the main area beats an item, and an
            // item beats a target.
            if (!computer.IsInTheMainArea())
            {
                computer.PerformTransition(TransitionID.InTheTroubles);
            }
            else if (computer.isNeedDiscoveryItem && ItemManager.Instance.item != null)
            {
                computer.PerformTransition(TransitionID.DiscoveryItem);
            }
            else
            {
                PlayerObject target = computer.GetTarget();
                if (target != null)
                {
                    computer.SetTarget(target);
                    computer.PerformTransition(TransitionID.DiscoveryTarget);
                }
                else
                {
                    computer.PerformTransition(TransitionID.NullTarget);
                }
            }
        }

        public override void Exit()
        {
        }

        public override bool MessageHandler(FSMMessage message)
        {
            // Only the Reverse buff is handled here; any other message returns false.
            if (message.id == (int)BuffType.Reverse)
            {
                computer.PerformTransition(TransitionID.Insanity);
                return true;
            }

            return false;
        }
    }
}
