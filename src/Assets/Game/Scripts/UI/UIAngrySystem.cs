/*
 * Shows the angry meter and the click-frenzy panel, driven by events from AngrySystem. Reset
 * subscribes three handlers. The value handler sets a target that Update counts up to one unit per
 * frame, holds for a second and then fades the bar. The click handlers report clicks back to
 * AngrySystem and play feedback. The static methods act on the single live instance and return
 * early when none exists.
 */
using Assets.Game.Scripts.Data;
using Assets.Game.Scripts.GameLogicSystem;
using UnityEngine;
using ELROREL.Core;

namespace Assets.Game.Scripts.UI {
	[AddComponentMenu("Game/UI/UIAngrySystem")]
	public class UIAngrySystem : UIBase {
		/// <summary>
		/// Set in Init; the static methods return early while it is null, which Unity's overloaded
		/// comparison also reports for a destroyed instance.
		/// </summary>
		private static UIAngrySystem _Instance;
		
		public ParticleSystem par_Fire;
		public ParticleSystem par_Click;
		public UIPlayTween pt_ClickNumber;
		public UIWidget wid_AngryValueProgressBar;
		public UIProgressBar pb_AngryValueProgressBar;
		public UIProgressBar pb_CountdownProgressBar;
		public UILabel lab_ClickNumber;
		public UILabel lab_Time;
		public UILabel lab_Tips;
		public GameObject but_LeftClick;
		public GameObject but_RightClick;
		public GameObject pan_AngryOperation;
		public AudioSource audio_Background;
		public Transform tran_AngryBox;
		
		/// <summary>
		/// Seconds the angry bar stays fully visible after a value change before it starts fading.
		/// </summary>
		private float _angryValueTimer;
		/// <summary>
		/// Displayed value, stepped by one per frame toward _targetAngryValue, which holds the
		/// latest value from AngrySystem.
		/// </summary>
		private int _currentAngryValue;
		private int _targetAngryValue;
		
		public override void Init() {
			_Instance = this;
			
			pt_ClickNumber.resetOnPlay = true;
			UIEventListener.Get(but_LeftClick).onClick += onLeftRightClickButtonClickHandler;
			UIEventListener.Get(but_RightClick).onClick += onLeftRightClickButtonClickHandler;
			UIEventListener.Get(but_LeftClick).onPress += onLeftRightClickButtonPressHandler;
			UIEventListener.Get(but_RightClick).onPress += onLeftRightClickButtonPressHandler;
		}
		
		public override void Reset() {
			lab_Time.text = LanguageHelper.Instance.GetString("TIME");
			lab_Tips.text = LanguageHelper.Instance.GetString("CRAZY CLICK");
			pan_AngryOperation.SetActive(false);
			audio_Background.Stop();
			
			// The system's handlers are cleared before these three are added.
			AngrySystem.Instance.ClearHandler();
			AngrySystem.Instance.onAngryValueChange += onAngryValueChangeHandler;
			AngrySystem.Instance.onClickNumberChange += onClickNumberChangeHandler;
			AngrySystem.Instance.onClickTimerUpdate += onClickTimerUpdateHandler;
			
			ResetAngryValue();
			ResetAngryOperation();
		}
		
		public override void Dispose() {
			UIEventListener.Get(but_LeftClick).onClick -= onLeftRightClickButtonClickHandler;
			UIEventListener.Get(but_RightClick).onClick -= onLeftRightClickButtonClickHandler;
			UIEventListener.Get(but_LeftClick).onPress -= onLeftRightClickButtonPressHandler;
			UIEventListener.Get(but_RightClick).onPress -= onLeftRightClickButtonPressHandler;
		}
		
