/*
 * Holds a car's rigidbody, animation and exhaust particles; RequireComponent ensures a Rigidbody
 * exists, which is looked up on first use and then cached.
 */
using UnityEngine;

namespace Assets.Game.Scripts.Player
{
    /// <summary>
    /// 车辆：刚体、动画与尾气
    /// </summary>
    [AddComponentMenu("Game/Player/Controller")]
    [RequireComponent(typeof(Rigidbody))]
    public class Controller : ExtensionMonoBehaviour
    {
        public Animation carAnimation;
        public ParticleSystem[] exhausts;

        private Rigidbody _myRigidbody;

        public Rigidbody myRigidbody
        {
            get
            {
                // Unity's null check also treats a destroyed component as null, so the lookup then
                // runs again.
                if (_myRigidbody == null)
                {
                    _myRigidbody = GetComponent<Rigidbody>();
                }
                return _myRigidbody;
            }
        }
    }
}
