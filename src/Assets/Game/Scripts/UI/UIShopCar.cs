/*
 * A single car item in the shop. Reset fills the title and price from the store product tied to
 * the car model's product ID, and disables the item once the car is owned, showing the obtained
 * marker instead. Pressing an unowned car asks the parent shop to buy its product.
 */
using Assets.Game.Scripts.Data;
using Assets.Game.Scripts.Model;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Assets.Game.Scripts.UI
{
  [AddComponentMenu("Game/UI/UIShopCar")]
  public class UIShopCar : UIBase
  {
    public UIShop shop;
    /// <summary>
    /// Car model ID this item sells, also checked against ownedCarIDs.
    /// </summary>
    public int id;
    public UILabel lab_Title;
    public UILabel lab_Price;
    public UILabel lab_Get;
    public GameObject gam_Get;
    public UIButton myUIButton;

    public override void Init()
    {
      UIEventListener.Get(this.myGameObject).onPress += this.onPressHandler;
    }

    public override void Reset()
    {
      this.lab_Get.text = LanguageHelper.Instance.GetString("GET");
      CarModel carModel = GlobalRes.Instance.GetCarModel(this.id);
      // If the model or the product is missing, the title and price labels keep their old text.
      if (carModel != null)
      {
        Product product = PurchaseHelper.Instance.GetProduct(carModel.productID);
        if (product != null)
        {
          this.lab_Title.text = product.metadata.localizedTitle;
          this.lab_Price.text = product.metadata.localizedPriceString;
        }
      }
      this.myUIButton.isEnabled = !GameLocalDataHelper.Instance.data.ownedCarIDs.Contains(this.id);
      // The obtained marker shows exactly when the button is disabled, which is when the car is
      // owned.
      this.gam_Get.SetActive(!this.myUIButton.isEnabled);
    }

    public override void Dispose()
    {
      UIEventListener.Get(this.myGameObject).onPress -= this.onPressHandler;
    }

    private void onPressHandler(GameObject go, bool state)
    {
      if (state)
        return;
      // Ownership is checked again at press time, so an owned car shows an alert instead of
      // starting a purchase.
      if (GameLocalDataHelper.Instance.data.ownedCarIDs.Contains(this.id))
      {
        ELROREL.Core.gbb.GetUIManager.Alert().Show("You already have this car", null);
      }
      else
      {
        CarModel carModel = GlobalRes.Instance.GetCarModel(this.id);
        if (carModel == null)
          return;
        this.shop.Buy(carModel.productID);
      }
    }
  }
}
