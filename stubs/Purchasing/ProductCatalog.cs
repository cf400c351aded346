// Stand-in for Unity IAP's ProductCatalog: reads the product catalog shipped as StreamingAssets/IAPProductCatalog.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine.Purchasing
{
    public class StoreID
    {
        public StoreID(string store, string id) { this.store = store; this.id = id; }
        public string store;
        public string id;
    }

    public class ProductCatalogItem
    {
        public string id;
        public ProductType type;
        readonly List<StoreID> m_StoreIDs = new List<StoreID>();
        public ICollection<StoreID> allStoreIDs => m_StoreIDs;
    }

    public class ProductCatalog
    {
        public const string FileName = "IAPProductCatalog.json";
        readonly List<ProductCatalogItem> m_Products = new List<ProductCatalogItem>();
        public ICollection<ProductCatalogItem> allProducts => m_Products;

        // An absent file gives an empty catalog, as Unity IAP does without its catalog asset.
        public static ProductCatalog LoadDefaultCatalog()
        {
            var catalog = new ProductCatalog();
            // Unity IAP reads the catalog from a Resources text asset named IAPProductCatalog,
            // while this stub reads a file on disk under the streaming assets folder.
            string path = Path.Combine(Application.streamingAssetsPath, FileName);
            if (!File.Exists(path)) return catalog;
            using (var doc = JsonDocument.Parse(File.ReadAllText(path)))
            {
                if (!doc.RootElement.TryGetProperty("products", out var products)) return catalog;
                foreach (var p in products.EnumerateArray())
                {
                    var item = new ProductCatalogItem { id = p.GetProperty("id").GetString() };
                    if (p.TryGetProperty("type", out var type))
                        item.type = type.ValueKind == JsonValueKind.Number ? (ProductType)type.GetInt32() : Enum.Parse<ProductType>(type.GetString());
                    if (p.TryGetProperty("storeIDs", out var ids))
                        foreach (var s in ids.EnumerateArray())
                            item.allStoreIDs.Add(new StoreID(s.GetProperty("store").GetString(), s.GetProperty("id").GetString()));
                    catalog.m_Products.Add(item);
                }
            }
            return catalog;
        }
    }
}
