/*
 * Pushes the Computer's rigidbody forward along its own facing with currentForwardForce, but only
 * while it is grounded and its squared speed is below currentMaxSQRVelocity. Tick always returns
 * true, so callers can run it every frame.
 */
using System;
using UnityEngine;

namespace Assets.Game.Scripts.Player.Computer.Action
{
    public class Forward : ActionBase
    {
        public Forward(Computer computer)
            : base(computer)
        {
            
        }

        public override bool Tick(float deltaTime)
        {
            if (computer.isOnTheGround)
            {
                if (computer.controller.myRigidbody.velocity.sqrMagnitude<computer.currentMaxSQRVelocity)
                {
                    computer.controller.myRigidbody.AddRelativeForce(Vector3.forward * computer.currentForwardForce);
                } 
            }

            return true;
        }

        public override void Dispose()
        {
            
        }
    }
}
