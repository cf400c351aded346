// Stand-in for Unity IAP (UnityEngine.Purchasing): a billing stand-in that initializes with the configured products and answers every purchase unpaid; only a test's call to UnityPurchasing.TestCompleteNextPurchase() makes the next purchase complete.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum FakeStoreUIMode { Default, StandardUser, DeveloperUser }
    public enum AndroidStore { GooglePlay, AmazonAppStore, UDP, NotSpecified }

    public static class GooglePlay { public const string Name = "GooglePlay"; }
    public static class AppleAppStore { public const string Name = "AppleAppStore"; }
    public static class MacAppStore { public const string Name = "MacAppStore"; }
    public static class WinRT { public const string Name = "WinRT"; }
    public static class AmazonApps { public const string Name = "AmazonApps"; }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
        void InitiatePurchase(string productId);
    }

    public interface IStoreExtension { }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
        void RegisterPurchaseDeferredListener(Action<Product> callback);
    }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static readonly StandardPurchasingModule s_Instance = new StandardPurchasingModule();
        public static StandardPurchasingModule Instance() => s_Instance;
        public FakeStoreUIMode useFakeStoreUIMode { get; set; }
        /// <summary>
        /// Always NotSpecified here, whatever store the build targets.
        /// </summary>
        public AndroidStore androidStore => AndroidStore.NotSpecified;
    }

    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> m_Ids = new Dictionary<string, string>();
        public void Add(string id, params string[] stores) { foreach (var s in stores) m_Ids[s] = id; }
        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => m_Ids.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, string storeSpecificId, ProductType type) { this.id = id; this.storeSpecificId = storeSpecificId; this.type = type; }
        public string id { get; }
        public string storeSpecificId { get; }
        public ProductType type { get; }
    }

    // No store answers, so there is no localized title or price.
    public class ProductMetadata
    {
        public string localizedPriceString => string.Empty;
        public string localizedTitle => string.Empty;
        public string localizedDescription => string.Empty;
    }

    public class Product
    {
        internal Product(ProductDefinition definition) { this.definition = definition; }
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; } = new ProductMetadata();
        /// <summary>
        /// Always true in this stub; in Unity IAP it reflects whether the store returned the
        /// product.
        /// </summary>
        public bool availableToPurchase => true;
        public string receipt { get; internal set; }
        public string transactionID { get; internal set; }
    }

    public class ProductCollection
    {
        readonly Product[] m_Products;
        internal ProductCollection(Product[] products) { m_Products = products; }
        public Product[] all => m_Products;
        public Product WithID(string id) => m_Products.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
        public Product purchasedProduct { get; }
    }

    public class ConfigurationBuilder
    {
        readonly List<ProductDefinition> m_Products = new List<ProductDefinition>();
        ConfigurationBuilder() { }

        /// <summary>
        /// The modules are ignored here, while Unity IAP takes its store setup from them.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();

        public ICollection<ProductDefinition> products => m_Products;

        public ConfigurationBuilder AddProduct(string id, ProductType type) => AddProduct(id, type, null);

        /// <summary>
        /// The storeIDs argument is ignored and each product's store-specific ID is its own id,
        /// where Unity IAP maps store names to the IDs given in storeIDs.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            m_Products.RemoveAll(p => p.id == id);
            m_Products.Add(new ProductDefinition(id, id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        static bool s_CompleteNext;

        // Test API: the next purchase started after this call completes (ProcessPurchase) instead of failing.
        public static void TestCompleteNextPurchase() => s_CompleteNext = true;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.products.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            var store = new LocalStore(listener, builder.products.Select(d => new Product(d)).ToArray());
            // OnInitialized runs before Initialize returns here, whereas Unity IAP calls the
            // listener later, once the store has answered.
            listener.OnInitialized(store, store);
        }

        internal static bool TakeCompleteNext()
        {
            bool complete = s_CompleteNext;
            s_CompleteNext = false;
            return complete;
        }
    }

    sealed class LocalStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        readonly IStoreListener m_Listener;
        readonly HashSet<Product> m_Pending = new HashSet<Product>();
        Product m_InFlight;
        int m_Transactions;

        public LocalStore(IStoreListener listener, Product[] products)
        {
            m_Listener = listener;
            this.products = new ProductCollection(products);
        }

        public ProductCollection products { get; }

        public void InitiatePurchase(string productId)
        {
            var product = products.WithID(productId);
            if (product == null) Debug.LogWarning("Unable to purchase unknown product with id: " + productId);
            else InitiatePurchase(product);
        }

        public void InitiatePurchase(Product product)
        {
            if (product == null) { Debug.LogWarning("Trying to purchase null Product"); return; }
            if (m_InFlight != null || m_Pending.Contains(product))
            {
                IAPUtil.NextFrame(() => m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.ExistingPurchasePending));
                return;
            }
            m_InFlight = product;
            bool complete = UnityPurchasing.TakeCompleteNext();
            IAPUtil.NextFrame(() =>
            {
                m_InFlight = null;
                if (!complete) { m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); return; }
                product.transactionID = "T" + (++m_Transactions);
                product.receipt = "{\"Store\":\"TestStore\",\"TransactionID\":\"" + product.transactionID + "\",\"Payload\":\"\"}";
                if (m_Listener.ProcessPurchase(new PurchaseEventArgs(product)) == PurchaseProcessingResult.Pending)
                    m_Pending.Add(product);
            });
        }

        public T GetExtension<T>() where T : IStoreExtension => this is T ext ? ext : default;

        /// <summary>
        /// Reports success at once and replays no purchases, unlike Unity IAP, whose Apple restore
        /// can call ProcessPurchase for earlier transactions.
        /// </summary>
        public void RestoreTransactions(Action<bool> callback) => callback?.Invoke(true);

        /// <summary>
        /// The callback is ignored, so no purchase is ever reported as deferred.
        /// </summary>
        public void RegisterPurchaseDeferredListener(Action<Product> callback) { }
    }

    // Runs store answers on the next frame, as a store answers asynchronously.
    sealed class IAPUtil : MonoBehaviour
    {
        static IAPUtil s_Instance;
        readonly Queue<Action> m_Actions = new Queue<Action>();

        public static void NextFrame(Action action)
        {
            if (s_Instance == null)
            {
                var go = new GameObject("IAPUtil");
                DontDestroyOnLoad(go);
                s_Instance = go.AddComponent<IAPUtil>();
            }
            s_Instance.m_Actions.Enqueue(action);
        }

        internal override void EngineUpdate()
        {
            int count = m_Actions.Count;
            for (int i = 0; i < count; i++) m_Actions.Dequeue()();
        }
    }
}
