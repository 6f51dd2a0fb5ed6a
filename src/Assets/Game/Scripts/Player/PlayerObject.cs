using UnityEngine;
using UnityEngine.AI;
using System.Collections.Generic;
using ELROREL.Core;
using Assets.Game.Scripts.Buff;
using Assets.Game.Scripts.GameMode;
using Assets.Game.Scripts.Item;
using Assets.Game.Scripts.Map;
using Assets.Game.Scripts.UI;

namespace Assets.Game.Scripts.Player
{
    /// <summary>
    /// 玩家（真人与电脑）的基类，挂在车辆的Controller旁
    /// </summary>
    [RequireComponent(typeof(Controller))]
    public class PlayerObject : ExtensionMonoBehaviour
    {
        [HideInInspector]
        public Controller controller;

        /// <summary>
        /// 最后一次撞到自己的玩家
        /// </summary>
        [HideInInspector]
        public PlayerObject lastCollisionPlayer;

        public float maxSteeringVelocity = 3;
        public float steeringForce = 8;
        public float forwardForce = 12;
        public float maxVelocity = 6;
        // 判断着地的射线长度
        public float groundDistance = 0.6f;

        private BuffBase _buff;
        private bool _isReverse;
        private Vector3 _bornPosition;
        private Quaternion _bornRotation;

        // 反转buff中转向相反
        public float currentSteeringForce { get { return _isReverse ? -steeringForce : steeringForce; } }
        public float currentMaxSQRVelocity { get { return maxVelocity * maxVelocity; } }
        public float currentForwardForce { get { return forwardForce; } }

        public bool isOnTheGround
        {
            get { return Physics.Raycast(controller.myRigidbody.position + Vector3.up * 0.1f, Vector3.down, groundDistance); }
        }

        void Awake()
        {
            controller = GetComponent<Controller>();
            BaseGameMode.players.Add(this);
            Init();
        }

        void Start()
        {
            _bornPosition = myTransform.position;
            _bornRotation = myTransform.rotation;
        }

        void FixedUpdate()
        {
            if (_buff != null)
            {
                _buff.Execute(Time.fixedDeltaTime);
                if (_buff.timer >= _buff.duration)
                {
                    removeBuff();
                }
            }
            FixedTick(Time.fixedDeltaTime);
        }

        void OnDestroy()
        {
            BaseGameMode.players.Remove(this);
        }

        void OnCollisionEnter(Collision col)
        {
            PlayerObject po = GetPlayerObjectFromCollision(col);
            if (po != null)
            {
                lastCollisionPlayer = po;
                OnScream();
            }
            else
            {
                TriggerCollision trigger = col.gameObject.GetComponent<TriggerCollision>();
                if (trigger != null)
                {
                    trigger.CreateEffect(controller);
                }
            }
            SetCollisionEnter(col);
        }

        void OnTriggerEnter(Collider col)
        {
            if (col.CompareTag("Boundary"))
            {
                BaseGameMode.PlayerDied(this);
                return;
            }
            ReverseItem item = col.GetComponent<ReverseItem>();
            if (item != null)
            {
                item.Pick(this);
            }
        }

        public virtual void Init()
        {
        }

        public virtual void FixedTick(float deltaTime)
        {
        }

        /// <summary>
        /// 回到出生点，清除状态
        /// </summary>
        public virtual void Reset()
        {
            removeBuff();
            lastCollisionPlayer = null;
            myTransform.position = _bornPosition;
            myTransform.rotation = _bornRotation;
            controller.myRigidbody.velocity = Vector3.zero;
            controller.myRigidbody.angularVelocity = Vector3.zero;
        }

        public virtual void SetCollisionEnter(Collision col)
        {
        }

        public virtual void OnScream()
        {
            controller.carAnimation.CrossFade("scream");
        }

        public virtual void EnterReverseBuff()
        {
            _isReverse = true;
        }

        public virtual void ExitReverseBuff()
        {
            _isReverse = false;
        }

        /// <summary>
        /// 换上新buff（旧的先退出）
        /// </summary>
        public void AddBuff(BuffBase buff)
        {
            removeBuff();
            _buff = buff;
            _buff.Enter();
        }

        public BuffType GetBuffType()
        {
            return _buff == null ? BuffType.None : _buff.id;
        }

        /// <summary>
        /// 在游戏界面上显示表情气泡（只在回合中）
        /// </summary>
        public void PlayExpression(ExpressionType type)
        {
            if (!BaseGameMode.Instance.isPlaying)
            {
                return;
            }
            UIGame uiGame = gbb.GetUIManager.OpenUI<UIGame>("UIGame");
            UIBubble bubble = Instantiate(Resources.Load<GameObject>("UI/UIBubble")).GetComponent<UIBubble>();
            bubble.SetExpression(uiGame, this, type);
        }

        public bool IsCanCollision()
        {
            return myGameObject.activeInHierarchy && isOnTheGround;
        }

        public bool IsInTheMainArea()
        {
            NavMeshHit hit;
            return NavMesh.SamplePosition(controller.myRigidbody.position, out hit, 1f, NavMesh.AllAreas);
        }

        private void removeBuff()
        {
            if (_buff != null)
            {
                BuffBase buff = _buff;
                _buff = null;
                buff.Exit();
            }
        }

        public static PlayerObject GetPlayerObjectFromCollision(Collision col)
        {
            return col.gameObject.GetComponent<PlayerObject>();
        }

        public static NavMeshPath GetNavMeshPath(Vector3 from, Vector3 to)
        {
            NavMeshPath path = new NavMeshPath();
            NavMesh.CalculatePath(from, to, NavMesh.AllAreas, path);
            return path;
        }
    }
}
