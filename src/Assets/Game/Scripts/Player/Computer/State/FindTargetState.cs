/*
 * Chases the current target along a NavMesh path for a random time between findMinTime and
 * findMaxTime. It re-plans about every 0.5 seconds, so the path keeps up with a moving target.
 * Once only the last straight leg to the target remains, CanCollision hands over to
 * CollisionTarget. A failed path, a timeout, a lost target or the Reverse buff lead to Wait or
 * Insanity through their own transitions.
 */
using System;
using ELROREL.Core;
using ELROREL.Core.Tool;
using Assets.Game.Scripts.Model;
using Assets.Game.Scripts.Player.Computer.Action;
using Assets.Game.Scripts.UI;
using UnityEngine;
using Assets.Game.Scripts.Buff;
using UnityEngine.AI;

namespace Assets.Game.Scripts.Player.Computer.State
{
    public class FindTargetState:AIStateBase
    {
        private FollowPath _followPath;
        private NavMeshPath _path;

        private float _timer;
        private float _duration;
        private float _resetPathTimer;

        public FindTargetState(Computer computer) : base(computer)
        {
            id =StateID.FindTarget;
        }

        public override void Enter()
        {
            _timer = 0;
            _duration =UnityEngine.Random.Range(computer.findMinTime, computer.findMaxTime);
            _resetPathTimer = 0;
            setFollowPath();
        }

        public override void Execute(float deltaTime)
        {
            if (computer.target != null && computer.target.IsCanCollision())
            {
                if (_timer < _duration)
                {
                    _timer += deltaTime;
                    // Re-planning replaces the FollowPath, so progress restarts from the new
                    // path's first corner, which is the current position; the 0.5 second gap
                    // avoids a NavMesh query on every tick.
                    if (_resetPathTimer > 0.5f)
                    {
                        _resetPathTimer = 0;
                        setFollowPath();
                    }
                    else
                    {
                        _resetPathTimer += deltaTime;
                    }

                    if (_path.status == NavMeshPathStatus.PathComplete)
                    {
                        // A complete path with two or fewer corners leaves _followPath null, which
                        // means the target is reachable in a straight line, so ramming starts at
                        // once.
                        if (_followPath == null)
                        {
                            computer.PerformTransition(TransitionID.CanCollision);
                        }
                        else
                        {
                            if (_followPath.Tick(deltaTime))
                            {
                                computer.PerformTransition(TransitionID.CanCollision);
                            }
                        }
                    }
                    else
                    {
                        computer.PerformTransition(TransitionID.NotFindPath);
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
            if (_followPath != null)
            {
                _followPath.Dispose();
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

        /// <summary>
        /// Disposes any old FollowPath first, then plans a path from the computer to the target;
        /// the target's rigidbody is read here, so a target must be set.
        /// </summary>
        void setFollowPath()
        {
            if (_followPath != null)
            {
                _followPath.Dispose();
                _followPath = null;
            }
            _path = PlayerObject.GetNavMeshPath(computer.controller.myRigidbody.position, computer.target.controller.myRigidbody.position);
            if (_path.status == NavMeshPathStatus.PathComplete && _path.corners.Length > 2)
            {
                // Drops the last corner (the target's own position), so following ends one leg
                // short and CollisionTarget covers the final approach. Example: corners A, B, C, D
                // give the waypoints A, B, C.
                Vector3[] paths = new Vector3[_path.corners.Length - 1];
                for (int i = 0; i < paths.Length; i++)
                {
                    paths[i] = _path.corners[i];
                }

                _followPath = new FollowPath(computer, paths, 5, 0.5f);
            }
        }
    }
}
