/*
 * Base for the AI steering actions, holding the Computer they drive; Tick returns true when the
 * action is finished, and Dispose releases nested actions.
 */
using UnityEngine;

namespace Assets.Game.Scripts.Player.Computer.Action
{
    public abstract class ActionBase
    {
        protected Computer computer;

        public abstract bool Tick(float deltaTime);
        public abstract void Dispose();

        public ActionBase(Computer computer)
        {
            this.computer = computer;
        }
    }
}
