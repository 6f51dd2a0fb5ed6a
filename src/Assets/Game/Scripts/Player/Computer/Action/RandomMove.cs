/*
 * Wanders by running a Forward push every tick and, while grounded, turning one random way for a
 * random 0.5 to 1.5 second spell. When the spell ends, it picks a new direction and a new spell.
 * Tick always returns true, so the action never finishes on its own.
 */
using System;
using UnityEngine;

namespace Assets.Game.Scripts.Player.Computer.Action
{
    public class RandomMove : ActionBase
    {
        private Forward _forward;
        private bool _isChange;
        private float _timer;
        private float _duration;

        public RandomMove(Computer computer)
            : base(computer)
        {
            _forward = new Forward(computer);
            change();
        }

        public override bool Tick(float deltaTime)
        {
            _forward.Tick(deltaTime);

            if (computer.isOnTheGround)
            {


                // The timer only advances while grounded, so time in the air does not count toward
                // the spell.
                if (_timer < _duration)
                {
                    _timer += deltaTime;
                    // Torque is added only while the spin about the vertical axis is below
                    // computer.maxSteeringVelocity, which caps the turn rate.
                    if (Mathf.Abs(computer.controller.myRigidbody.angularVelocity.y) < computer.maxSteeringVelocity)
                    {
                        if (_isChange)
                        {
                            computer.controller.myRigidbody.AddRelativeTorque(Vector3.up * computer.currentSteeringForce);
                        }
                        else
                        {
                            computer.controller.myRigidbody.AddRelativeTorque(Vector3.up * -computer.currentSteeringForce);
                        }
                    }
                }
                else
                {
                    change();
                }
            }
            return true;
        }

        public override void Dispose()
        {
            if (_forward != null)
            {
                _forward.Dispose();
            }
        }

        private void change()
        {
            _timer = 0;
            _duration = UnityEngine.Random.Range(0.5f, 1.5f);
            // Each side has about even odds: true turns with positive torque about up, and false
            // turns with negative torque.
            _isChange = UnityEngine.Random.value < 0.5f ? true : false;
        }

    }
}
