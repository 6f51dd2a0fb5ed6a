/*
 * Plays a time-over banner with a sound, then opens the result screen when the banner tween ends.
 * The result screen is filled with the network game's nicknames, scores and team totals. This
 * screen then closes itself and sends the game back to the room.
 */
using Assets.Game.Scripts.Data;
using Assets.Game.Scripts.TNetGame;
using Assets.Game.Scripts.TNetGame.Room;
using UnityEngine;
using ELROREL.Core;

namespace Assets.Game.Scripts.UI.TNetGame {
	[AddComponentMenu("Game/UI/TNetGame/UITNetTimeOver")]
	public class UITNetTimeOver : UIBase {
		public UIPlayTween playTween;
		public UILabel lab_Tips;
		public AudioClip sound_TimeOver;
		
		public override void Init() {
			// resetOnPlay makes each Play start the tween from its beginning.
			playTween.resetOnPlay = true;
			playTween.onFinished.Add(new EventDelegate(onPlayTweenFinishedHandle));
		}
		
		public override void Reset() {
			lab_Tips.text = LanguageHelper.Instance.GetString("TIME OVER!");
			playTween.Play(true);
			gbb.GetSoundManager.PlayEF(sound_TimeOver, 1f, 1f);
		}
		
		public override void Dispose() {
			playTween.onFinished.Clear();
		}
		
		private void onPlayTweenFinishedHandle() {
			gbb.GetUIManager.OpenUI<UITNetResult>("TNetGame/UITNetResult").Reset(
				TNetRoomManager.GameMode,
				TNetGameManager.Nicknames,
				TNetGameManager.Scores,
				TNetGameManager.SelfIndex,
				TNetGameManager.TeamRedScore,
				TNetGameManager.TeamBlueScore,
				TNetRoomPlayer.MyTeamColor
			);
			gbb.GetUIManager.CloseUIAndClearUIBuffer(myGameObject);
			// The return to the room is skipped when no game manager instance remains; the result
			// screen is already open by then.
			if (TNetGameManager.GetInstance() != null) {
				TNetGameManager.GetInstance().BackToRoom();
			}
		}
	}
}
