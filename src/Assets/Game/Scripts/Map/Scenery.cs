/*
 * Makes a physics prop either vanish or shatter on contact. Awake caches the Rigidbody and applies
 * the configured center of mass. A trigger tagged Boundary removes the object, with an optional
 * effect and sound. A hard enough collision spawns the shared broken-pieces effect, which gets
 * this object's block color, size and count, and then destroys the object.
 */
using UnityEngine;
using ELROREL.Core;
using Assets.Game.Scripts.Item;
using Assets.Game.Scripts.Player;
using Assets.Game.Scripts.Player.Person;
using Assets.Game.Scripts.Effect;

namespace Assets.Game.Scripts.Map
{
    [AddComponentMenu("Game/Map/Scenery")][RequireComponent(typeof(Rigidbody))]
    public class Scenery : ExtensionMonoBehaviour
    {
        /// <summary>
        /// Squared relative speed needed to shatter the object. A value of zero or less keeps it
        /// unbreakable; 25 means impacts faster than 5 units per second break it.
        /// </summary>
        public float brokenForce;
        // 碎片 的颜色
        public Color blockColor;
        // 碎片 的速度
        public float blockSpeed;
        // 碎片 的大小
        public float blockSize;
        // 碎片 的数量
        public int blockCount;
        public AudioClip soundBroken;
        public AudioClip soundDropCollision;
        public GameObject effectDropCollision;

        public Vector3 centerOfMass=new Vector3(0,0,0);

        private Rigidbody _myRigidbody;
        public Rigidbody myRigidbody
        {
            get { return _myRigidbody; }
        }

        void Awake()
        {
            _myRigidbody = GetComponent<Rigidbody>();

            // A centerOfMass of (0,0,0) places the pivot at the local origin rather than the
            // collider-derived center.
            _myRigidbody.centerOfMass = centerOfMass;
        }


        void OnTriggerEnter(Collider col)
        {
            if (col.CompareTag("Boundary"))
            {
                if (effectDropCollision != null)
                    Instantiate(effectDropCollision, myRigidbody.position, Quaternion.identity);
               
                if (soundDropCollision!=null)
                {
                    gbb.GetSoundManager.PlayEF(soundDropCollision, gbb.GetRandomPitch(0.2f));
                }

                Destroy(myGameObject);
            }
        }

        void OnCollisionEnter(Collision col)
        {
            if (brokenForce > 0)
            {
                // The squared magnitude is compared directly, so brokenForce must be given as a
                // squared speed.
                if (col.relativeVelocity.sqrMagnitude > brokenForce)
                {
                    var broken = Instantiate(GlobalRes.Instance.Effect_Broken, myRigidbody.position, Quaternion.identity);

                    broken.GetComponent<Broken>().Play(blockColor, blockSize, blockCount);

                    if (soundBroken!=null)
                    {
                        gbb.GetSoundManager.PlayEF(soundBroken, gbb.GetRandomPitch(0.2f));
                    }

                    Destroy(myGameObject);             
                }
            }
        }
    }
}
