/*
 * Builds the single-player result screen. Init hooks up five buttons and makes every tween restart
 * on play; Dispose unhooks the buttons and destroys the banner ad. Reset shows the score and gold
 * and runs the best-score routine for BaseGameMode.SelectGameModeType. It then shows either the
 * free-gold ad button or a countdown, and shows the car-box panel only when the player's gold
 * covers its price. Last, it saves local data, which stores any record the mode routine just set.
 * The ad and car-box handlers close this screen and pass a callback that reopens it and calls
 * Reset when the next screen ends.
 */
namespace Assets.Game.Scripts.UI
{
	using Assets.Game.Scripts.Data;
	using Assets.Game.Scripts.GameMode;
	using Assets.Game.Scripts.Map;
	using System;
	using UnityEngine;
	using ELROREL.Core;

	/// <summary>
	/// 结算界面脚本。
	/// </summary>
	[AddComponentMenu("Game/UI/UIResult")]
	public class UIResult : UIBase
    {
        /// <summary>
        /// Lab_分数。
        /// </summary>
        public UILabel lab_Score;

        /// <summary>
        /// BEST。
        /// </summary>
        public UILabel lab_BestScore;

        /// <summary>
        /// Lab_时间。
        /// </summary>
        public UILabel lab_Time;

        /// <summary>
        /// Lab_获得的金币。
        /// </summary>
        public UILabel lab_Gold;

		/// <summary>
		/// NewBestScore面板上的BestScore。
		/// </summary>
		public UILabel lab_NewBestScore_BestScore;

		/// <summary>
		/// NewBestScore面板上的标题。
		/// </summary>
		public UILabel lab_NewBestScore_Title;

		/// <summary>
		/// NewBestScore面板上的提示字符。
		/// </summary>
		public UILabel lab_NewBestScore_Tips;

		/// <summary>
		/// GetGoldBox面板上的按钮文字。
		/// </summary>
		public UILabel lab_GetGoldBox_Text;

		/// <summary>
		/// BuyCarBox面板上的按钮文字。
		/// </summary>
		public UILabel lab_BuyCarBox_Text;

		/// <summary>
		/// But_退出。
		/// </summary>
		public GameObject but_Exit;

        /// <summary>
        /// But_排行榜。
        /// </summary>
        public GameObject but_RankingList;

        /// <summary>
        /// But_播放广告按钮。
        /// </summary>
        public GameObject but_PlayAd;

        /// <summary>
        /// But_进入车库。
        /// </summary>
        public GameObject but_CarBox;

		/// <summary>
		/// But_后退。
		/// </summary>
		public GameObject but_Back;

		/// <summary>
		/// Pan_获取金币箱面板。
		/// </summary>
		public GameObject pan_GetGoldBox;

		/// <summary>
		/// Pan_购买车辆箱面板。
		/// </summary>
		public GameObject pan_BuyCarBox;

		/// <summary>
		/// Pan_NewBestScore面板。
		/// </summary>
		public GameObject pan_NewBestScore;

		/// <summary>
		/// PlayTween1。
		/// </summary>
		public UIPlayTween ptw_Menu;

		/// <summary>
		/// PlayTween2。
		/// </summary>
		public UIPlayTween ptw_NewBestScore;

		/// <summary>
		/// PlayTween3。
		/// </summary>
		public UIPlayTween ptw_GetGoldBox;

		/// <summary>
		/// PlayTween4。
		/// </summary>
		public UIPlayTween ptw_BuyCarBox;

		public override void Init()
        {
            UIEventListener.Get(this.but_Exit).onPress += this.onExitButtonPressHandler;
            UIEventListener.Get(this.but_RankingList).onPress += this.onRankingListButtonPressHandler;
            UIEventListener.Get(this.but_PlayAd).onPress += this.onPlayAdButtonPressHandler;
			UIEventListener.Get(this.but_CarBox).onPress += this.onCarBoxButtonPressHandler;
			UIEventListener.Get(this.but_Back).onPress += this.onBackButtonPressHandler;

			// resetOnPlay makes each Reset replay these tweens from the start instead of from
			// wherever they stopped.
			this.ptw_Menu.resetOnPlay = true;
			this.ptw_NewBestScore.resetOnPlay = true;
			this.ptw_GetGoldBox.resetOnPlay = true;
			this.ptw_BuyCarBox.resetOnPlay = true;
		}

