/*
 * AI-controlled player built on PlayerObject, whose behaviour is a finite-state machine of six
 * states: waiting, chasing an item, chasing a target, ramming the target, moving wildly under the
 * Reverse buff, and wandering back into the main area. Init builds the states and their transition
 * tables and starts in Wait. FixedTick advances the machine, and the states request changes back
 * through PerformTransition. The states read this object's time ranges and target, and the Reverse
 * buff reaches the current state as a message.
 */
using UnityEngine;
using System;
using ELROREL.Core;
using ELROREL.Core.Tool;
using Assets.Game.Scripts.Model;
using Assets.Game.Scripts.Player.Computer.State;
using Assets.Game.Scripts.Player.Computer.Action;
using Assets.Game.Scripts.UI;
using Assets.Game.Scripts.Item;
using Assets.Game.Scripts.Player.Person;
using Assets.Game.Scripts.Buff;
using UnityEngine.AI;
using Assets.Game.Scripts.GameMode;
using System.Collections.Generic;

namespace Assets.Game.Scripts.Player.Computer
{
    /// <summary>
    /// 电脑端玩家
    /// </summary>
    public class Computer : PlayerObject
    {
        /// <summary>
        /// When true, every Computer targets only the human Person; when false, each one picks a
        /// random collidable player other than itself.
        /// </summary>
        public static bool AllComputerTargetIsPerson = false;

        private FSMSystem<AIStateBase, TransitionID, StateID> _fsmSystem;
        public FSMSystem<AIStateBase, TransitionID, StateID> fsmSystem { get { return _fsmSystem; } }

        /// <summary>
        /// 当前瓶
        /// </summary>
        public GoldJar goldJar;

        /// <summary>
        /// 目标
        /// </summary>
        public PlayerObject target;

        /// <summary>
        /// 是否需要寻找道具
        /// </summary>
        public bool isNeedDiscoveryItem;

        /// <summary>
        /// 触发间隔的最大最小时间
        /// </summary>
        public float waitMinTime = 2;
        public float waitMaxTime = 6;

        /// <summary>
        /// Bounds in seconds for the random run time that FindTargetState draws on entry.
        /// </summary>
        public float findMinTime = 10;
        public float findMaxTime = 15;

        /// <summary>
        /// CollisionTargetState draws its duration from this range; with both values at 3, ramming
        /// always lasts 3 seconds.
        /// </summary>
        public float collisionMinTime = 3;
        public float collisionMaxTime =3;

        // 状态
        private WaitState _wait;
        private FindItemState _findItem;
        private FindTargetState _findTarget;
        private CollisionTargetState _collisionTarget;
        private InsanityState _insanity;
        private OutTroublesState _outTroubles;

