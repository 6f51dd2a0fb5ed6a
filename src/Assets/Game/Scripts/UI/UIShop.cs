/*
 * Shop screen with a gold tab and a car tab, each holding item widgets that fill themselves from
 * store product data. Reset relabels the tab buttons and refreshes every item. The purchase
 * helper's onUpdate event runs the same item refresh, so prices and owned state follow store
 * changes while the shop is open. SwitchUI resets first and then shows the requested tab. The item
 * widgets start purchases through Buy, which passes the product ID on to the purchase helper.
 */
using Assets.Game.Scripts.Data;
using UnityEngine;
using ELROREL.Core.Manager;

namespace Assets.Game.Scripts.UI
{
  [AddComponentMenu("Game/UI/UIShop")]
  public class UIShop : UIBase
  {
    public UILabel lab_Title;
    public GameObject but_Close;
    public GameObject but_SelectGoldUI;
    public GameObject but_SelectCarUI;
    public GameObject but_RestorePurchase;
    public UIButton uibutton_SelectGoldUI;
    public UIButton uibutton_SelectCarUI;
    public UILabel lab_SelectGoldUI;
    public UILabel lab_SelectCarUI;
    public UILabel lab_RestorePurchase;
    public GameObject arrow_Gold;
    public GameObject arrow_Car;
    public GameObject panel_Gold;
    public GameObject panel_Car;
    /// <summary>
    /// Each entry fills its own labels in its Reset; onUpdateHandler calls all of them.
    /// </summary>
    public UIShopGold[] ui_ShopGolds;
    public UIShopCar[] ui_ShopCars;

    public override void Init()
    {
      UIEventListener.Get(this.but_Close).onPress += this.onCloseButtonPressHandler;
      UIEventListener.Get(this.but_SelectGoldUI).onPress += this.onSelectGoldUIButtonPressHandler;
      UIEventListener.Get(this.but_SelectCarUI).onPress += this.onSelectCarUIButtonPressHandler;
      UIEventListener.Get(this.but_RestorePurchase).onPress += this.onRestorePurchaseButtonPressHandler;
      PurchaseHelper.Instance.onUpdate += this.onUpdateHandler;
    }

    public override void Reset()
    {
      this.lab_Title.text = LanguageHelper.Instance.GetString("SHOP");
      this.lab_SelectGoldUI.text = LanguageHelper.Instance.GetString("GOLD");
      this.lab_SelectCarUI.text = LanguageHelper.Instance.GetString("VEHICLE");
      this.lab_RestorePurchase.text = LanguageHelper.Instance.GetString("RESTORE PURCHASE");
      this.onUpdateHandler();
    }

    public override void Dispose()
    {
      UIEventListener.Get(this.but_Close).onPress -= this.onCloseButtonPressHandler;
      UIEventListener.Get(this.but_SelectGoldUI).onPress -= this.onSelectGoldUIButtonPressHandler;
      UIEventListener.Get(this.but_SelectCarUI).onPress -= this.onSelectCarUIButtonPressHandler;
      UIEventListener.Get(this.but_RestorePurchase).onPress -= this.onRestorePurchaseButtonPressHandler;
      PurchaseHelper.Instance.onUpdate -= this.onUpdateHandler;
    }

    /// <summary>
    /// Resets before switching so labels and items are current whichever tab opens. A type other
    /// than Gold or Car leaves both panels as they were.
    /// </summary>
    public void SwitchUI(UIShopOpenType type)
    {
      this.Reset();
      switch (type)
      {
        case UIShopOpenType.Gold:
          this.openGoldUI();
          break;
        case UIShopOpenType.Car:
          this.openCarUI();
          break;
      }
    }

    /// <summary>
    /// Single entry point the gold and car items use to start a store purchase.
    /// </summary>
    public void Buy(string productID)
    {
      PurchaseHelper.Instance.Purchase(productID);
    }

    private void openGoldUI()
    {
      this.panel_Gold.SetActive(true);
      this.panel_Car.SetActive(false);
      // The active tab's button turns gray and the other turns orange, and the arrow marks the
      // active tab.
      this.uibutton_SelectGoldUI.normalSprite = "but_gray";
      this.uibutton_SelectCarUI.normalSprite = "but_orange";
      this.arrow_Gold.SetActive(true);
      this.arrow_Car.SetActive(false);
    }

    private void openCarUI()
    {
      this.panel_Gold.SetActive(false);
      this.panel_Car.SetActive(true);
      this.uibutton_SelectGoldUI.normalSprite = "but_orange";
      this.uibutton_SelectCarUI.normalSprite = "but_gray";
      this.arrow_Gold.SetActive(false);
      this.arrow_Car.SetActive(true);
    }

    /// <summary>
    /// Runs on Reset and whenever the purchase helper raises onUpdate.
    /// </summary>
    private void onUpdateHandler()
    {
      for (int index = 0; index < this.ui_ShopGolds.Length; ++index)
        this.ui_ShopGolds[index].Reset();
      for (int index = 0; index < this.ui_ShopCars.Length; ++index)
        this.ui_ShopCars[index].Reset();
    }

    private void onSelectGoldUIButtonPressHandler(GameObject go, bool state)
    {
      if (state)
        return;
      this.SwitchUI(UIShopOpenType.Gold);
    }

    private void onSelectCarUIButtonPressHandler(GameObject go, bool state)
    {
      if (state)
        return;
      this.SwitchUI(UIShopOpenType.Car);
    }

    private void onRestorePurchaseButtonPressHandler(GameObject go, bool state)
    {
      if (state)
        return;
      // Asks the purchase helper to restore earlier purchases.
      PurchaseHelper.Instance.RestorePurchase();
    }

    private void onCloseButtonPressHandler(GameObject go, bool state)
    {
      if (state)
        return;
      // Closes only the shop and opens no other screen.
      ELROREL.Core.gbb.GetUIManager.CloseUIAndClearUIBuffer(this.myGameObject);
    }
  }
}
