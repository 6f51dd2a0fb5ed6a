/*
 * A short-lived expression bubble that follows a player on screen. SetExpression parents it under
 * the game UI and picks a random sprite for the expression type. It then plays the tween, and the
 * bubble destroys itself when the tween finishes. Between those points, FixedUpdate maps the
 * player's rigidbody position through the main camera into UI space.
 */
using Assets.Game.Scripts.GameMode;
using Assets.Game.Scripts.Player;
using UnityEngine;
using ELROREL.Core;

namespace Assets.Game.Scripts.UI {
	[AddComponentMenu("Game/UI/UIBubble")]
	public class UIBubble : UIBase {
		[HideInInspector]
		public PlayerObject playerObject;
		
		public UIPlayTween playTween;
		public UISprite spr_Expression;
		
		public override void Init() {
			playTween.resetOnPlay = true;
			playTween.onFinished.Add(new EventDelegate(onUIPlayTweenFinished));
		}
		
		public override void Reset() {
		}
		
		public override void Dispose() {
			playTween.onFinished.Clear();
		}
		
		private void FixedUpdate() {
			// Repositions every physics step so the bubble keeps tracking the player's rigidbody.
			setFollow();
		}
		
		public void SetExpression(UIGame uiGame, PlayerObject player, ExpressionType type) {
			playerObject = player;
			myTransform.parent = uiGame.myTransform;
			myTransform.localScale = Vector3.one;
			setFollow();
			string[] names = null;
			switch (type) {
				case ExpressionType.Bored:
					names = UIGame.BOREDS;
					break;
				case ExpressionType.Angry:
					names = UIGame.ANGRES;
					break;
				case ExpressionType.Panic:
					names = UIGame.PANICS;
					break;
			}
			// Random.Range with int arguments excludes the upper bound, so every index of names
			// can be picked.
			spr_Expression.spriteName = names[Random.Range(0, names.Length)];
			spr_Expression.MakePixelPerfect();
			playTween.Play(true);
		}
		
		private void setFollow() {
			if (playerObject != null) {
				myTransform.position = ELROREL.Core.Manager.UIManager.WorldPositionToUIPosition(playerObject.controller.myRigidbody.position, BaseGameMode.MainCamera);
			}
		}
		
		private void onUIPlayTweenFinished() {
			Destroy(myGameObject);
		}
	}
}
