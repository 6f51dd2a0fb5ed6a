/*
 * Drives the Computer along a NavMesh path to the item held by ItemManager. Enter plans the path
 * once and wraps its corners in a FollowPath, and Execute ticks that path until it is done. A
 * missing item leads to Wait through NullTarget, and having no complete path leads to Wait through
 * NotFindPath. Arrival leads to Wait through FollowPathComplete, and the Reverse buff leads to
 * Insanity.
 */
using System;
using ELROREL.Core;
using ELROREL.Core.Tool;
using Assets.Game.Scripts.Model;
using Assets.Game.Scripts.Player.Computer.Action;
using Assets.Game.Scripts.UI;
using UnityEngine;
using Assets.Game.Scripts.Buff;
using Assets.Game.Scripts.Item;
using UnityEngine.AI;

namespace Assets.Game.Scripts.Player.Computer.State
{
    public class FindItemState:AIStateBase
    {
        private FollowPath _followPath;
        private NavMeshPath _path;

        public FindItemState(Computer computer) : base(computer)
        {
            id =StateID.FindItem;
        }

        public override void Enter()
        {
            _followPath = null;
            // The path is planned only on entry, so a moving item is followed to where it was at
            // that moment.
            _path = PlayerObject.GetNavMeshPath(computer.controller.myRigidbody.position, ItemManager.Instance.item.myTransform.position);
            if (_path.status == NavMeshPathStatus.PathComplete)
            {
                // Every corner is followed, including the final one, with an angle threshold of 5
                // and an arrival distance of 0.5.
                _followPath = new FollowPath(computer, _path.corners, 5, 0.5f);
            }
        }

        public override void Execute(float deltaTime)
        {

            if (ItemManager.Instance.item == null)
            {
                computer.PerformTransition(TransitionID.NullTarget);
            }
            else 
            {
                if (_followPath != null)
                {
                    if (_followPath.Tick(deltaTime))
                    {
                        computer.PerformTransition(TransitionID.FollowPathComplete);
                    }
                }
                else
                {
                    // A null _followPath here means Enter found no complete path.
                    computer.PerformTransition(TransitionID.NotFindPath);
                }
               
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
    }
}
