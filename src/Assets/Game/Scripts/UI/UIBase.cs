/*
 * Base for UI screens: Awake caches the GameObject and Transform, then calls Init once. Callers
 * invoke Reset each time the screen is prepared, and OnDestroy calls Dispose so subclasses can
 * undo their subscriptions.
 */
using UnityEngine;

namespace Assets.Game.Scripts.UI {
	public abstract class UIBase : MonoBehaviour {
		private GameObject _myGameObject;
		private Transform _myTransform;
		
		public GameObject myGameObject { get { return _myGameObject; } }
		public Transform myTransform { get { return _myTransform; } }
		
		private void Awake() {
			_myGameObject = gameObject;
			_myTransform = GetComponent<Transform>();
			Init();
		}
		
		public virtual void Show() {
			_myGameObject.SetActive(true);
		}
		
		public virtual void Hide() {
			_myGameObject.SetActive(false);
		}
		
		private void OnDestroy() {
			Dispose();
		}

		public abstract void Init();

		public abstract void Reset();

		public abstract void Dispose();
	}
}
