/*
 * A floating score popup. Reset sets the text, places the label at the screen position of a world
 * point under the game UI and tweens it 90 units upward. When the play tween finishes, the popup
 * destroys its own GameObject.
 */
namespace Assets.Game.Scripts.UI
{
    using Assets.Game.Scripts.GameMode;
    using UnityEngine;
    using ELROREL.Core;

	[AddComponentMenu("Game/UI/UIScoreTips")]
	public class UIScoreTips : UIBase
    {
		/// <summary>
		/// 播放动画组件。
		/// </summary>
		public UIPlayTween playTween;

		/// <summary>
		/// 坐标动画组件。
		/// </summary>
		public TweenPosition tweenPosition;

        /// <summary>
        /// Lab_分数字符。
        /// </summary>
        public UILabel lab_Score;

		public override void Init()
        {
			this.playTween.resetOnPlay = true;
			// The finish handler is added once in Init and removed in Dispose, so repeated Reset
			// calls do not add more handlers.
			this.playTween.onFinished.Add(new EventDelegate(this.onUIPlayTweenFinishedHandler));
        }

        public override void Reset()
        {
        }

        /// <summary>
        /// 重设界面。
        /// </summary>
        /// <param name="text">需要显示的文字。</param>
        /// <param name="uiGame">游戏界面的UI脚本。</param>
        /// <param name="worldPosition">世界坐标。</param>
        public void Reset(string text, UIGame uiGame, Vector3 worldPosition)
        {
            this.lab_Score.text = text;
            
            this.tweenPosition.from = ELROREL.Core.Manager.UIManager.WorldPositionToUIPosition(worldPosition, BaseGameMode.MainCamera);
			// Vector3 is a struct, so to is a separate copy of from. Raising its y by 90 leaves
			// the starting point unchanged.
			this.tweenPosition.to = this.tweenPosition.from;
			this.tweenPosition.to.y = this.tweenPosition.to.y + 90;

            this.myTransform.parent = uiGame.myTransform;
            this.myTransform.localScale = Vector3.one;
            // The popup starts at the tween's from point, so the first frame of the animation does
            // not jump.
            this.myTransform.localPosition = this.tweenPosition.from;

			this.playTween.Play(true);
        }

		public override void Dispose()
		{
			this.playTween.onFinished.Clear();
		}

		// UIPlayTween播放结束响应方法。
		private void onUIPlayTweenFinishedHandler()
        {
            // Destroying on finish means each popup lasts for exactly one play of the tween.
            GameObject.Destroy(this.myGameObject);
        }
	}
}
