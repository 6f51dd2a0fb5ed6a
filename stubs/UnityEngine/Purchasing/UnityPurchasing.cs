// Stand-in for Unity IAP's store front (UnityPurchasing, module, builder, controller, products): every purchase unpaid, every restore false.
// Only a test may set FakeBilling.paid.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing
{
    // Not Unity API: the test switch. When true, InitiatePurchase hands the product to ProcessPurchase as paid. ResetWorld clears it.
    public static class FakeBilling
    {
        public static bool paid;

        static FakeBilling()
        {
            EngineLoop.onResetWorld += () => paid = false;
        }
    }

    /// <summary>
    /// Unity's ProductType also has Subscription; a catalog naming it fails to parse here.
    /// </summary>
    public enum ProductType { Consumable, NonConsumable }
    public enum FakeStoreUIMode { Default }
    public enum PurchaseProcessingResult { Complete }
    public enum InitializationFailureReason { NoProductsAvailable }
    public enum PurchaseFailureReason { ProductUnavailable, PaymentDeclined }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public class StandardPurchasingModule
    {
        public FakeStoreUIMode useFakeStoreUIMode;
        public bool useFakeStoreAlways;

        public static StandardPurchasingModule Instance()
        {
            // A new module on every call here; Unity returns one shared instance.
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly Dictionary<string, ProductCatalogItem> items = new Dictionary<string, ProductCatalogItem>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }
    }

    public class ProductDefinition
    {
        public string id;
        public ProductType type;
    }

    public class ProductMetadata
    {
        public string localizedTitle;
        public string localizedPriceString;
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }

        internal Product(ProductCatalogItem item)
        {
            definition = new ProductDefinition { id = item.id, type = item.type };
            metadata = new ProductMetadata
            {
                localizedTitle = item.title ?? item.id,
                localizedPriceString = item.price ?? ""
            };
        }
    }

    public class ProductCollection
    {
        public Product[] all { get; internal set; }

        public Product WithID(string id)
        {
            return all.FirstOrDefault(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }

        public PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.items.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            // Callbacks run synchronously inside Initialize here; Unity's store reports
            // initialization later.
            var store = new Store(listener, new ProductCollection { all = builder.items.Values.Select(i => new Product(i)).ToArray() });
            listener.OnInitialized(store, store);
        }
    }

    internal class Store : IStoreController, IExtensionProvider, IAppleExtensions
    {
        private readonly IStoreListener _listener;

        public ProductCollection products { get; }

        public Store(IStoreListener listener, ProductCollection products)
        {
            _listener = listener;
            this.products = products;
        }

        public void InitiatePurchase(string productId)
        {
            var product = products.WithID(productId);
            if (product == null)
            {
                _listener.OnPurchaseFailed(null, PurchaseFailureReason.ProductUnavailable);
                return;
            }
            if (!FakeBilling.paid)
            {
                _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            _listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return this is T ext ? ext : default(T);
        }

        // No purchases can be recovered: the answer is always false.
        public void RestoreTransactions(Action<bool> callback)
        {
            callback(false);
        }
    }
}
