/*
 * Base for every car in a round, human or computer. Awake registers it in BaseGameMode.players and
 * calls the Init hook; each physics step first runs the current buff, dropping it once its timer
 * reaches its duration, then calls the FixedTick hook that subclasses use to drive. A hit from
 * another player records that player and plays the scream, and a Boundary trigger reports the
 * death to the game mode. Drive turns the joystick fields into torque and force, and JoinJoystick
 * wires a joystick to whatever car a callback returns.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
using System.Collections.Generic;
using ELROREL.Core;
using ELROREL.UI;
using Assets.Game.Scripts.Buff;
using Assets.Game.Scripts.Data;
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

        /// <summary>
        /// Limits used by Drive: torque stops once the yaw rate reaches maxSteeringVelocity, and
        /// force once the speed reaches maxVelocity.
        /// </summary>
        public float maxSteeringVelocity = 3;
        public float steeringForce = 8;
        public float forwardForce = 12;
        public float maxVelocity = 6;
        // 判断着地的射线长度
        public float groundDistance = 0.6f;

        /// <summary>
        /// 摇杆的方向与强度：握住时由游戏界面每帧设置，松开时归零
        /// </summary>
        [HideInInspector]
        public Vector3 joystickDirection;
        [HideInInspector]
        public float joystickIntensity;

        private BuffBase _buff;
        private bool _isReverse;
        private Vector3 _bornPosition;
        private Quaternion _bornRotation;

        // 反转buff中转向相反
        public float currentSteeringForce { get { return _isReverse ? -steeringForce : steeringForce; } }
        /// <summary>
        /// Squared so Drive can compare against sqrMagnitude; e.g. maxVelocity 6 gives 36.
        /// </summary>
        public float currentMaxSQRVelocity { get { return maxVelocity * maxVelocity; } }
        public float currentForwardForce { get { return forwardForce; } }

        public bool isOnTheGround
        {
            // The ray starts 0.1 above the rigidbody position, so with the default 0.6 it reaches
            // 0.5 below it.
            get { return Physics.Raycast(controller.myRigidbody.position + Vector3.up * 0.1f, Vector3.down, groundDistance); }
        }

        void Awake()
        {
            controller = GetComponent<Controller>();
            // Removed again in OnDestroy.
            BaseGameMode.players.Add(this);
            Init();
        }

        void Start()
        {
            // Taken in Start, after every Awake has run, and Reset returns the car here.
            _bornPosition = myTransform.position;
            _bornRotation = myTransform.rotation;
        }

        void FixedUpdate()
        {
            // The buff runs before FixedTick, so what it changes applies to this step's driving.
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
            // A player hit takes priority, so a TriggerCollision effect is only made for bodies
            // that are not players; the SetCollisionEnter hook runs for every collision.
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
                // Returning here means an item on the same collider is not picked.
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
            // Removing the buff runs its Exit before the car is put back at rest on its spawn
            // place.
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
            // Flips the sign of currentSteeringForce, so Drive steers the other way.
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
            // The old buff exits before the new one enters, so at most one buff is held.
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
            // Outside a round no bubble is made; inside one, each call loads and spawns a new
            // bubble.
            if (!BaseGameMode.Instance.isPlaying)
            {
                return;
            }
            UIGame uiGame = gbb.GetUIManager.OpenUI<UIGame>("UIGame");
            UIBubble bubble = Instantiate(Resources.Load<GameObject>("UI/UIBubble")).GetComponent<UIBubble>();
            bubble.SetExpression(uiGame, this, type);
        }

        /// <summary>
        /// 按摇杆驾驶，用电脑同样的力，只在地面上。操控模式0：摇杆方向（随主相机朝向）是车要去的方向，
        /// 车转向它并按强度前进；模式1：摇杆x转向，y前进或后退。反转buff中转向相反
        /// </summary>
        public void Drive()
        {
            // With no input or off the ground nothing is applied and the car coasts.
            if (joystickIntensity <= 0 || !isOnTheGround)
            {
                return;
            }
            Rigidbody body = controller.myRigidbody;
            // Intensity is clamped to 0..1 before use.
            float intensity = Mathf.Clamp01(joystickIntensity);
            float turn;
            float push;
            if (GameLocalDataHelper.Instance.data.controlMode == 0)
            {
                // Atan2(x, y) measures the stick angle from screen up, added to the camera yaw to
                // get a world heading; e.g. camera yaw 90 and stick right (1, 0) give 180.
                float heading = BaseGameMode.MainCamera.transform.eulerAngles.y + Mathf.Atan2(joystickDirection.x, joystickDirection.y) * Mathf.Rad2Deg;
                // Wraps the heading error into -180..180; e.g. heading 10 and car yaw 350: (-340 %
                // 360 + 540) % 360 - 180 = 200 - 180 = 20, a right turn.
                float difference = ((heading - body.rotation.eulerAngles.y) % 360f + 540f) % 360f - 180f;
                // Within 5 degrees steering stops; otherwise it is full left or right, and
                // intensity only scales the push, which in this mode never goes backward.
                turn = Mathf.Abs(difference) < 5f ? 0f : difference > 0 ? 1f : -1f;
                push = intensity;
            }
            else
            {
                // Both axes scale with intensity, so a negative y pushes backward.
                turn = joystickDirection.x * intensity;
                push = joystickDirection.y * intensity;
            }
            float torque = currentSteeringForce * turn;
            // Torque is added only while the yaw rate in its own direction is under the limit,
            // e.g. with limit 3 a right turn stops at 3 but a left turn is still allowed.
            if (torque > 0 ? body.angularVelocity.y < maxSteeringVelocity : body.angularVelocity.y > -maxSteeringVelocity)
            {
                body.AddRelativeTorque(Vector3.up * torque);
            }
            // The cap is on total velocity, sideways and vertical included, and once reached no
            // push is added in either direction.
            if (body.velocity.sqrMagnitude < currentMaxSQRVelocity)
            {
                body.AddRelativeForce(Vector3.forward * currentForwardForce * push);
            }
        }

        /// <summary>
        /// 把摇杆接到getDriver给出的车上：握住时每帧交给它方向与强度，松开时归零
        /// </summary>
        public static void JoinJoystick(MyJoystick joystick, Func<PlayerObject> getDriver)
        {
            // getDriver is called on every event, so input goes to whatever car it returns at that
            // moment; a null car is skipped.
            joystick.onControlJoystick = (direction, intensity) => setJoystick(getDriver(), direction, intensity);
            joystick.onControlState = state =>
                                      {
                                          if (!state)
                                          {
                                              // Only release is handled: the fields are zeroed so
                                              // Drive stops pushing.
                                              setJoystick(getDriver(), Vector3.zero, 0f);
                                          }
                                      };
        }

        private static void setJoystick(PlayerObject player, Vector3 direction, float intensity)
        {
            if (player != null)
            {
                player.joystickDirection = direction;
                player.joystickIntensity = intensity;
            }
        }

        public bool IsCanCollision()
        {
            // Hidden or airborne cars do not count as collision targets.
            return myGameObject.activeInHierarchy && isOnTheGround;
        }

        public bool IsInTheMainArea()
        {
            NavMeshHit hit;
            // True when the navigation mesh has a point within 1 unit of the rigidbody.
            return NavMesh.SamplePosition(controller.myRigidbody.position, out hit, 1f, NavMesh.AllAreas);
        }

        private void removeBuff()
        {
            if (_buff != null)
            {
                BuffBase buff = _buff;
                // Cleared before Exit, so anything Exit calls sees no buff and the buff cannot be
                // exited twice.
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
            // The bool result is dropped; the path's status and corners tell whether a route was
            // found.
            NavMesh.CalculatePath(from, to, NavMesh.AllAreas, path);
            return path;
        }
    }
}
