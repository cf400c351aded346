/*
 * Sells in-app products through Unity IAP and reports the results through static events. Awake
 * loads the default product catalog, registers its products and starts asynchronous initialization
 * with this object as listener; OnInitialized or OnInitializeFailed then sets isInitialized and
 * raises PurchaseInitFailEvent with it. Buy starts a purchase and marks it in progress. The store
 * later answers through ProcessPurchase or OnPurchaseFailed, each of which clears that mark, hides
 * the waiting screen, updates ads and analytics and raises its event. Buy, purchasePrice and
 * RestorePurchases use the controller and Apple extension that only OnInitialized sets.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class StoreManager : GenericSingletonClass<StoreManager>, IStoreListener
{
    public delegate void CompletePurchaseDelegate(string idPurchase);
    public static event CompletePurchaseDelegate CompletePurchaseEvent;
    public delegate void FailPurchaseDelegate(string idPurchase, string error);
    public static event FailPurchaseDelegate FailPurchaseEvent;
    public delegate void RestorePurchaseDelegate();
    public static event RestorePurchaseDelegate RestorePurchaseEvent;
    public delegate void PurchaseInProgressDelegate(bool isProgress);
    /// <summary>
    /// Raised with true when Buy starts a purchase and with false when it completes or fails.
    /// </summary>
    public static event PurchaseInProgressDelegate purchaseInProgressEvent;

    public delegate void PurchaseInitFailDelegate(bool fail);
    public static event PurchaseInitFailDelegate PurchaseInitFailEvent;
    /// <summary>
    /// The same event reached through the instance: raised with true once billing is ready, false
    /// when it failed.
    /// </summary>
    public event PurchaseInitFailDelegate PurchaseInitEvent
    {
        add { PurchaseInitFailEvent += value; }
        remove { PurchaseInitFailEvent -= value; }
    }

    public static StoreManager instance;

    ConfigurationBuilder builder;
    public IStoreController m_Controller;
    public IAppleExtensions m_AppleExtensions;
    public bool m_PurchaseInProgress;
    public bool isInitialized;

    public bool isRestorePurchases;

    ProductCatalog catalog;


    /// <summary>
    /// Panel of the latest Buy, reused by the success and failure analytics so the outcome is
    /// reported for the same panel.
    /// </summary>
    string currentPanelID;
    public void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);

        catalog = ProductCatalog.LoadDefaultCatalog();
        var module = StandardPurchasingModule.Instance();
        // This mode only affects Unity's simulated store, as used in the editor.
        module.useFakeStoreUIMode = FakeStoreUIMode.StandardUser;
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(module);
        StoreManager.PopulateConfigurationBuilder(ref builder, catalog);
        // Initialization is asynchronous; its result arrives through OnInitialized or
        // OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// Called by the loading screen on each show; billing is started again only while no store
    /// controller has arrived.
    /// </summary>
    public void Initialize()
    {
        if (m_Controller == null)
        {
            // Running Awake again reloads the catalog and restarts initialization from scratch.
            Awake();
        }
    }

    public string purchasePrice(string purchaseID)
    {
        // Reads the localized price text of a catalog product; it needs a controller from
        // OnInitialized and an ID that the store knows.
        return m_Controller.products.WithID(purchaseID).metadata.localizedPriceString;
    }

    public static void PopulateConfigurationBuilder(ref ConfigurationBuilder builder, ProductCatalog catalog)
    {
        foreach (ProductCatalogItem item in catalog.allProducts)
        {
            // A product without store IDs is added with null IDs, so its catalog ID is used for
            // every store.
            IDs ids = null;
            // only populate store ID if product defines any
            if (item.allStoreIDs.Count > 0)
            {
                ids = new IDs();
                foreach (StoreID storeID in item.allStoreIDs)
                {
                    ids.Add(storeID.id, storeID.store);
                }
            }
            builder.AddProduct(item.id, item.type, ids);
        }
    }

    public void Buy(string purchaseID, string panelID)
    {
        // While a purchase is in progress, later calls return here with no analytics, waiting
        // screen or event.
        if (m_PurchaseInProgress)
            return;

        currentPanelID = panelID;
        Analytics.Purchase_Call(purchaseID, currentPanelID);

        InternetManager.Waiting(true);
        m_Controller.InitiatePurchase(m_Controller.products.WithID(purchaseID));

        m_PurchaseInProgress = true;

        if (purchaseInProgressEvent != null)
            purchaseInProgressEvent(m_PurchaseInProgress);
    }
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_Controller = controller;
        // On Apple platforms we need to handle deferred purchases caused by Apple's Ask to Buy feature.
            // On non-Apple platforms this will have no effect; OnDeferred will never be called.
            m_AppleExtensions = extensions.GetExtension<IAppleExtensions>();
            // A deferred purchase is only logged; the waiting screen and in-progress flag stay as
            // Buy left them.
            m_AppleExtensions.RegisterPurchaseDeferredListener(OnDeferred);
        isInitialized = true;
        if (PurchaseInitFailEvent != null)
            PurchaseInitFailEvent(isInitialized);
        Debug.Log("Initialized OK");
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        Debug.Log("Purchase OK: " + e.purchasedProduct.definition.id);
        Debug.Log("Receipt: " + e.purchasedProduct.receipt);

        // Every completed purchase turns ads off, whatever product was bought.
        AdsManager.instance.DisableAd();

        InternetManager.Waiting(false);

        Analytics.Purchase_Success(e.purchasedProduct.definition.id, currentPanelID);

        m_PurchaseInProgress = false;
        if (purchaseInProgressEvent != null)
            purchaseInProgressEvent(m_PurchaseInProgress);

        if (CompletePurchaseEvent != null)
            CompletePurchaseEvent(e.purchasedProduct.definition.id);
        // Complete tells the store the purchase is finished, so it is not handed to
        // ProcessPurchase again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product item, PurchaseFailureReason r)
    {
        Debug.Log("Purchase failed: " + item.definition.id);
        Debug.Log(r);
        InternetManager.Waiting(false);
        // A failed purchase brings the usual ads back.
        AdsManager.instance.ShowUsualAds();
        m_PurchaseInProgress = false;
        if (purchaseInProgressEvent != null)
            purchaseInProgressEvent(m_PurchaseInProgress);
        if (FailPurchaseEvent != null)
            FailPurchaseEvent(item.definition.id, r.ToString());
        Analytics.Purchase_Fail(item.definition.id, currentPanelID, r.ToString());
    }
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        isInitialized = false;
        if (PurchaseInitFailEvent != null)
            PurchaseInitFailEvent(isInitialized);
        Debug.Log("Billing failed to initialize!");
        // Reasons other than these three get only the general log line above.
        switch (error)
        {
            case InitializationFailureReason.AppNotKnown:
                Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
                break;
            case InitializationFailureReason.PurchasingUnavailable:
                // Ask the user if billing is disabled in device settings.
                Debug.Log("Billing disabled!");
                break;
            case InitializationFailureReason.NoProductsAvailable:
                // Developer configuration error; check product metadata.
                Debug.Log("No products available for purchase!");
                break;
        }
    }

    /// <summary>
    /// Uses the Apple extension that OnInitialized sets; the result comes back through
    /// OnTransactionsRestored.
    /// </summary>
    public void RestorePurchases()
    {
        isRestorePurchases = true;
        InternetManager.Waiting(true);
        // Begin the asynchronous process of restoring purchases.
            m_AppleExtensions.RestoreTransactions(OnTransactionsRestored);

    }

    void OnTransactionsRestored(bool success)
    {
        isRestorePurchases = false;
        InternetManager.Waiting(false);
        // The success flag is not checked, so listeners hear of every finished restore whether or
        // not it worked.
        if(RestorePurchaseEvent!=null)
            RestorePurchaseEvent();
        Debug.Log("Transactions restored.");
    }

    void OnDeferred(Product item)
    {
        Debug.Log("Purchase deferred: " + item.definition.id);
    }
}