        public override void Reset()
        {
            // The score comes from the running game mode; this screen only reads it here.
            this.lab_Score.text = BaseGameMode.Instance.score.ToString();
			this.lab_Gold.text = GameLocalDataHelper.Instance.data.gold.ToString();

			// 播放菜单页面动画
			ptw_Menu.Play(true);
			// 判断游戏模式并设置
			gameModeConfig();
			// 刷新广告按钮
			this.ptw_GetGoldBox.Play(true);
			// nextGetGoldBoxTime holds local DateTime ticks. The free gold is available once the
			// current time reaches it, so a stored 0 counts as available at once.
			if (DateTime.Now.Ticks >= GameLocalDataHelper.Instance.data.nextGetGoldBoxTime)
			{
				this.lab_GetGoldBox_Text.text = LanguageHelper.Instance.GetString("FREE GOLD");
				this.but_PlayAd.SetActive(true);
			}
			else
			{
				// Only the Hours and Minutes parts of the remaining time are shown; 90 minutes
				// left reads as 1 hour and 30 minutes, and seconds are dropped.
				var ts = new DateTime(GameLocalDataHelper.Instance.data.nextGetGoldBoxTime) - DateTime.Now;
				this.lab_GetGoldBox_Text.text = LanguageHelper.Instance.GetString("FREE GOLD IN ") + ts.Hours + LanguageHelper.Instance.GetString(" HOURS ") + ts.Minutes + LanguageHelper.Instance.GetString(" MINUTES LATER");
				// The ad button stays hidden until the wait is over.
				this.but_PlayAd.SetActive(false);
			}

			// 刷新购买车辆箱按钮
			if (GameLocalDataHelper.Instance.data.gold >= ConstValue.CARBOX_PRICE)
			{
				// The car-box panel appears, and its tween plays, only when gold is at least
				// CARBOX_PRICE.
				this.lab_BuyCarBox_Text.text = LanguageHelper.Instance.GetString("BUY GIFT");
				this.pan_BuyCarBox.SetActive(true);
				this.ptw_BuyCarBox.Play(true);
			}
			else
			{
				// The panel is hidden without playing its tween.
				this.pan_BuyCarBox.SetActive(false);
			}

			AdsHelper.Instance.RequestBannerView();
			// Saving comes after gameModeConfig, so a best score or best time updated above is
			// written out.
			GameLocalDataHelper.Instance.Save();
        }

        public override void Dispose()
        {
			UIEventListener.Get(this.but_Exit).onPress -= this.onExitButtonPressHandler;
			UIEventListener.Get(this.but_RankingList).onPress -= this.onRankingListButtonPressHandler;
			UIEventListener.Get(this.but_PlayAd).onPress -= this.onPlayAdButtonPressHandler;
			UIEventListener.Get(this.but_CarBox).onPress -= this.onCarBoxButtonPressHandler;
			UIEventListener.Get(this.but_Back).onPress -= this.onBackButtonPressHandler;

			// Removes the banner that Reset requested.
			AdsHelper.Instance.DestroyBannerView();
        }
		#region 私有方法

		private void gameModeConfig()
		{
			// Any mode not listed here leaves the best label, time label and record panel as they
			// were.
			switch (BaseGameMode.SelectGameModeType)
			{
				case GameModeType.EndlessMode: this.configEndlessMode(); break;
				case GameModeType.CollectionMode: this.configCollectionMode(); break;
				case GameModeType.DestroyMode: this.configDestroyMode(); break;
				case GameModeType.OccupyMode: this.configOccupyMode(); break;
			}
		}

		private void configEndlessMode()
        {
			// The label shows the stored best before the comparison below. On a new record, this
			// label still shows the old best while the panel shows the new one.
			this.lab_BestScore.text = "BEST " + GameLocalDataHelper.Instance.data.bestScore.ToString();
			// The time label is left empty here; among these routines, only occupy mode can show a
			// time.
			this.lab_Time.text = string.Empty;
			// The comparison is strict, so matching the best score does not count as a new record.
			if (BaseGameMode.Instance.score > GameLocalDataHelper.Instance.data.bestScore)
			{
				// 如果得分打破记录，则刷新记录
				GameLocalDataHelper.Instance.data.bestScore = BaseGameMode.Instance.score;
				this.lab_NewBestScore_Title.text = LanguageHelper.Instance.GetString("NEW BEST");
				this.lab_NewBestScore_Tips.text = LanguageHelper.Instance.GetString("YOU REALLY TERRIBLE !");
				this.lab_NewBestScore_BestScore.text = GameLocalDataHelper.Instance.data.bestScore.ToString();

				this.pan_NewBestScore.SetActive(true);
				this.ptw_NewBestScore.Play(true);
				gbb.GetSoundManager.PlayEF(GlobalRes.Instance.Sound_NewBestScore, 1.0F, 1.0F);
			}
			else
			{
				this.pan_NewBestScore.SetActive(false);
			}
        }

