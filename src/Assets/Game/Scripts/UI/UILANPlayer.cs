/*
 * Keeps one player's on-screen marker in step with that player's car during a LAN match. Reset
 * binds the player object and the game UI, shows the nickname and places the marker at the car's
 * projected screen position. Each FixedUpdate projects the rigidbody position again. If the car
 * falls outside the bounds set by uiLANGame's left, right, up and bottom transforms, the marker is
 * clamped to that edge, the nickname is hidden and an arrow turns toward the car. Once
 * playerObject is null, the marker destroys its own GameObject.
 */
namespace Assets.Game.Scripts.UI
{
	using Assets.Game.Scripts.LANGame;
	using UnityEngine;
	using ELROREL.Core;

	/// <summary>
	/// 联机玩家UI脚本。
	/// </summary>
	[AddComponentMenu("Game/UI/UILANPlayer")]
	public class UILANPlayer : UIBase
	{
		/// <summary>
		/// Lab_昵称
		/// </summary>
		public UILabel lab_Nickname;

		/// <summary>
		/// GAM_昵称
		/// </summary>
		public GameObject gam_Nickname;

		/// <summary>
		/// GAM_指示器。
		/// </summary>
		public GameObject gam_Arrow;

		/// <summary>
		/// Tran_指示器。
		/// </summary>
		public Transform tran_Arrow;

		/// <summary>
		/// 联机游戏模式UI脚本。
		/// </summary>
		public UILANGame uiLANGame;

		/// <summary>
		/// 玩家对象。
		/// </summary>
		public LANGame.LANPlayer.LANPlayerObject playerObject;

		private Vector3 _position;

		public override void Init()
		{
		}

		public override void Reset()
		{
		}

		/// <summary>
		/// 重设UI。
		/// </summary>
		/// <param name="uiLANGame">联机游戏模式UI脚本。</param>
		/// <param name="playerObject">玩家对象数据。</param>
		public void Reset(UILANGame uiLANGame, LANGame.LANPlayer.LANPlayerObject playerObject)
		{
			this.uiLANGame = uiLANGame;
			this.playerObject = playerObject;

			this.lab_Nickname.text = playerObject.nickname;
			this.gam_Nickname.SetActive(true);
			this.gam_Arrow.SetActive(false);
			// Placing the marker here means it shows at the car before the first FixedUpdate runs.
			this.myTransform.position = ELROREL.Core.Manager.UIManager.WorldPositionToUIPosition(playerObject.controller.myRigidbody.position, LANGameManager.MainCamera);
		}

		public override void Dispose()
		{
		}

		private void FixedUpdate()
		{
			if (this.playerObject != null)
			{
				this._position = ELROREL.Core.Manager.UIManager.WorldPositionToUIPosition(this.playerObject.controller.myRigidbody.position, LANGameManager.MainCamera);

				// direction works as flags: 1 for left, 2 for right, 4 for above the top and 8 for
				// below the bottom. A horizontal flag and a vertical flag add together, so a car
				// that is past the left edge and above the top gives 1 + 4 = 5.
				var direction = 0U;
				// 左侧或右侧
				if (this._position.x < this.uiLANGame.left.position.x)
				{
					direction = 1;
					// The x value is clamped to the edge so the marker stays on screen while
					// pointing outward.
					this._position.x = this.uiLANGame.left.position.x;
				}
				else if (this._position.x > this.uiLANGame.right.position.x)
				{
					direction = 2;
					this._position.x = this.uiLANGame.right.position.x;
				}

				// 上侧或者下侧
				if (this._position.y > this.uiLANGame.up.position.y)
				{
					direction = direction + 4;
					this._position.y = this.uiLANGame.up.position.y;
				}
				else if (this._position.y < this.uiLANGame.bottom.position.y)
				{
					direction = direction + 8;
					this._position.y = this.uiLANGame.bottom.position.y;
				}

				if (direction != 0)
				{
					// activeSelf is checked first so SetActive is not called on every physics step
					// when nothing has changed.
					if (this.gam_Nickname.activeSelf)
					{
						this.gam_Nickname.SetActive(false);
					}
					if (!this.gam_Arrow.activeSelf)
					{
						this.gam_Arrow.SetActive(true);
					}

					// The angle is a Z rotation in degrees: 0 points up, 90 left, 180 down and 270
					// right. Diagonals fall halfway between, so case 10 (right + bottom) gives
					// 225. Left/right and up/bottom are each else-if pairs, so only these eight
					// sums can occur.
					switch (direction)
					{
						case 1: this.setArrowAngle(90F); break;
						case 2: this.setArrowAngle(270F); break;
						case 4: this.setArrowAngle(0F); break;
						case 8: this.setArrowAngle(180F); break;
						case 5: this.setArrowAngle(45F); break;
						case 9: this.setArrowAngle(135F); break;
						case 6: this.setArrowAngle(315F); break;
						case 10: this.setArrowAngle(225F); break;
					}
				}
				else
				{
					if (!this.gam_Nickname.activeSelf)
					{
						this.gam_Nickname.SetActive(true);
					}
					if (this.gam_Arrow.activeSelf)
					{
						this.gam_Arrow.SetActive(false);
					}
				}

				// The position written here is either clamped or, when the car is on screen, the
				// raw projection.
				this.myTransform.position = this._position;
			}
			else
			{
				// With no player left to follow, the marker removes itself.
				GameObject.Destroy(this.myGameObject);
			}
		}

		private void setArrowAngle(float angle)
		{
			// This sets the arrow's world rotation outright, not relative to its current angle.
			this.tran_Arrow.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
		}
	}
}