		private void Update() {
			if (_currentAngryValue < _targetAngryValue) {
				// One unit per frame, so a target of 30 reached from 0 fills the bar over 30
				// frames.
				_currentAngryValue++;
				pb_AngryValueProgressBar.value = _currentAngryValue / (float)AngrySystem.TOTAL_ANGRY_VALUE;
			} else {
				// Fire plays only once the displayed value reaches exactly the total.
				if (_currentAngryValue == AngrySystem.TOTAL_ANGRY_VALUE && !par_Fire.isPlaying) {
					par_Fire.Play();
				}
				// After the one-second hold, alpha drops by deltaTime each frame, so the bar fades
				// out in about one second.
				if (_angryValueTimer <= 0) {
					if (wid_AngryValueProgressBar.alpha > 0) {
						wid_AngryValueProgressBar.alpha -= Time.deltaTime;
					}
				} else {
					_angryValueTimer -= Time.deltaTime;
				}
			}
		}
		
		private void onAngryValueChangeHandler(int currentAngryValue, int totalAngryValue) {
			// Each change restarts the hold and makes the bar fully visible again.
			_angryValueTimer = 1;
			if (_targetAngryValue != currentAngryValue) {
				_targetAngryValue = currentAngryValue;
			}
			if (wid_AngryValueProgressBar.alpha < 1) {
				wid_AngryValueProgressBar.alpha = 1;
			}
		}
		
		private void onClickNumberChangeHandler(int number) {
			lab_ClickNumber.text = number + "-" + 60 + "[ff0000]HIT[-]";
			pt_ClickNumber.Play(true);
			// Scale grows linearly up to 100 clicks: 50 clicks gives 0.5 * 5 + 1 = 3.5, and 150
			// clicks clamps to 1, giving 6, so scale stays between 1 and 6 for non-negative
			// counts.
			float clickRatio = number / 100f;
			float scale = (clickRatio > 1f ? 1f : clickRatio) * 5f + 1;
			tran_AngryBox.localScale = new Vector3(scale, scale, scale);
		}
		
		private void onClickTimerUpdateHandler(float per) {
			pb_CountdownProgressBar.value = per;
		}
		
		private void onLeftRightClickButtonClickHandler(GameObject go) {
			AngrySystem.Instance.PlusClickNumber();
		}
		
		private void onLeftRightClickButtonPressHandler(GameObject go, bool state) {
			// Feedback runs on press down; the click handler is what raises the counter.
			if (state) {
				if (!par_Click.isPlaying) {
					par_Click.Simulate(0f, true, true);
				}
				gbb.GetSoundManager.PlayEF(GlobalRes.Instance.Sound_Angry_Click, 1f, 1f);
			}
		}
		
		public static void ResetAngryValue() {
			if (_Instance == null) {
				return;
			}
			_Instance.wid_AngryValueProgressBar.alpha = 0f;
			_Instance._angryValueTimer = 0f;
			// Current and target are zeroed together so Update does not animate toward an old
			// target.
			_Instance._currentAngryValue = _Instance._targetAngryValue = 0;
			_Instance.par_Fire.Stop();
		}
		
		public static void ResetAngryOperation() {
			if (_Instance == null) {
				return;
			}
			_Instance.pb_CountdownProgressBar.value = 0f;
			_Instance.tran_AngryBox.localScale = Vector3.one;
			_Instance.par_Click.Stop();
		}
		
		public static void ShowAngryOperation() {
			if (_Instance == null) {
				return;
			}
			_Instance.pan_AngryOperation.SetActive(true);
			_Instance.pb_CountdownProgressBar.value = 0f;
			_Instance.lab_ClickNumber.text = string.Empty;
			_Instance.audio_Background.Play();
			gbb.GetSoundManager.StopEF();
			ResetAngryValue();
			ResetAngryOperation();
		}
		
		public static void HideAngryOperation() {
			if (_Instance == null) {
				return;
			}
			_Instance.pan_AngryOperation.SetActive(false);
			_Instance.audio_Background.Stop();
		}
		
		public static void CreateUIAngrySystem() {
			// Reset is called after opening so the subscriptions and bars are set for this
			// session.
			gbb.GetUIManager.OpenUI("UIAngrySystem").GetComponent<UIAngrySystem>().Reset();
		}
		
		public static void DestroyUIAngrySystem() {
			if (_Instance == null) {
				return;
			}
			gbb.GetUIManager.CloseUIAndClearUIBuffer(_Instance.myGameObject);
		}
	}
}
