/*
 * Represents one player slot in the LAN lobby screen. Each slot shows a nickname, marks the local
 * player with an arrow and yellow text, and can display a still preview of a chosen car at a
 * placement transform. AddCar clears any earlier preview through RemoveCar before spawning a new
 * one. It then takes away the preview's physics, collider, child objects and exhaust particles so
 * the car only sits on display. SetNull puts the slot back into its empty state.
 */
namespace Assets.Game.Scripts.UI
{
    using UnityEngine;
	using ELROREL.Core;

    /// <summary>
    /// 联机大厅玩家UI脚本。
    /// </summary>
    [AddComponentMenu("Game/UI/UILANLobbyPlayer")]
	public class UILANLobbyPlayer : UIBase
	{
		/// <summary>
		/// 联机大厅UI脚本。
		/// </summary>
		public UILANLobby uiLANLobby;

		/// <summary>
		/// Lab_昵称
		/// </summary>
		public UILabel lab_Nickname;

		/// <summary>
		/// 指示器游戏对象。
		/// </summary>
		public GameObject arrow;

		/// <summary>
		/// 玩家汽车的放置点。
		/// </summary>
		public Transform point;

		/// <summary>
		/// 玩家汽车控制器。
		/// </summary>
		[HideInInspector]
		public Player.Controller car;

		public override void Init()
		{
        }

        public override void Reset()
        {
        }

		public override void Dispose()
		{
		}

		/// <summary>
		/// Spawns a display-only copy of the car model with the given id under the placement
		/// point; a negative id leaves the slot as it is.
		/// </summary>
		public void AddCar(int carID)
		{
			// A negative id returns before RemoveCar runs, so whatever preview the slot already
			// has stays in place.
			if (carID < 0) return;

			// Clearing the old preview first makes each call replace the car under the point
			// rather than add a second one.
			this.RemoveCar();

			this.car = GameObject.Instantiate<GameObject>(GlobalRes.Instance.GetCarModel(carID).prefab).GetComponent<Player.Controller>();
			this.car.carAnimation.CrossFade("wait");
			// With gravity off and the rigidbody kinematic, the preview neither falls nor gets
			// pushed while shown in the lobby.
			this.car.myRigidbody.useGravity = false;
			this.car.myRigidbody.isKinematic = true;
			this.car.myGameObject.GetComponent<Collider>().enabled = false;

			// These children are optional on a prefab, so Find may return null and each removal is
			// guarded.
			var child = this.car.myTransform.Find("collision");
			if (child != null)
			{
				GameObject.Destroy(child.gameObject);
			}

			child = this.car.myTransform.Find("effect");
			if (child != null)
			{
				GameObject.Destroy(child.gameObject);
			}

			GameObject.Destroy(this.car.myTransform.Find("triggerpoint").gameObject);
			for (int i = 0; i < this.car.exhausts.Length; i++)
			{
				GameObject.Destroy(this.car.exhausts[i].gameObject);
			}
			// An empty array lets later loops over exhausts run without touching the destroyed
			// particle systems.
			this.car.exhausts = new ParticleSystem[0];

			// After parenting, the local scale, position and rotation are reset so the model sits
			// exactly on the point, whatever transform the prefab was spawned with.
			this.car.myTransform.parent = this.point;
			this.car.myTransform.localScale = Vector3.one;
			this.car.myTransform.localPosition = Vector3.zero;
			this.car.myTransform.localRotation = Quaternion.Euler(Vector3.zero);

			// The car is moved onto the layer named "NGUI", the same layer the lobby widgets use.
			ELROREL.Core.Manager.UIManager.SetGameObjectLayer(this.car.myTransform, LayerMask.NameToLayer("NGUI"));
		}

		public void RemoveCar()
		{
			if (this.car != null)
			{
				GameObject.Destroy(this.car.myGameObject);
			}
			// The field is cleared even when it was already null, so car is null once this
			// returns.
			this.car = null;
		}

		public void SetNickName(string nickname, bool isLocalPlayer)
		{
			this.arrow.SetActive(isLocalPlayer);
			this.lab_Nickname.text = nickname;
			this.lab_Nickname.color = isLocalPlayer ? Color.yellow : Color.white;
		}

		public void SetNull()
		{
			this.RemoveCar();
			// "..." serves as the empty-slot name, and passing false hides the arrow and turns the
			// text white.
			this.SetNickName("...", false);
        }
	}
}