		private void configCollectionMode()
		{
			// Collection mode works the same way as endless mode, but with its own stored best
			// score.
			this.lab_BestScore.text = "BEST " + GameLocalDataHelper.Instance.data.bestScoreCollectionMode.ToString();
			this.lab_Time.text = string.Empty;
			if (BaseGameMode.Instance.score > GameLocalDataHelper.Instance.data.bestScoreCollectionMode)
			{
				// 如果得分打破记录，则刷新记录
				GameLocalDataHelper.Instance.data.bestScoreCollectionMode = BaseGameMode.Instance.score;
				this.lab_NewBestScore_Title.text = LanguageHelper.Instance.GetString("NEW BEST");
				this.lab_NewBestScore_Tips.text = LanguageHelper.Instance.GetString("YOU REALLY TERRIBLE !");
				this.lab_NewBestScore_BestScore.text = GameLocalDataHelper.Instance.data.bestScoreCollectionMode.ToString();

				this.pan_NewBestScore.SetActive(true);
				this.ptw_NewBestScore.Play(true);
				gbb.GetSoundManager.PlayEF(GlobalRes.Instance.Sound_NewBestScore, 1.0F, 1.0F);
			}
			else
			{
				this.pan_NewBestScore.SetActive(false);
			}
		}

		private void configDestroyMode()
		{
			// Destroy mode follows the same steps, using bestScoreDestroyMode.
			this.lab_BestScore.text = "BEST " + GameLocalDataHelper.Instance.data.bestScoreDestroyMode.ToString();
			this.lab_Time.text = string.Empty;
			if (BaseGameMode.Instance.score > GameLocalDataHelper.Instance.data.bestScoreDestroyMode)
			{
				// 如果得分打破记录，则刷新记录
				GameLocalDataHelper.Instance.data.bestScoreDestroyMode = BaseGameMode.Instance.score;
				this.lab_NewBestScore_Title.text = LanguageHelper.Instance.GetString("NEW BEST");
				this.lab_NewBestScore_Tips.text = LanguageHelper.Instance.GetString("YOU REALLY TERRIBLE !");
				this.lab_NewBestScore_BestScore.text = GameLocalDataHelper.Instance.data.bestScoreDestroyMode.ToString();

				this.pan_NewBestScore.SetActive(true);
				this.ptw_NewBestScore.Play(true);
				gbb.GetSoundManager.PlayEF(GlobalRes.Instance.Sound_NewBestScore, 1.0F, 1.0F);
			}
			else
			{
				this.pan_NewBestScore.SetActive(false);
			}
		}

