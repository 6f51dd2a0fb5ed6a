using System.Collections.Generic;
using Assets.Game.Scripts.LANGame.LANMap;
using Assets.Game.Scripts.Player;
using UnityEngine;
using UnityEngine.Networking;
using ELROREL.Core;

namespace Assets.Game.Scripts.LANGame.LANPlayer
{
    /// <summary>
    /// A player's car in the LAN match, next to its Controller.
    /// </summary>
    [AddComponentMenu("Game/LANGame/LANPlayer/LANPlayerObject")]
    public class LANPlayerObject : NetworkBehaviour
    {
        // Contacts reported by one car and waiting for the other car's report.
        private static List<PlayerToPlayerCollisionInfo> _CollisionInfos = new List<PlayerToPlayerCollisionInfo>();

        [SyncVar] public string nickname;
        [SyncVar] public int score;
        [SyncVar] public bool active = true;

        [HideInInspector] public Controller controller;
        // Drives the car by the joystick, as in a round.
        [HideInInspector] public PlayerObject playerObject;
        [HideInInspector] public LANPlayerObject lastCollisionPlayer;

        private void Awake()
        {
            controller = GetComponent<Controller>();
            playerObject = GetComponent<PlayerObject>();
        }

        private void FixedUpdate()
        {
            if (!LANGameManager.IsPause())
            {
                playerObject.Drive();
            }
        }

        private void Start()
        {
            // The server puts each new car on a spawn point of the map, one after another.
            if (isServer && LANMapManager.Instance != null)
            {
                var points = LANMapManager.Instance.brushPlayerPoints;
                var point = points[LANGameManager.players.Count % points.Length];
                Reset(point.position, point.rotation);
            }
            LANGameManager.AddPlayer(this);
        }

        private void OnDestroy()
        {
            forgetCollisions();
            LANGameManager.RemovePlayer(this);
        }

        private void OnTriggerEnter(Collider col)
        {
            if (isServer && active && col.CompareTag("Boundary"))
            {
                Debuger.Log("[LANPlayerObject]: " + nickname + " died");
                LANGameManager.PlayerDied(this);
            }
        }

        /// <summary>
        /// Both cars report a contact; once the pair is complete each records the other as the
        /// last player that hit it.
        /// </summary>
        private void OnCollisionEnter(Collision col)
        {
            var other = col.gameObject.GetComponent<LANPlayerObject>();
            if (!isServer || other == null || !active || !other.active)
            {
                return;
            }
            var info = _CollisionInfos.Find(i => i.ContainsPlayerToPlayerCollisionInfo(this, other));
            if (info == null)
            {
                info = new PlayerToPlayerCollisionInfo();
                info.playerA = this;
                info.playerB = other;
                _CollisionInfos.Add(info);
            }
            info.AddPlayerCollisionInfo(this, col);
            if (info.collisionA != null && info.collisionB != null)
            {
                _CollisionInfos.Remove(info);
                info.playerA.lastCollisionPlayer = info.playerB;
                info.playerB.lastCollisionPlayer = info.playerA;
            }
        }

        private void forgetCollisions()
        {
            _CollisionInfos.RemoveAll(i => i.playerA == this || i.playerB == this);
        }

        /// <summary>
        /// Takes the car off the field.
        /// </summary>
        public void Dispose()
        {
            active = false;
            forgetCollisions();
            controller.myRigidbody.velocity = Vector3.zero;
            controller.myRigidbody.angularVelocity = Vector3.zero;
            controller.myGameObject.SetActive(false);
        }

        /// <summary>
        /// Puts the car back on the field at the given place, at rest.
        /// </summary>
        public void Reset(Vector3 position, Quaternion rotation)
        {
            lastCollisionPlayer = null;
            controller.myRigidbody.velocity = Vector3.zero;
            controller.myRigidbody.angularVelocity = Vector3.zero;
            controller.myTransform.position = position;
            controller.myTransform.rotation = rotation;
            controller.myGameObject.SetActive(true);
            active = true;
        }

        /// <summary>
        /// Highest score first.
        /// </summary>
        public static int CompareScore(LANPlayerObject a, LANPlayerObject b)
        {
            return b.score.CompareTo(a.score);
        }
    }
}
