/*
 * Base component that caches its GameObject and Transform on first access, so subclasses can read
 * myGameObject and myTransform repeatedly without calling the Unity accessors each time.
 */
using UnityEngine;

namespace Assets.Game.Scripts
{
    public abstract class ExtensionMonoBehaviour : MonoBehaviour
    {
        private GameObject _myGameObject;
        private Transform _myTransform;

        protected ExtensionMonoBehaviour()
        {

        }

        public GameObject myGameObject
        {
            get
            {
                if (_myGameObject == null)
                {
                    _myGameObject = gameObject;
                }
                return _myGameObject;
            }
        }

        public Transform myTransform
        {
            get
            {
                if (_myTransform == null)
                {
                    // GetComponent<Transform> returns the same object as the transform property.
                    _myTransform = GetComponent<Transform>();
                }
                return _myTransform;
            }
        }
    }
}
