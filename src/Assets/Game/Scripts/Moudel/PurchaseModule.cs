/*
 * Lazily created singleton that reacts to PurchaseHelper events once Regist subscribes it. Log
 * messages are translated and shown as alerts. Completed purchases grant rewards in the local save
 * data and show a reward screen. A consumable adds a fixed gold amount chosen by product id. A
 * non-consumable is mapped from its product id to a CarModel, whose id is added to the owned list
 * once. After either branch, the public onProcessPurchase callback runs so other code can react.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using Assets.Game.Scripts.Data;
using ELROREL.Core;
using Assets.Game.Scripts.Model;
using Assets.Game.Scripts.UI;
using System;

namespace Assets.Game.Scripts.Moudel
{
    public class PurchaseModule
    {
        #region 单例
        private static PurchaseModule _Instance;
        private PurchaseModule()
        {
        }
        public static PurchaseModule Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new PurchaseModule();
                }
                return _Instance;
            }
        }
        #endregion

        public Action onProcessPurchase;

        /// <summary>
        /// Calling Regist twice adds each handler twice, so one purchase event would then grant its
        /// reward twice.
        /// </summary>
        public void Regist()
        {
            PurchaseHelper.Instance.onLog += onLogHandler;
            PurchaseHelper.Instance.onProcessPurchase += onProcessPurchaseHandler;
        }

        private void onLogHandler(string msg)
        {
            // msg is used as a lookup key into LanguageHelper; the translated string, not msg
            // itself, is shown.
            string str = LanguageHelper.Instance.GetString(msg);
            gbb.GetUIManager.Alert().Show(str);
        }

        private void onProcessPurchaseHandler(PurchaseEventArgs args)
        {
            if (args.purchasedProduct.definition.type == ProductType.Consumable)
            {
                if (args.purchasedProduct.definition.id == GlobalRes.Instance.ProductID_Golds_500)
                {
                    GameLocalDataHelper.Instance.data.gold += 500;
                    gbb.GetUIManager.OpenUI<UIGetGold>("UIGetGold").Show("+500");
                }
                else if (args.purchasedProduct.definition.id == GlobalRes.Instance.ProductID_Golds_1000)
                {
                    GameLocalDataHelper.Instance.data.gold += 1000;
                    gbb.GetUIManager.OpenUI<UIGetGold>("UIGetGold").Show("+1000");
                }

                // Save runs for every consumable, including one whose id matches neither gold
                // product, in which case no data has changed.
                GameLocalDataHelper.Instance.Save();
            }
            else if (args.purchasedProduct.definition.type == ProductType.NonConsumable)
            {
                CarModel carModel = GlobalRes.Instance.GetCarModel(args.purchasedProduct.definition.id);
                if (carModel != null)
                {
                    // The Contains check keeps ownedCarIDs free of duplicates when the same car
                    // comes through again; the UIGetCar screen still opens each time.
                    if (!GameLocalDataHelper.Instance.data.ownedCarIDs.Contains(carModel.id))
                    {
                        GameLocalDataHelper.Instance.data.ownedCarIDs.Add(carModel.id);
                        GameLocalDataHelper.Instance.Save();
                    }
                    gbb.GetUIManager.OpenUI<UIGetCar>("UIGetCar").Show(carModel);
                }
            }

            // Runs for every purchase, even one that matched no reward branch.
            if (onProcessPurchase != null)
            {
                onProcessPurchase();
            }
        }
    }
}