		private void configOccupyMode()
		{
			// In occupy mode the score record is updated without the panel; the panel depends on
			// finish time instead.
			this.lab_BestScore.text = "BEST " + GameLocalDataHelper.Instance.data.bestScoreOccupyMode;
			if (BaseGameMode.Instance.score > GameLocalDataHelper.Instance.data.bestScoreOccupyMode)
			{
				// 如果得分打破记录，则刷新记录
				GameLocalDataHelper.Instance.data.bestScoreOccupyMode = BaseGameMode.Instance.score;
			}

			var mode = BaseGameMode.Instance.GetGameMode<OccupyMode>();
			if (mode.isSuccessOccupy)
			{
				// gameTime is read as whole seconds and shown as zero-padded mm:ss, so 75 gives
				// "01:15".
				var ts = new TimeSpan(0, 0, BaseGameMode.Instance.gameTime);
				this.lab_Time.text = (ts.Minutes < 10 ? "0" + ts.Minutes : "" + ts.Minutes) + ":" + (ts.Seconds < 10 ? "0" + ts.Seconds : "" + ts.Seconds);

				// A lower time is better. A stored value of 0 or less means there is no record
				// yet, so the first successful occupation sets one; for example, stored 0 and a
				// time of 200 records 200.
				if (BaseGameMode.Instance.gameTime < GameLocalDataHelper.Instance.data.bestTimeOccupyMode || GameLocalDataHelper.Instance.data.bestTimeOccupyMode <= 0)
				{
					// 如果得分打破记录，则刷新记录
					GameLocalDataHelper.Instance.data.bestTimeOccupyMode = BaseGameMode.Instance.gameTime;
					this.lab_NewBestScore_Title.text = LanguageHelper.Instance.GetString("NEW BEST");
					this.lab_NewBestScore_Tips.text = LanguageHelper.Instance.GetString("YOU REALLY TERRIBLE !");
					// The panel shows the formatted time rather than a score.
					this.lab_NewBestScore_BestScore.text = this.lab_Time.text;

					this.pan_NewBestScore.SetActive(true);
					this.ptw_NewBestScore.Play(true);
					gbb.GetSoundManager.PlayEF(GlobalRes.Instance.Sound_NewBestScore, 1.0F, 1.0F);
				}
				else
				{
					this.pan_NewBestScore.SetActive(false);
				}
			}
			else
			{
				// A failed occupation shows no time and no record panel.
				this.lab_Time.text = string.Empty;
				this.pan_NewBestScore.SetActive(false);
			}
		}

		#endregion

		#region 响应方法

		private void onExitButtonPressHandler(GameObject go, bool state)
        {
            // The handler acts on release. It closes this screen before loading a new random
            // scene.
            if (!state)
            {
				gbb.GetUIManager.CloseUIAndClearUIBuffer(this.myGameObject);
				BaseGameMode.LoadRandomScene();
            }
        }

        private void onRankingListButtonPressHandler(GameObject go, bool state)
        {
            if (!state)
            {
				SocialHelper.Instance.ShowLeaderBoard();
            }
        }

        private void onPlayAdButtonPressHandler(GameObject go, bool state)
        {
            if (!state)
            {
				// Looping audio is stopped while the video plays and restarted in the callback,
				// whatever the result.
				LoopAudioManager.Stop();
				AdsHelper.Instance.ShowRewardBasedVideoAd((result, message) =>
				{
					LoopAudioManager.Play();
					if (result)
					{
						// The claim count goes up first. The next wait, in minutes, comes from
						// GetNextIntervalMinute of the new count and is added to the current time.
						GameLocalDataHelper.Instance.data.getGoldBoxNumber = GameLocalDataHelper.Instance.data.getGoldBoxNumber + 1;
						var ts = new TimeSpan(0, ConstValue.GetNextIntervalMinute(GameLocalDataHelper.Instance.data.getGoldBoxNumber), 0);
						GameLocalDataHelper.Instance.data.nextGetGoldBoxTime = DateTime.Now.Ticks + ts.Ticks;
						// This screen is closed and the big gold box is opened. The box's callback
						// reopens UIResult and calls Reset, which works out the countdown again
						// from the new nextGetGoldBoxTime.
						gbb.GetUIManager.CloseUIAndClearUIBuffer(this.myGameObject);
						gbb.GetUIManager.OpenUI("UIGoldBox").GetComponent<UIGoldBox>().Reset(ConstValue.GOLDBOX_NUMBER_BIG, () =>
						{
							gbb.GetUIManager.OpenUI("UIResult").GetComponent<UIResult>().Reset();
						});
					}
					else
					{
						// If the ad fails, the message from the ad helper is shown in an alert,
						// and this screen stays open.
						gbb.GetUIManager.Alert().Show(message, null);
					}
				});
            }
        }

		private void onCarBoxButtonPressHandler(GameObject go, bool state)
		{
			if (!state)
			{
				// Follows the same close-then-reopen pattern as the ad handler, this time through
				// the car box.
				gbb.GetUIManager.CloseUIAndClearUIBuffer(this.myGameObject);
				gbb.GetUIManager.OpenUI("UICarBox").GetComponent<UICarBox>().Reset(() =>
				{
					gbb.GetUIManager.OpenUI("UIResult").GetComponent<UIResult>().Reset();
				});
			}
		}

		private void onBackButtonPressHandler(GameObject go, bool state)
		{
			if (!state)
			{
				// Hides only the record panel; the rest of the menu stays as it is.
				this.pan_NewBestScore.SetActive(false);
			}
		}

		#endregion
	}

}
