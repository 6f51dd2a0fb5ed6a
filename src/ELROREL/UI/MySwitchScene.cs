using System;
using UnityEngine;

namespace ELROREL.UI
{
	/// <summary>
	/// 切换场景UI
	/// </summary>
	[AddComponentMenu("ELROREL/UI/MySwitchScene")]
	public class MySwitchScene : MyBaseObject
	{
		public UIPlayTween playTween;

		public UISprite spr_Logo;

		public Action callback;

		/// <summary>
		/// 唤醒时执行
		/// </summary>
		protected void Awake()
		{
			playTween.resetOnPlay = true;
			playTween.onFinished.Add( new EventDelegate( onPlayTweenFinishedHandler));
		}

		/// <summary>
		/// 销毁时执行
		/// </summary>
		protected void OnDestroy()
		{
			playTween.onFinished.Clear();
		}

		/// <summary>
		/// 播放
		/// </summary>
		public void Play( int group, Action callback = null)
		{
			// A slowed or paused time scale is raised back to 1 before the transition.
			if( Time.timeScale < 1f)
			{
				Time.timeScale = 1f;
			}

			// Language value 2 selects the sprite named logo-chinese; any other value selects
			// logo-english.
			spr_Logo.spriteName = Assets.Game.Scripts.Data.GameLocalDataHelper.Instance.data.language == 2 ? "logo-chinese" : "logo-english";
			spr_Logo.MakePixelPerfect();

			if( group == 0) //发光(显示)
			{
				// If the screen is already in the requested state, the callback runs at once with
				// no tween. A group other than 0 or 1 does nothing, and its callback never runs.
				if( !myGameObject.activeSelf)
				{
					myGameObject.SetActive( true); //显示游戏对象
					playTween.tweenGroup = group; //设置<补间组>
					// Replaces any pending callback, so a Play during a running tween drops the
					// earlier callback.
					this.callback = callback; //设置回调
					playTween.Play( true); //播放<补间>
				}
				else
				{
					if( callback != null)
					{
						callback();
					}
				}
			}

			else if( group == 1) //复原(隐藏)
			{
				if( myGameObject.activeSelf)
				{
					playTween.tweenGroup = group; //设置<补间组>
					this.callback = callback; //设置回调
					playTween.Play( true); //播放<补间>
				}
				else
				{
					if( callback != null)
					{
						callback();
					}
				}
			}
		}

		/// <summary>
		/// 处理播放补间完毕
		/// </summary>
		private void onPlayTweenFinishedHandler()
		{
			if( playTween.tweenGroup == 1) //复原
			{
				myGameObject.SetActive( false); //隐藏游戏对象
			}

			if( callback != null) //如果存在<回调>
			{
				// Cleared before running so a callback fires only once, and one that it stores
				// with a new Play stays.
				Action finished = callback;
				callback = null;
				finished(); //执行<回调>
			}
		}
	}
}
