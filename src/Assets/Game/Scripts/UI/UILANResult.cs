/*
 * Shows the LAN match results. Reset fills a fixed set of label rows with nicknames and scores,
 * puts an arrow on the row that matches the local nickname, shows an interstitial ad and plays a
 * sound. The exit button starts hidden, and Update shows it once three seconds of frame time have
 * passed. Pressing exit stops the host or client connection, loads the "lobby" scene and closes
 * this UI. Init stores the instance in a static field so DestroyUILANResult can close the screen
 * from elsewhere.
 */
namespace Assets.Game.Scripts.UI
{
	using Assets.Game.Scripts.Data;
	using Assets.Game.Scripts.LANGame;
	using Assets.Game.Scripts.Moudel;
	using UnityEngine;
	using UnityEngine.Networking;
	using UnityEngine.SceneManagement;
	using ELROREL.Core;

	/// <summary>
	/// 联机结算UI脚本。
	/// </summary>
	[AddComponentMenu("Game/UI/UILANResult")]
	public class UILANResult : UIBase
	{
		/// <summary>
		/// Set in Init and read by DestroyUILANResult; it is not cleared here.
		/// </summary>
		private static UILANResult _Instance;

		/// <summary>
		/// Lab_高分榜。
		/// </summary>
		public UILabel lab_HighScores;

		/// <summary>
		/// Gam_玩家指示器。
		/// </summary>
		public GameObject[] gam_Arrows;

		/// <summary>
		/// Lab_昵称。
		/// </summary>
		public UILabel[] lab_Nicknames;

		/// <summary>
		/// Lab_得分。
		/// </summary>
		public UILabel[] lab_Scores;

		/// <summary>
		/// But_退出。
		/// </summary>
		public GameObject but_Exit;

		private float _showButtonTimer;

		public override void Init()
		{
			_Instance = this;
			UIEventListener.Get(this.but_Exit).onPress += this.onExitButtonPressHandler;
		}

		public override void Reset()
		{
		}

		/// <summary>
		/// 重设UI。
		/// </summary>
		/// <param name="nicknames">玩家昵称列表。</param>
		/// <param name="scores">每个玩家的得分。</param>
		/// <param name="selfNickname">自己的昵称。</param>
		public void Reset(string[] nicknames, string[] scores, string selfNickname)
		{
			this.lab_HighScores.text = LanguageHelper.Instance.GetString("HighScores");
			this.but_Exit.SetActive(false);
			this._showButtonTimer = 0;

			AdsHelper.Instance.ShowInterstitialAd();

			// All rows are cleared first, so rows past nicknames.Length do not keep text from an
			// earlier result.
			for (int i = 0; i < this.lab_Nicknames.Length; i++)
			{
				this.gam_Arrows[i].SetActive(false);
				this.lab_Nicknames[i].text = string.Empty;
				this.lab_Scores[i].text = string.Empty;
			}

			// nicknames and scores are paired by index. Both scores and the row arrays need at
			// least nicknames.Length entries.
			for (int i = 0; i < nicknames.Length; i++)
			{
				this.lab_Nicknames[i].text = nicknames[i];
				this.lab_Scores[i].text = scores[i];
				// Rows are matched by nickname text, so every row whose name equals selfNickname
				// gets an arrow. selfNickname itself must not be null.
				if (selfNickname.Equals(nicknames[i]))
				{
					this.gam_Arrows[i].SetActive(true);
				}
			}

			gbb.GetSoundManager.PlayEF(GlobalRes.Instance.Sound_NewBestScore, 1.0F, 1.0F);
		}

		public override void Dispose()
		{
			UIEventListener.Get(this.but_Exit).onPress -= this.onExitButtonPressHandler;
		}

		private void Update()
		{
			if (!this.but_Exit.activeSelf)
			{
				// Time.deltaTime is added each frame until the total reaches 3; at 60 fps that is
				// about 180 frames.
				if (this._showButtonTimer >= 3F)
				{
					this.but_Exit.SetActive(true);
				}
				else
				{
					this._showButtonTimer = this._showButtonTimer + Time.deltaTime;
				}
			}
		}

		private void onExitButtonPressHandler(GameObject go, bool state)
		{
			// onPress passes false on release, so the exit happens when the button is let go.
			if (!state)
			{
				LobbyMoudel.IsNeedLoadingPlayExit = false;
				LobbyMoudel.IsNeedRunUILogic = true;

				// 停止连线
				if (NetworkServer.active)
				{
					LANNetwork.Instance.StopHost();
				}
				else
				{
					LANNetwork.Instance.StopClient();
				}

				// 加载大厅
				SceneManager.LoadScene("lobby");

				// 关闭界面
				gbb.GetUIManager.CloseUIAndClearUIBuffer(this.myGameObject);
			}
		}

		public static void DestroyUILANResult()
		{
			// If Init never ran, nothing is registered and the call does nothing.
			if (_Instance == null)
			{
				return;
			}

			gbb.GetUIManager.CloseUIAndClearUIBuffer(_Instance.myGameObject);
		}
	}

}
