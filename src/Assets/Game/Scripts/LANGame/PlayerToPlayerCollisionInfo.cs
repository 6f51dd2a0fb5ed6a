using Assets.Game.Scripts.LANGame.LANPlayer;
using UnityEngine;

namespace Assets.Game.Scripts.LANGame
{
    /// <summary>
    /// Holds the collision each of two players reported in one contact between them, so both sides
    /// of the collision can be handled together.
    /// </summary>
    public class PlayerToPlayerCollisionInfo
    {
        public LANPlayerObject playerA;
        public LANPlayerObject playerB;
        public Collision collisionA;
        public Collision collisionB;

        public void AddPlayerCollisionInfo(LANPlayerObject player, Collision collision)
        {
            // The collision is stored on the side of whichever player matches; a player that is
            // neither one is ignored.
            if (playerA.Equals(player))
            {
                collisionA = collision;
            }
            else
            if (playerB.Equals(player))
            {
                collisionB = collision;
            }
        }

        public bool ContainsPlayerToPlayerCollisionInfo(LANPlayerObject a, LANPlayerObject b)
        {
            // The order does not matter: (a, b) and (b, a) match the same pair.
            if (playerA.Equals(a) && playerB.Equals(b) || playerA.Equals(b) && playerB.Equals(a))
            {
                return true;
            }
            return false;
        }
    }
}
