/*
 * Computer action that turns the rigidbody's yaw toward a fixed point by adding torque on each
 * tick. It finishes once the heading is within the threshold. Tick returns false while the body is
 * still turning or is off the ground, and true once it is aligned. Nothing is held that needs
 * releasing, so Dispose is empty.
 */
using System;
using UnityEngine;

namespace Assets.Game.Scripts.Player.Computer.Action
{
    public class FaceToTarget : ActionBase
    {
        public Vector3 targetPosition;
        public float angleThreshold;

        private float _angleDifference;
        private float _signedAngleDifference;

        public FaceToTarget(Computer computer, Vector3 targetPosition,float angleThreshold)
            : base(computer)
        {
            this.targetPosition = targetPosition;
            this.angleThreshold=angleThreshold;
        }

        public override bool Tick(float deltaTime)
        {
            if (computer.isOnTheGround)
            {
                // Adding 360 keeps the sum positive before the modulo, giving the turn from
                // heading to target in [0,360); e.g. heading 10, target 350 gives (360-10+350)%360
                // = 340.
                _angleDifference = (360f - computer.controller.myRigidbody.rotation.eulerAngles.y + Quaternion.LookRotation(targetPosition - computer.controller.myRigidbody.position).eulerAngles.y) % 360f;
                // Maps the angle into (-180,180], so 340 becomes -20, the shorter turn the other
                // way.
                _signedAngleDifference = _angleDifference > 180 ? _angleDifference - 360f : _angleDifference;
                if (Mathf.Abs(_signedAngleDifference) >= angleThreshold)
                {
                    if (_angleDifference <= 180)
                    {
                        // Torque is added only while spin is below the cap, which limits turn
                        // speed without braking.
                        if (computer.controller.myRigidbody.angularVelocity.y < computer.maxSteeringVelocity)
                        {
                            computer.controller.myRigidbody.AddRelativeTorque(Vector3.up * computer.currentSteeringForce);
                        }
                    }
                    else if (computer.controller.myRigidbody.angularVelocity.y > -computer.maxSteeringVelocity)
                    {
                        computer.controller.myRigidbody.AddRelativeTorque(Vector3.up * -computer.currentSteeringForce);
                    }
                }
                else
                {
                    return true;
                }
            }

            // Off the ground no torque is applied and the action stays unfinished.
            return false;
        }

        public override void Dispose()
        {
            
        }
    }
}
