/*
 * Marker that follows the buffed player's rigidbody each tick and destroys itself once the buff or
 * player is missing or the player's GameObject is inactive.
 */
using UnityEngine;
using Assets.Game.Scripts;

namespace Assets.Game.Scripts.Buff
{
    [AddComponentMenu("Game/Buff/ReverseEntity")]
    public class ReverseEntity : EntityBase
    {
        public override void Init()
        {

        }

        public override void Tick(float deltaTime)
        {
            if (buff != null && buff.playerObject != null && buff.playerObject.controller.myGameObject.activeSelf)
            {
                myTransform.position = buff.playerObject.controller.myRigidbody.position;
            }
            else
            {
                Dispose();
            }
        }

        /// <summary>
        /// Destroying the GameObject removes this component with it.
        /// </summary>
        public void Dispose()
        {
            Object.Destroy(myGameObject);
        }
    }
}
