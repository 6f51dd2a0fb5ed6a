// Stand-in for Unity IAP's ProductCatalog and IAPConfigurationHelper (catalog = TextAsset Resources/IAPProductCatalog, JSON below).
// {"products":[{"id":"...","type":"Consumable|NonConsumable","title":"...","price":"0.99 USD"}]}; type defaults to Consumable.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace UnityEngine.Purchasing
{
    public class ProductCatalogItem
    {
        public string id;
        public ProductType type;
        /// <summary>
        /// Unity IAP's catalog items have no title or price fields; those sit in localized
        /// descriptions and per-store prices.
        /// </summary>
        public string title;
        public string price;
    }

    public class ProductCatalog
    {
        private readonly List<ProductCatalogItem> _products = new List<ProductCatalogItem>();

        public ICollection<ProductCatalogItem> allProducts { get { return _products; } }

        public static ProductCatalog LoadDefaultCatalog()
        {
            var catalog = new ProductCatalog();
            var asset = Resources.Load<TextAsset>("IAPProductCatalog");
            if (asset == null)
            {
                Debug.LogWarning("ProductCatalog: Resources/IAPProductCatalog not found");
                return catalog;
            }
            using (var doc = JsonDocument.Parse(asset.text))
            {
                foreach (JsonElement p in doc.RootElement.GetProperty("products").EnumerateArray())
                {
                    catalog._products.Add(new ProductCatalogItem
                    {
                        id = p.GetProperty("id").GetString(),
                        type = (ProductType)Enum.Parse(typeof(ProductType), text(p, "type") ?? "Consumable"),
                        title = text(p, "title"),
                        price = text(p, "price")
                    });
                }
            }
            return catalog;
        }

        private static string text(JsonElement e, string key)
        {
            return e.TryGetProperty(key, out JsonElement v) ? v.GetString() : null;
        }
    }

    public static class IAPConfigurationHelper
    {
        public static void PopulateConfigurationBuilder(ref ConfigurationBuilder builder, ProductCatalog catalog)
        {
            foreach (ProductCatalogItem item in catalog.allProducts)
            {
                // Unity IAP's helper instead calls AddProduct with each item's type and store ids.
                builder.items[item.id] = item;
            }
        }
    }
}
