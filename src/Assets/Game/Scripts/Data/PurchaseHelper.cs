/*
 * Singleton wrapper around Unity IAP: Init builds a purchasing configuration from the default
 * product catalog and starts initialization, after which Unity calls the IStoreListener methods
 * here. OnInitialized stores the controller and extension provider, and those fields gate
 * Purchase, GetProduct and RestorePurchase. Callers subscribe to onUpdate, fired after
 * initialization and after each processed purchase, to onProcessPurchase to grant content, and to
 * onLog for player-facing error text.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using ELROREL.Core;

namespace Assets.Game.Scripts.Data
{
    public class PurchaseHelper : IStoreListener
    {
        private static PurchaseHelper _Instance;

        public Action onUpdate;
        /// <summary>
        /// Runs synchronously inside ProcessPurchase before the purchase is reported Complete, so
        /// content must be granted here.
        /// </summary>
        public Action<PurchaseEventArgs> onProcessPurchase;
        /// <summary>
        /// Receives messages meant for the player; when unset, those messages are dropped.
        /// </summary>
        public Action<string> onLog;

        public ProductCatalog _catalog;
        public IStoreController _storeController;
        public IExtensionProvider _extensionProvider;

        private PurchaseHelper()
        {

        }

        public static PurchaseHelper Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new PurchaseHelper();
                }
                return _Instance;
            }
        }

        private void log(string content)
        {
            if (onLog != null)
            {
                onLog(content);
            }
        }

        public bool IsInitialized()
        {
            return _storeController != null && _extensionProvider != null;
        }

        /// <summary>
        /// Repeat calls after success return early; a call while initialization is still pending is
        /// not blocked, because the fields are set only in OnInitialized.
        /// </summary>
        public void Init(bool enableFakeStore)
        {
            if (IsInitialized())
            {
                return;
            }

            _catalog = ProductCatalog.LoadDefaultCatalog();
            StandardPurchasingModule module = StandardPurchasingModule.Instance();
            module.useFakeStoreUIMode = FakeStoreUIMode.Default;
            // When true, the fake store replaces the platform store.
            module.useFakeStoreAlways = enableFakeStore;
            
            ConfigurationBuilder builder = ConfigurationBuilder.Instance(module);
            // Registers each catalog product with the builder so Unity IAP knows which products to
            // fetch.
            IAPConfigurationHelper.PopulateConfigurationBuilder(ref builder, _catalog);
            UnityPurchasing.Initialize(this, builder);
        }

        /// <summary>
        /// Linear, case-sensitive search over the local catalog; false before Init has loaded it.
        /// </summary>
        public bool IsCatalogContains(string productID)
        {
            if (_catalog != null)
            {
                foreach (ProductCatalogItem item in _catalog.allProducts)
                {
                    if (item.id == productID)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Null for an empty id or before initialization; otherwise whatever WithID finds.
        /// </summary>
        public Product GetProduct(string productID)
        {
            if (!string.IsNullOrEmpty(productID) && _storeController != null && _storeController.products != null)
            {
                return _storeController.products.WithID(productID);
            }
            return null;
        }

        public void Purchase(string productID)
        {
            if (_storeController != null)
            {
                // Checking the catalog first reports unknown ids through onLog instead of sending
                // them to the store.
                if (IsCatalogContains(productID))
                {
                    _storeController.InitiatePurchase(productID);
                }
                else
                {
                    log("Error: the commodity does not exist");
                }
            }
            else
            {
                log("Error: the transaction system is not initialized");
            }
        }

        public void RestorePurchase()
        {
            if (_extensionProvider != null)
            {
                // Restoring runs only on iPhone and macOS; on other platforms an initialized
                // helper does nothing.
                if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
                {
                    IAppleExtensions apple = _extensionProvider.GetExtension<IAppleExtensions>();
                    if (apple != null)
                    {
                        // Only a failed restore is logged; restored purchases arrive through
                        // ProcessPurchase.
                        apple.RestoreTransactions((result) => {
                            if (!result)
                            {
                                log("Fail to recover, please check the device or account number");
                            }
                        });
                    }
                }
            }
            else
            {
                log("Fail to recover, please check the device or account number");
            }
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            Debuger.Log("[PurchaseHelper]:OnInitialized");
            _storeController = controller;
            _extensionProvider = extensions;
            if (onUpdate != null)
            {
                onUpdate();
            }
        }

        /// <summary>
        /// The failure is only logged; the fields stay null, so later Purchase calls log the
        /// not-initialized error.
        /// </summary>
        public void OnInitializeFailed(InitializationFailureReason reason)
        {
            Debuger.Log("[PurchaseHelper]:OnInitializeFailed Reason:" + reason);
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            Debuger.Log("[PurchaseHelper]:ProcessPurchase " + args.purchasedProduct.definition.id);
            if (onProcessPurchase != null)
            {
                onProcessPurchase(args);
            }
            if (onUpdate != null)
            {
                onUpdate();
            }
            // Complete tells the store the transaction is finished, so it is not delivered again.
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product p, PurchaseFailureReason reason)
        {
            Debuger.Log("[PurchaseHelper]:OnPurchaseFailed Reason:" + reason);
            log(reason.ToString());
        }
    }
}
