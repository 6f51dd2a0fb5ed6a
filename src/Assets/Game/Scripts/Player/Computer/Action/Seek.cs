/*
 * Moves the Computer toward one position. On each tick, while it is still farther away than
 * seekThreshold, it turns with FaceToTarget and pushes forward only on ticks where that turn step
 * reports it is facing the target. Once within the threshold, Tick returns true.
 */
using System;
using UnityEngine;

namespace Assets.Game.Scripts.Player.Computer.Action
{
    public class Seek : ActionBase
    {
        public float seekThreshold;
        public float angleThreshold;

        private Vector3 _targetPosition;

        private FaceToTarget _faceToTarget;
        private Forward _forward;

        public Seek(Computer computer, Vector3 targetPosition,float angleThreshold,float seekThreshold)
            : base(computer)

        {
            this.angleThreshold = angleThreshold;
            this.seekThreshold = seekThreshold;
            SetTargetPosition(targetPosition);
        }

        public override bool Tick(float deltaTime)
        {
            // Example: with seekThreshold 0.5, a body 0.4 units from the target counts as arrived,
            // and no turn or push is applied.
            if (Vector3.Distance(computer.controller.myRigidbody.position, _targetPosition) > seekThreshold)
            {
                if (_faceToTarget.Tick(deltaTime))
                {
                    _forward.Tick(deltaTime);
                }
            }
            else
            {
                return true;
            }
            return false;
        }

        public override void Dispose()
        {
            if (_faceToTarget != null)
            {
                _faceToTarget.Dispose();
            }

            if (_forward != null)
            {
                _forward.Dispose();
            }

        }

        /// <summary>
        /// Rebuilds both sub-actions, so the facing target matches the new position.
        /// </summary>
        public void SetTargetPosition(Vector3 position)
        {
            _targetPosition = position;

            _faceToTarget = new FaceToTarget(computer, _targetPosition,angleThreshold);
            _forward = new Forward(computer);
   
        }
    }
}