        public override void Init()
        {
            _fsmSystem = new FSMSystem<AIStateBase, TransitionID, StateID>();

            // 空闲休息（生成完毕）
            // 查找随机道具（拾取道具、追寻中被抢夺）
            // 查找玩家目标（追击中被抢夺）
            // 碰撞玩家（获得金瓶）
            // 发疯
            // 走出迷途

            _wait = new WaitState(this);
            // Wait can lead to each of the other states, and NullTarget maps Wait back to itself.
            _wait.AddTransition(TransitionID.Insanity, StateID.Insanity);
            _wait.AddTransition(TransitionID.NullTarget, StateID.Wait);
            _wait.AddTransition(TransitionID.DiscoveryItem, StateID.FindItem);
            _wait.AddTransition(TransitionID.DiscoveryTarget, StateID.FindTarget);
            _wait.AddTransition(TransitionID.InTheTroubles, StateID.OutTroubles);

            _findItem = new FindItemState(this);
            _findItem.AddTransition(TransitionID.Insanity, StateID.Insanity);
            _findItem.AddTransition(TransitionID.NullTarget, StateID.Wait);
            _findItem.AddTransition(TransitionID.FollowPathComplete, StateID.Wait);
            _findItem.AddTransition(TransitionID.NotFindPath, StateID.Wait);

            _findTarget = new FindTargetState(this);
            _findTarget.AddTransition(TransitionID.Insanity, StateID.Insanity);
            _findTarget.AddTransition(TransitionID.NullTarget, StateID.Wait);
            _findTarget.AddTransition(TransitionID.NeedRest, StateID.Wait);
            _findTarget.AddTransition(TransitionID.NotFindPath, StateID.Wait);
            _findTarget.AddTransition(TransitionID.CanCollision, StateID.CollisionTarget);


            _collisionTarget = new CollisionTargetState(this);
            _collisionTarget.AddTransition(TransitionID.Insanity, StateID.Insanity);
            _collisionTarget.AddTransition(TransitionID.NullTarget, StateID.Wait);
            _collisionTarget.AddTransition(TransitionID.NeedRest, StateID.Wait);
            _collisionTarget.AddTransition(TransitionID.ContinueFind, StateID.FindTarget);

            _insanity = new InsanityState(this);
            // Insanity maps to Insanity, so a fresh Reverse message while insane names the same
            // state.
            _insanity.AddTransition(TransitionID.Insanity, StateID.Insanity);
            _insanity.AddTransition(TransitionID.Recovery, StateID.Wait);

            _outTroubles = new OutTroublesState(this);
            _outTroubles.AddTransition(TransitionID.Insanity, StateID.Insanity);
            _outTroubles.AddTransition(TransitionID.Recovery, StateID.Wait);


            _fsmSystem.AddState(_wait);
            _fsmSystem.AddState(_findItem);
            _fsmSystem.AddState(_findTarget);
            _fsmSystem.AddState(_collisionTarget);
            _fsmSystem.AddState(_insanity);
            _fsmSystem.AddState(_outTroubles);

            _fsmSystem.currentState = _wait;
        }
        public override void FixedTick(float deltaTime)
        {
            _fsmSystem.Update(deltaTime);

        }

        public override void Reset()
        {
            base.Reset();
            // Sets currentState back to Wait directly after the base reset.
            _fsmSystem.currentState = _wait;
        }

        public override void SetCollisionEnter(Collision col)
        {
            // Gold is produced only when this computer carries a jar and the collider it hit
            // resolves to a human Person; hitting another computer does nothing here.
            if (goldJar != null)
            {
                PlayerObject po = PlayerObject.GetPlayerObjectFromCollision(col);

                if (po != null&&po is Person.Person)
                {
                    goldJar.CreateGold(po as Person.Person);
                }
            }
        }

        public override void OnScream()
        {
            base.OnScream();

            // About 80 percent of screams also show the Panic expression.
            if(UnityEngine.Random.value<0.8f)
            {
                PlayExpression(ExpressionType.Panic);
            }
        }

        public void PerformTransition(TransitionID tid)
        {
            // States call this from Execute and MessageHandler to request a change of state.
            _fsmSystem.PerformTransition(tid);
        }

        public void SetTarget(PlayerObject target)
        {
            this.target = target;
        }

        /// <summary>
        /// 获取目标
        /// </summary>
        public PlayerObject GetTarget()
        {
            PlayerObject result = null;
            if (AllComputerTargetIsPerson)
            {
                // Returns null when the person is missing or cannot be collided with right now.
                if (BaseGameMode.Instance.person != null && BaseGameMode.Instance.person.IsCanCollision())
                {
                    result = BaseGameMode.Instance.person;
                }
            }
            else
            {
                List<PlayerObject> pos= BaseGameMode.Instance.GetCanCollisionPlayers();
                // Removes this computer from the returned list, so it cannot pick itself.
                if (pos.Contains(this))
                {
                    pos.Remove(this);
                }

                if (pos.Count>0)
                {
                    // Random.Range with int bounds excludes the upper bound, so any index from 0
                    // to Count-1 can be chosen; an empty list leaves result null.
                    result = pos[UnityEngine.Random.Range(0, pos.Count)];
                }                
            }

            return result;
        }

        public override void EnterReverseBuff()
        {
            base.EnterReverseBuff();
            // Forwards the buff as an FSM message keyed by BuffType.Reverse; the find, collision,
            // insanity and out-of-troubles states answer it by performing the Insanity transition.
            _fsmSystem.MessageHandler(new FSMMessage((int)Buff.BuffType.Reverse, this));
        }



    }
}
