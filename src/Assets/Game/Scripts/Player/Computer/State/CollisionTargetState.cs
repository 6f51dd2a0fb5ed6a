/*
 * Rams the current target for a random time. Each tick it turns toward the target and pushes
 * forward once it is facing it, refreshing the aim point and a NavMesh path about every 0.1
 * seconds. A path that bends hands control back to FindTarget. Running out of time goes to rest,
 * losing the target goes to Wait, and the Reverse buff goes to Insanity.
 */
using System;
using ELROREL.Core;
using ELROREL.Core.Tool;
using Assets.Game.Scripts.Model;
using Assets.Game.Scripts.Player.Computer.Action;
using Assets.Game.Scripts.UI;
using Assets.Game.Scripts.Buff;
using UnityEngine;
using UnityEngine.AI;

namespace Assets.Game.Scripts.Player.Computer.State
{
    public class CollisionTargetState:AIStateBase
    {
        private FaceToTarget _faceToTarget;
        private Forward _forward;
        private NavMeshPath _path;

        private float _timer;
        private float _duration;
        private float _resetTimer;


        public CollisionTargetState(Computer computer) : base(computer)
        {
            id =StateID.CollisionTarget;
        }

        public override void Enter()
        {
            _timer = 0;
            _duration = UnityEngine.Random.Range(computer.collisionMinTime, computer.collisionMaxTime);
            _resetTimer = 0;
            // Enter reads the target's rigidbody, so a target must be set before this state is
            // entered; the aim uses an angle threshold of 10.
            _faceToTarget = new FaceToTarget(computer, computer.target.controller.myRigidbody.position, 10);
            _forward = new Forward(computer);
        }

        public override void Execute(float deltaTime)
        {
            if (computer.target != null && computer.target.IsCanCollision())
            {
                if (_timer < _duration)
                {
                    _timer += deltaTime;

                    // Refreshing only after _resetTimer exceeds 0.1 limits the NavMesh query to a
                    // few times per second instead of running it every tick.
                    if (_resetTimer > 0.1f)
                    {
                        _resetTimer = 0;
                        _faceToTarget.targetPosition = computer.target.controller.myRigidbody.position;
                        _path = PlayerObject.GetNavMeshPath(computer.controller.myRigidbody.position, computer.target.controller.myRigidbody.position);
                        // Corners include the start and end points, so more than two corners means
                        // the path bends at least once, and the chase returns to FindTarget's path
                        // following.
                        if (_path.status == NavMeshPathStatus.PathComplete && _path.corners.Length > 2)
                        {
                            computer.PerformTransition(TransitionID.ContinueFind);
                        }
                    }
                    else
                    {
                        _resetTimer += deltaTime;
                    }

                    // Forward pushes only on ticks where FaceToTarget reports the heading is
                    // within its angle threshold.
                    if (_faceToTarget.Tick(deltaTime))
                    {
                        _forward.Tick(deltaTime);
                    }
                }
                else
                {
                    computer.PerformTransition(TransitionID.NeedRest);
                }
            }
            else
            {
                computer.PerformTransition(TransitionID.NullTarget);
            }
            
        }

        public override void Exit()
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
