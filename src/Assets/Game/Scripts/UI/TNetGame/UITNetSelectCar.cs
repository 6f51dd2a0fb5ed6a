/*
 * Lets the player browse cars in a 3D scroll view, pick one and edit their nickname before
 * returning to the network room. Reset builds a new scroll view from the prefab and subscribes to
 * its selection events. The selection is kept in _currentSelectCarID and is written to the saved
 * local data only when Confirm is pressed. The room is then notified and reactivated. A submitted
 * nickname is checked and saved, and is also synced through the lobby manager.
 */
using Assets.Game.Scripts.Data;
using Assets.Game.Scripts.GameMode;
using Assets.Game.Scripts.Player;
using Assets.Game.Scripts.TNetGame;
using Assets.Game.Scripts.TNetGame.Room;
using UnityEngine;
using ELROREL.Core;

namespace Assets.Game.Scripts.UI.TNetGame {
	[AddComponentMenu("Game/UI/TNetGame/UITNetSelectCar")]
	public class UITNetSelectCar : UIBase {
		/// <summary>
		/// Room screen that is reactivated when this screen closes; while null, closing only closes
		/// this UI.
		/// </summary>
		public UITNetRoom uiRoom;
		
		public GameObject prefab_ScrollView3D;
		public UILabel lab_Nickname;
		public UILabel lab_CarName;
		public UILabel lab_Tips;
		public UIInput input_Nickname;
		public GameObject but_Close;
		public GameObject but_Confirm;
		public UIButton uibut_Confirm;
		public GameObject sprite_Lock;
		
		/// <summary>
		/// Car id currently highlighted in the scroll view; it reaches the saved data only on
		/// confirm.
		/// </summary>
		private int _currentSelectCarID;
		private ScrollView3D _scrollView3D;
		
		public override void Init() {
			UIEventListener.Get(but_Close).onPress += onCloseButtonPressHandler;
			UIEventListener.Get(but_Confirm).onPress += onConfirmButtonPressHandler;
			input_Nickname.onSubmit.Add(new EventDelegate(onInputNicknameSubmitHandler));
		}
		
		public override void Reset() {
			lab_Nickname.text = LanguageHelper.Instance.GetString("NICKNAME");
			// Shows owned cars over the total model count, so 3 owned of 10 models gives "3/10".
			lab_Tips.text = GameLocalDataHelper.Instance.data.ownedCarIDs.Count + "/" + GlobalRes.Instance.CarModels.Length;
			
			input_Nickname.value = GameLocalDataHelper.Instance.data.nickname;
			_currentSelectCarID = GameLocalDataHelper.Instance.data.selectCarID;
			
			// Each Reset replaces the scroll view with a fresh instance from the prefab, so only
			// one exists and its selection handler is subscribed once.
			destroyScrollView3D();
			_scrollView3D = Instantiate(prefab_ScrollView3D).GetComponent<ScrollView3D>();
			_scrollView3D.Reset(_currentSelectCarID);
			_scrollView3D.onChangeSelectIdHandler += onChangeSelectIDHandler;
			// Called directly with the saved id and unlocked set to true, so the name, lock sprite
			// and confirm button match the first selection before any scrolling.
			onChangeSelectIDHandler(_currentSelectCarID, true);
		}
		
		public void Reset(UITNetRoom uiRoom) {
			Reset();
			// uiRoom is assigned after the base Reset, which does not read it.
			this.uiRoom = uiRoom;
		}
		
		public override void Dispose() {
			UIEventListener.Get(but_Close).onPress -= onCloseButtonPressHandler;
			UIEventListener.Get(but_Confirm).onPress -= onConfirmButtonPressHandler;
			input_Nickname.onSubmit.Clear();
			destroyScrollView3D();
		}
		
		private void destroyScrollView3D() {
			if (_scrollView3D != null) {
				Destroy(_scrollView3D.myGameObject);
			}
		}
		
		private void onChangeSelectIDHandler(int selectCarID, bool isUnLock) {
			if (_currentSelectCarID != selectCarID) {
				_currentSelectCarID = selectCarID;
			}
			
			// Ids that are not car models show the localized RANDOM label instead of a car name.
			if (GlobalRes.Instance.CarModelContains(selectCarID)) {
				lab_CarName.text = LanguageHelper.Instance.GetString(GlobalRes.Instance.GetCarModel(selectCarID).name_EN);
			} else {
				lab_CarName.text = LanguageHelper.Instance.GetString("RANDOM");
			}
			
			lab_CarName.color = isUnLock ? Color.white : Color.gray;
			sprite_Lock.SetActive(!isUnLock);
			// Locked cars can be browsed, but the confirm button is disabled for them.
			uibut_Confirm.isEnabled = isUnLock;
		}
		
		private void onCloseButtonPressHandler(GameObject go, bool state) {
			// Press handlers act on release, when state is false.
			if (!state) {
				gbb.GetUIManager.CloseUIAndClearUIBuffer(myGameObject);
				if (uiRoom != null) {
					uiRoom.myGameObject.SetActive(true);
				}
			}
		}
		
		private void onConfirmButtonPressHandler(GameObject go, bool state) {
			if (!state) {
				// Saving and the room update happen only when the selection differs from the
				// stored one; the screen closes either way.
				if (_currentSelectCarID != GameLocalDataHelper.Instance.data.selectCarID) {
					GameLocalDataHelper.Instance.data.selectCarID = _currentSelectCarID;
					GameLocalDataHelper.Instance.Save();
					if (uiRoom != null && uiRoom.room != null) {
						// The room gets the id read back through BaseGameMode.GetSelectCarID,
						// after the save.
						uiRoom.room.SetMineRoomPlayerData(BaseGameMode.GetSelectCarID());
					}
				}
				gbb.GetUIManager.CloseUIAndClearUIBuffer(myGameObject);
				if (uiRoom != null) {
					uiRoom.myGameObject.SetActive(true);
				}
			}
		}
		
		private void onInputNicknameSubmitHandler() {
			if (string.IsNullOrEmpty(input_Nickname.value)) {
				gbb.GetUIManager.Alert().Show(LanguageHelper.Instance.GetString("NICKNAME CAN NOT BE EMPTY"), null);
			} else if (input_Nickname.value.Contains(" ")) {
				gbb.GetUIManager.Alert().Show(LanguageHelper.Instance.GetString("NICKNAME CAN NOT CONTAIN SPACES"), null);
			} else if (BadWordFilterHelper.Instance.IsContainsBadWord(input_Nickname.value)) {
				gbb.GetUIManager.Alert().Show(LanguageHelper.Instance.GetString("BAD WORD"), null);
			} else {
				GameLocalDataHelper.Instance.data.nickname = input_Nickname.value;
				GameLocalDataHelper.Instance.Save();
				TNetLobbyManager.SyncTNetPlayerNameAndServerName();
			}
			// Runs for accepted and rejected input alike, so a rejected name such as "a b" is
			// replaced in the field by the stored nickname.
			input_Nickname.value = GameLocalDataHelper.Instance.data.nickname;
		}
	}
}
