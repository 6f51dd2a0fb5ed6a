/*
 * Sells a random gold-pool car the player does not yet own. Reset shows the main panel and plays
 * the box's "create" animation. Buy checks gold and remaining cars, then plays "open".
 * OnOpenAnimationFinishedHandler picks the car, deducts the price, records ownership and saves. It
 * also spawns a display copy stripped of physics, effects and exhausts, which Update scales up and
 * spins. From the result panel, Continue makes the car the selected one and loads a random scene,
 * while the car-box button resets the screen for another buy.
 */
using System.Collections.Generic;
using Assets.Game.Scripts.Data;
using Assets.Game.Scripts.GameMode;
using Assets.Game.Scripts.Moudel;
using Assets.Game.Scripts.Player;
using UnityEngine;
using ELROREL.Core;
using ELROREL.Core.Manager;

namespace Assets.Game.Scripts.UI {
	[AddComponentMenu("Game/UI/UICarBox")]
	public class UICarBox : UIBase {
		public AudioClip sound_CarBoxOpen;
		public AudioClip sound_CarBoxGetCar;
		
		public Animator ani_CarBox;
		public UILabel lab_Gold;
		public UILabel lab_Price;
		public UILabel lab_CarName;
		public GameObject but_Close;
		public GameObject but_Buy;
		public GameObject but_BuyHide;
		public GameObject but_Get_Continue;
		public GameObject but_Get_CarBox;
		public GameObject but_PlusGold;
		public GameObject pan_Main;
		public GameObject pan_Get;
		public Transform carCenter;
		/// <summary>
		/// Degrees per second around the local Y axis for the displayed car.
		/// </summary>
		public float rotate;
		/// <summary>
		/// Multiplied by deltaTime to give the fraction of the way toward full scale covered each
		/// frame.
		/// </summary>
		public float smoothScale;
		public ParticleSystem eff_Boom;
		public UIPlayTween twe_White;
		
		/// <summary>
		/// Id of the car awarded by the last opening; Continue saves it as the selected car.
		/// </summary>
		private int _currentGetCarId;
		private Controller _currentGetCar;
		public System.Action onCloseHandler;
		
		public override void Init() {
			UIEventListener.Get(but_Close).onPress += onCloseButtonPressHandler;
			UIEventListener.Get(but_Buy).onPress += onBuyButtonPressHandler;
			UIEventListener.Get(but_BuyHide).onPress += onBuyButtonPressHandler;
			UIEventListener.Get(but_Get_Continue).onPress += onContinueButtonPressHandler;
			UIEventListener.Get(but_Get_CarBox).onPress += onCarBoxButtonPressHandler;
			UIEventListener.Get(but_PlusGold).onPress += onPlusGoldButtonPressHandler;
			
			// The gold label refreshes whenever a purchase is processed.
			PurchaseModule.Instance.onProcessPurchase += onUpdateShowGoldHandler;
			
			twe_White.resetOnPlay = true;
		}
		
		public override void Reset() {
			// Removes a car shown by an earlier opening before the box is recreated.
			if (_currentGetCar != null) {
				Destroy(_currentGetCar.myGameObject);
			}
			
			lab_Price.text = ConstValue.CARBOX_PRICE.ToString();
			eff_Boom.Stop();
			pan_Main.SetActive(true);
			pan_Get.SetActive(false);
			ani_CarBox.Play("create");
			onUpdateShowGoldHandler();
		}
		
		public void Reset(System.Action onCloseHandler) {
			Reset();
			if (this.onCloseHandler != null) {
				this.onCloseHandler = null;
			}
			// The earlier callback is dropped first, so only the latest one runs on close.
			this.onCloseHandler += onCloseHandler;
		}
		
		public override void Dispose() {
			UIEventListener.Get(but_Close).onPress -= onCloseButtonPressHandler;
			UIEventListener.Get(but_Buy).onPress -= onBuyButtonPressHandler;
			UIEventListener.Get(but_BuyHide).onPress -= onBuyButtonPressHandler;			
			UIEventListener.Get(but_Get_Continue).onPress -= onContinueButtonPressHandler;
			UIEventListener.Get(but_Get_CarBox).onPress -= onCarBoxButtonPressHandler;
			UIEventListener.Get(but_PlusGold).onPress -= onPlusGoldButtonPressHandler;
			
			PurchaseModule.Instance.onProcessPurchase -= onUpdateShowGoldHandler;
		}
		
		private void Update() {
			if (_currentGetCar != null) {
				if (!Mathf.Approximately(_currentGetCar.myTransform.localScale.x, 1f)) {
					_currentGetCar.myTransform.localScale = Vector3.Slerp(_currentGetCar.myTransform.localScale, Vector3.one, smoothScale * Time.deltaTime);
					// Snaps to exactly 1 once within 0.05; the Approximately check then stops
					// further interpolation.
					if (Mathf.Abs(1f - _currentGetCar.myTransform.localScale.x) < 0.05f) {
						_currentGetCar.myTransform.localScale = Vector3.one;
					}
				}
				_currentGetCar.myTransform.Rotate(new Vector3(0f, rotate * Time.deltaTime, 0f));
			}
		}
		
		private void onUpdateShowGoldHandler() {
			lab_Gold.text = GameLocalDataHelper.Instance.data.gold.ToString();
		}
		
