/*
 * Base component that looks up its own GameObject and Transform once, on first access, then
 * returns the cached references to subclasses.
 */
using UnityEngine;

namespace ELROREL.UI
{
	public class MyBaseObject : MonoBehaviour {

		private GameObject _myGameObject = null;
		private Transform _myTransform = null;
		public GameObject myGameObject
		{
			get
			{
				if( _myGameObject == null)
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
				if( _myTransform == null)
				{
					_myTransform = GetComponent<Transform>();
				}
				return _myTransform;
			}
		}
	}
}
