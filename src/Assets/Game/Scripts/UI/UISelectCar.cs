/*
 * Drives the car-selection screen. Reset reads the saved car, the owned count and the gold, builds
 * a fresh 3D scroll view from its prefab, and subscribes to its selection changes; each change
 * updates the name label, the lock sprite and the confirm button. Init wires the four buttons and
 * purchase notifications, and Dispose unhooks them and destroys the scroll view, so Init must come
 * before Reset. A finished purchase just reruns Reset. Confirm only saves the choice and loads a
 * random scene when the selection differs from the saved car; otherwise it returns to the start
 * screen.
 */
using Assets.Game.Scripts.Data;
using Assets.Game.Scripts.GameMode;
using Assets.Game.Scripts.Moudel;
using UnityEngine;
using ELROREL.Core.Manager;

namespace Assets.Game.Scripts.UI
{
  [AddComponentMenu("Game/UI/UISelectCar")]
  public class UISelectCar : UIBase
  {
    public GameObject prefab_ScrollView3D;
    /// <summary>
    /// Created from prefab_ScrollView3D on every Reset, after the previous instance's GameObject is
    /// destroyed.
    /// </summary>
    private ScrollView3D _scrollView3D;
    public UILabel lab_CarName;
    public UILabel lab_Tips;
    public GameObject but_Close;
    public GameObject but_CarBox;
    public GameObject but_Confirm;
    public GameObject but_Shop;
    public UIButton uibut_Confirm;
    public GameObject spr_Lock;
    public GameObject eff_CarBox;
    /// <summary>
    /// Car ID currently highlighted in the scroll view. It can differ from the saved selectCarID
    /// until Confirm writes it.
    /// </summary>
    private int _currentSelectCarID;

    public override void Init()
    {
      UIEventListener.Get(this.but_Close).onPress += this.onCloseButtonPressHandler;
      UIEventListener.Get(this.but_CarBox).onPress += this.onCarBoxButtonPressHandler;
      UIEventListener.Get(this.but_Confirm).onPress += this.onConfirmButtonPressHandler;
      UIEventListener.Get(this.but_Shop).onPress += this.onShopButtonPressHandler;
      PurchaseModule.Instance.onProcessPurchase += this.onProcessPurchaseHandler;
    }

    public override void Reset()
    {
      this._currentSelectCarID = GameLocalDataHelper.Instance.data.selectCarID;
      // Shows owned over total, e.g. 3 owned cars and 10 car models gives "3/10".
      this.lab_Tips.text = GameLocalDataHelper.Instance.data.ownedCarIDs.Count.ToString() + "/" + GlobalRes.Instance.CarModels.Length;
      // The car box effect is lit only while gold covers the car box price.
      this.eff_CarBox.SetActive(GameLocalDataHelper.Instance.data.gold >= ConstValue.CARBOX_PRICE);
      // Reset also runs after each purchase, so the old scroll view is destroyed first to keep
      // instances from stacking in the scene.
      this.destroyScrollView3D();
      this._scrollView3D = UnityEngine.Object.Instantiate<GameObject>(this.prefab_ScrollView3D).GetComponent<ScrollView3D>();
      this._scrollView3D.Reset(this._currentSelectCarID);
      this._scrollView3D.onChangeSelectIdHandler += this.onChangeSelectHandler;
      // Applies the saved car once by hand, passing unlocked as true, so the labels are right
      // before the scroll view raises any change.
      this.onChangeSelectHandler(this._currentSelectCarID, true);
    }

    public override void Dispose()
    {
      UIEventListener.Get(this.but_Close).onPress -= this.onCloseButtonPressHandler;
      UIEventListener.Get(this.but_CarBox).onPress -= this.onCarBoxButtonPressHandler;
      UIEventListener.Get(this.but_Confirm).onPress -= this.onConfirmButtonPressHandler;
      UIEventListener.Get(this.but_Shop).onPress -= this.onShopButtonPressHandler;
      PurchaseModule.Instance.onProcessPurchase -= this.onProcessPurchaseHandler;
      this.destroyScrollView3D();
    }

    private void destroyScrollView3D()
    {
      if (this._scrollView3D == null)
        return;
      UnityEngine.Object.Destroy(this._scrollView3D.myGameObject);
    }

    private void onChangeSelectHandler(int selectCarID, bool isUnLock)
    {
      if (selectCarID != this._currentSelectCarID)
        this._currentSelectCarID = selectCarID;
      // An ID with no car model, such as the random choice, falls back to the RANDOM label.
      if (GlobalRes.Instance.CarModelContains(selectCarID))
        this.lab_CarName.text = LanguageHelper.Instance.GetString(GlobalRes.Instance.GetCarModel(selectCarID).name_EN);
      else
        this.lab_CarName.text = LanguageHelper.Instance.GetString("RANDOM");
      // A locked car shows the lock sprite and a gray name, and its confirm button is disabled.
      this.spr_Lock.SetActive(!isUnLock);
      this.uibut_Confirm.isEnabled = isUnLock;
      this.lab_CarName.color = isUnLock ? Color.white : Color.gray;
    }

    private void onProcessPurchaseHandler()
    {
      this.Reset();
    }

    private void onCloseButtonPressHandler(GameObject go, bool state)
    {
      // onPress passes true on press and false on release, so each handler here acts only on
      // release.
      if (state)
        return;
      ELROREL.Core.gbb.GetUIManager.CloseUIAndClearUIBuffer(this.myGameObject);
      ELROREL.Core.gbb.GetUIManager.OpenUI("UIStart").GetComponent<UIStart>().Reset();
    }

    private void onCarBoxButtonPressHandler(GameObject go, bool state)
    {
      if (state)
        return;
      ELROREL.Core.gbb.GetUIManager.CloseUIAndClearUIBuffer(this.myGameObject);
      // The car box screen gets a callback that reopens and resets this screen, so leaving the box
      // comes back here with fresh counts.
      ELROREL.Core.gbb.GetUIManager.OpenUI("UICarBox").GetComponent<UICarBox>().Reset(() => ELROREL.Core.gbb.GetUIManager.OpenUI("UISelectCar").GetComponent<UISelectCar>().Reset());
    }

    private void onConfirmButtonPressHandler(GameObject go, bool state)
    {
      if (state)
        return;
      ELROREL.Core.gbb.GetUIManager.CloseUIAndClearUIBuffer(this.myGameObject);
      // An unchanged choice needs no reload, so it goes straight back to the start screen.
      if (this._currentSelectCarID == GameLocalDataHelper.Instance.data.selectCarID)
      {
        ELROREL.Core.gbb.GetUIManager.OpenUI("UIStart").GetComponent<UIStart>().Reset();
      }
      else
      {
        GameLocalDataHelper.Instance.data.selectCarID = this._currentSelectCarID;
        // The new car ID is saved before the random scene load starts.
        GameLocalDataHelper.Instance.Save();
        BaseGameMode.LoadRandomScene();
      }
    }

    private void onShopButtonPressHandler(GameObject go, bool state)
    {
      if (state)
        return;
      // Opens the shop over this screen without closing it, on the car tab.
      ELROREL.Core.gbb.GetUIManager.OpenUI<UIShop>("UIShop").SwitchUI(UIShopOpenType.Car);
    }
  }
}
