/*
 * Base for the Computer's FSM states, binding each state to the Computer whose fields and
 * transitions it uses; concrete states set their id in the constructor.
 */
using UnityEngine;
using Assets.Game.Scripts.Player;
using ELROREL.Core.Tool;
using Assets.Game.Scripts.Buff;
using ELROREL.Core;

namespace Assets.Game.Scripts.Player.Computer.State
{
    public abstract class AIStateBase:FSMState<TransitionID, StateID>
    {
        public Computer computer;

        public AIStateBase(Computer computer)
        {
            this.computer = computer;
        }

    }
}