		public void OnOpenAnimationFinishedHandler() {
			gbb.GetSoundManager.PlayEF(sound_CarBoxGetCar, 1f, 1f);
			
			eff_Boom.Play();
			twe_White.Play(true);
			
			// Candidates are pool ids not yet owned; the buy handler starts the open animation
			// only when this list is non-empty.
			List<int> notOwnedCarIds = new List<int>();
			int[] poolCarIds = GlobalRes.Instance.GoldCarPoolModel.ids;
			for (int i = 0; i < poolCarIds.Length; i++) {
				if (!GameLocalDataHelper.Instance.data.ownedCarIDs.Contains(poolCarIds[i])) {
					notOwnedCarIds.Add(poolCarIds[i]);
				}
			}
			
			_currentGetCarId = notOwnedCarIds[Random.Range(0, notOwnedCarIds.Count)];
			
			// Gold is deducted and the car added only when the chosen id is not already owned, and
			// both are saved together.
			if (!GameLocalDataHelper.Instance.data.ownedCarIDs.Contains(_currentGetCarId)) {
				GameLocalDataHelper.Instance.data.gold -= ConstValue.CARBOX_PRICE;
				GameLocalDataHelper.Instance.data.ownedCarIDs.Add(_currentGetCarId);
				GameLocalDataHelper.Instance.Save();
			}
			
			if (_currentGetCar != null) {
				Destroy(_currentGetCar.myGameObject);
			}
			
			_currentGetCar = Instantiate(GlobalRes.Instance.GetCarModel(_currentGetCarId).prefab).GetComponent<Controller>();
			ELROREL.Core.Manager.UIManager.SetGameObjectLayer(_currentGetCar.myTransform, LayerMask.NameToLayer("NGUI"));
			
			// The display copy is kinematic, with no gravity and no collider, so it stays at
			// carCenter.
			_currentGetCar.myRigidbody.useGravity = false;
			_currentGetCar.myRigidbody.isKinematic = true;
			_currentGetCar.GetComponent<Collider>().enabled = false;
			
			Transform collision = _currentGetCar.myTransform.Find("collision");
			if (collision != null) {
				Destroy(collision.gameObject);
			}
			Transform effect = _currentGetCar.myTransform.Find("effect");
			if (effect != null) {
				Destroy(effect.gameObject);
			}
			Destroy(_currentGetCar.myTransform.Find("triggerpoint").gameObject);
			for (int i = 0; i < _currentGetCar.exhausts.Length; i++) {
				Destroy(_currentGetCar.exhausts[i].gameObject);
			}
			// Replaced with an empty array so the controller keeps no references to the destroyed
			// exhaust objects.
			_currentGetCar.exhausts = new ParticleSystem[0];
			
			_currentGetCar.myTransform.parent = carCenter;
			// Starts at zero scale; Update grows it to one and rotates it.
			_currentGetCar.myTransform.localScale = Vector3.zero;
			_currentGetCar.myTransform.localPosition = Vector3.zero;
			_currentGetCar.myTransform.localRotation = Quaternion.Euler(Vector3.zero);
			
			lab_CarName.text = LanguageHelper.Instance.GetString(GlobalRes.Instance.GetCarModel(_currentGetCarId).name_EN);
			pan_Get.SetActive(true);
		}
		
		private void onCloseButtonPressHandler(GameObject go, bool state) {
			if (!state) {
				gbb.GetUIManager.CloseUIAndClearUIBuffer(myGameObject);
				if (onCloseHandler != null) {
					onCloseHandler();
				}
			}
		}
		
		private void onBuyButtonPressHandler(GameObject go, bool state) {
			if (!state) {
				// Gold and remaining unowned cars are both checked before the box opens; the gold
				// is deducted later, when the car is awarded.
				if (GameLocalDataHelper.Instance.data.gold >= ConstValue.CARBOX_PRICE) {
					List<int> notOwnedCarIds = new List<int>();
					int[] poolCarIds = GlobalRes.Instance.GoldCarPoolModel.ids;
					for (int i = 0; i < poolCarIds.Length; i++) {
						if (!GameLocalDataHelper.Instance.data.ownedCarIDs.Contains(poolCarIds[i])) {
							notOwnedCarIds.Add(poolCarIds[i]);
						}
					}
					if (notOwnedCarIds.Count <= 0) {
						gbb.GetUIManager.Alert().Show(LanguageHelper.Instance.GetString("YOU ALREADY HAVE ALL THE GOLD CARS"), null);
					} else {
						pan_Main.SetActive(false);
						ani_CarBox.Play("open");
						gbb.GetSoundManager.PlayEF(sound_CarBoxOpen, 1f, 1f);
					}
				} else {
					gbb.GetUIManager.Alert().Show(LanguageHelper.Instance.GetString("NOT ENOUGH GOLD"), null);
				}
			}
		}
		
		private void onContinueButtonPressHandler(GameObject go, bool state) {
			if (!state) {
				GameLocalDataHelper.Instance.data.selectCarID = _currentGetCarId;
				GameLocalDataHelper.Instance.Save();
				gbb.GetUIManager.CloseUIAndClearUIBuffer(myGameObject);
				// The new car is saved as selected before a random scene is loaded.
				BaseGameMode.LoadRandomScene();
			}
		}
		
		private void onCarBoxButtonPressHandler(GameObject go, bool state) {
			if (!state) {
				// Prepares the screen for another purchase and removes the shown car.
				Reset();
			}
		}
		
		private void onPlusGoldButtonPressHandler(GameObject go, bool state) {
			if (!state) {
				gbb.GetUIManager.OpenUI<UIShop>("UIShop").SwitchUI(UIShopOpenType.Gold);
			}
		}
	}
}
