/*
 * A gold pack item in the shop that shows its store product's localized title and price and, on
 * release, asks the shop to buy that product.
 */
using Assets.Game.Scripts.Data;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Assets.Game.Scripts.UI
{
  [AddComponentMenu("Game/UI/UIShopGold")]
  public class UIShopGold : UIBase
  {
    public UIShop shop;
    public string productID;
    public UILabel lab_Title;
    public UILabel lab_Price;

    public override void Init()
    {
      UIEventListener.Get(this.myGameObject).onPress += this.onPressHandler;
    }

    public override void Reset()
    {
      Product product = PurchaseHelper.Instance.GetProduct(this.productID);
      // Until the store product is available, the labels keep their previous text.
      if (product == null)
        return;
      this.lab_Title.text = product.metadata.localizedTitle;
      this.lab_Price.text = product.metadata.localizedPriceString;
    }

    public override void Dispose()
    {
      UIEventListener.Get(this.myGameObject).onPress -= this.onPressHandler;
    }

    private void onPressHandler(GameObject go, bool state)
    {
      if (state)
        return;
      this.shop.Buy(this.productID);
    }
  }
}
