/*
 * Runs Unity IAP through one object that persists across scene loads: Awake builds the receipt
 * validator and keeps only the first instance, and Start registers every consumable,
 * non-consumable and subscription product with its per-store IDs before initializing purchasing.
 * Callers buy by index into the public generic ID arrays, and BuyProductID remembers the product
 * and place for analytics before starting the store purchase. The store answers through
 * ProcessPurchase or OnPurchaseFailed, which map the product back to an index and raise the static
 * BuyInapp, FailInapp and purchaseDone events and the onProductPurchased UnityEvent.
 * Non-consumable ownership is also saved in PlayerPrefs under "IsPurchased_" plus the generic ID,
 * which the query methods read back.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;


public class UnityIAPShop : MonoBehaviour, IStoreListener {
    /// <summary>
    /// A non-generic subclass is needed for Unity to serialize the Product event and show it in the
    /// Inspector.
    /// </summary>
    [System.Serializable]
    public class UnityPurchaseEvent : UnityEvent<Product> { }

    /// <summary>
    /// Raised after a matched purchase is handled, with false for a consumable and true for a
    /// non-consumable; subscriptions never raise it, and it is null-checked because it has no
    /// default handler.
    /// </summary>
    public static event Action<bool> purchaseDone;
    /// <summary>
    /// Built in Awake from the tangle data and the app identifier, and used in ProcessPurchase to
    /// check Google Play and Apple receipts.
    /// </summary>
    private CrossPlatformValidator validator;

    /// <summary>
    /// Set by the first instance to run Awake; any later instance destroys its own GameObject, so
    /// this keeps referring to the one that survives.
    /// </summary>
    public static UnityIAPShop Instance;

    /// <summary>
    /// The position in this array is the index used by BuyConsumable, GetConsumableData and
    /// BuyInapp, and each per-store consumable array must hold its store ID at the same position.
    /// </summary>
    public static readonly string[] idConsumable = new string[] {
        "small_gold_pack",
        "medium_gold_pack",
		"large_gold_pack",
        "upgrade_points",
		"am",
        "empty-3","empty-4","empty-5","empty-6"
    };
  
    /// <summary>
    /// The position here is the index shared by BuyNonConsumable, IsNonConsumablePurchased and
    /// BuyInapp, and the ID itself forms the PlayerPrefs ownership key.
    /// </summary>
    public static readonly string[] idNonConsumable = new string[] {
        "no_ads",
        "energy",
        "full_pack",
        "traceur1",
        "traceur2",
        "traceur3",
        "traceur4",
        "traceur5",
        "alltraceurs",
        "all_skins",
        "respect_booster",
        "coins_booster",
		"1",
		"offer",
		"dr",
        "n1"

    };

    /// <summary>
    /// Holds one entry, so index 0 is the only index ProcessSubscriptionProduct accepts.
    /// </summary>
    public static readonly string[] idSubscription = new string[] {
        "Subscription #1"
    };

    /// <summary>
    /// Aligned by position with idConsumable: index 0, "small_gold_pack", is registered as "small"
    /// on Google Play. InitBiller adds nothing for a store whose array is shorter than the generic
    /// one at that index.
    /// </summary>
    private readonly string[] idGPConsumable = new string[] {
        "small",
        "medium",
         "large",
        "upgrade",
        "am",
        "empty-3","empty-4","empty-5","empty-6" };
    private readonly string[] idAmazonConsumable = new string[] {
        "com.evdadex.UrbanParkour3D.small",
        "com.evdadex.UrbanParkour3D.medium",
        "com.evdadex.UrbanParkour3D.large",
        "com.evdadex.UrbanParkour3D.upgrade",
		"am",
        "empty-3","empty-4","empty-5","empty-6" };
    private readonly string[] idIOSConsumable = new string[] {
       "mobi.zensaria.ParkourSimulator3Damzmpb.spack",
       "mobi.zensaria.ParkourSimulator3Damzmpb.mpack",
       "mobi.zensaria.ParkourSimulator3Damzmpb.lpack",
       "mobi.zensaria.ParkourSimulator3Damzmpb.pt",
       "mobi.zensaria.ParkourSimulator3Damzmpb.am",
        "empty-3","empty-4","empty-5","empty-6" };

    private readonly string[] idMacConsumable = new string[] {
       "mobi.zensaria.RobotFighting2MinibotBattle3Dinapp.small",
       "mobi.zensaria.RobotFighting2MinibotBattle3Dinapp.med",
        "mobi.zensaria.RobotFighting2MinibotBattle3Dinapp.large",
      "empty-1","empty-2","empty-3","empty-4","empty-5","empty-6" };

    private readonly string[] idWPConsumable = new string[] {
        "com.pridanix.RobotFighting2.mediumpack",
        "com.pridanix.RobotFighting2.largepack",
        "com.pridanix.RobotFighting2.enourmouspack",
        "empty-1","empty-2","empty-3","empty-4","empty-5","empty-6"
    };


    /// <summary>
    /// Aligned by position with idNonConsumable, so reordering one array without the other would
    /// register a store ID under the wrong generic product.
    /// </summary>
    private readonly string[] idGPNonConsumable = new string[] {
        "no_ads",
        "energy",
        "full_pack",
        "traceur1",
        "traceur2",
        "traceur3",
        "traceur4",
        "traceur5",
        "alltraceurs",
        "all_skins",
        "respect",
        "coins_booster",
		"1",
		"offer",
		"dr","n1"};

    private readonly string[] idAmazonNonConsumable = new string[] {
        "com.evdadex.UrbanParkour3D.noads",
        "com.evdadex.UrbanParkour3D.energy",
        "com.evdadex.UrbanParkour3D.full_pack",
        "com.evdadex.UrbanParkour3D.traceur1",
        "com.evdadex.UrbanParkour3D.traceur2",
        "com.evdadex.UrbanParkour3D.traceur3",
        "com.evdadex.UrbanParkour3D.traceur4",
        "com.evdadex.UrbanParkour3D.traceur5",
        "com.evdadex.UrbanParkour3D.alltraceurs",
        "com.evdadex.UrbanParkour3D.skins",
        "com.evdadex.UrbanParkour3D.respect",
        "com.evdadex.UrbanParkour3D.booster",
		"1",
		"offer",
		"dr","n1" };

    private readonly string[] idIOSNonConsumable = new string[] {
        "mobi.zensaria.ParkourSimulator3Damzmpb.noads" ,
        "mobi.zensaria.ParkourSimulator3Damzmpb.energy",
        "mobi.zensaria.ParkourSimulator3Damzmpb.unlimited",
        "mobi.zensaria.ParkourSimulator3Damzmpb.tr1" ,
        "mobi.zensaria.ParkourSimulator3Damzmpb.tr2",
        "mobi.zensaria.ParkourSimulator3Damzmpb.tr3",
        "mobi.zensaria.ParkourSimulator3Damzmpb.tr4",
        "mobi.zensaria.ParkourSimulator3Damzmpb.tr5",
        "mobi.zensaria.ParkourSimulator3Damzmpb.alltraceurs" ,
        "mobi.zensaria.ParkourSimulator3Damzmpb.app",
        "mobi.zensaria.ParkourSimulator3Damzmpb.resp",
        "mobi.zensaria.ParkourSimulator3Damzmpb.coins",
        "mobi.zensaria.ParkourSimulator3Damzmpb.1",
        "mobi.zensaria.ParkourSimulator3Damzmpb.offer",
        "mobi.zensaria.ParkourSimulator3Damzmpb.dr",
		"mobi.zensaria.ParkourSimulator3Damzmpb.n1"};

    private readonly string[] idMacNonConsumable = new string[] {
       "mobi.zensaria.RobotFighting2MinibotBattle3D.removeads" ,
        "empty1",
        "empty2",
        "empty3",
        "empty4",
        "empty5",
        "empty6",
        "empty7",
        "empty8",
        "empty9",
        "empty10",
        "empt11",
        "empty12",
        "empty13",
        "empty14",
        "empty15"
    };

    private readonly string[] idWPNonConsumable = new string[] {
        "com.pridanix.RobotFighting2.noads" ,
        "empty1",
        "empty2",
        "empty3",
        "empty4",
        "empty5",
        "empty6",
        "empty7",
        "empty8",
        "empty9",
        "empty10",
        "empt11",
        "empty12",
        "empty13",
        "empty14",
        "empty15"
    };

    /// <summary>
    /// These three are never assigned and stay null, so InitBiller's null checks skip them and the
    /// subscription gets no Amazon, Google Play or Windows ID.
    /// </summary>
    private readonly string[] idAmazonSubscription;
    private readonly string[] idGPSubscription;
    private readonly string[] idIOSSubscription = new string[] { "com.example.exampleApp.iossubscription1" };
    private readonly string[] idMacSubscription = new string[] { "com.example.exampleApp.macsubscription1" };
    private readonly string[] idWPSubscription;
    /// <summary>
    /// Gates most informational logs; errors and the receipt logs in ProcessPurchase print whatever
    /// its value.
    /// </summary>
    public bool logDebug = false;

    /// <summary>
    /// With disableInAppPurchase set, Start leaves shopPresent false and never initializes, so
    /// IsInitialized stays false and every buy or restore call returns without purchasing.
    /// </summary>
    [Space(50)]
    public bool disableInAppPurchase = false;
    //if init fails, try to reinitialize shop
    public bool reinitOnFail = false;
    private readonly float reinitTime = 10f;

    /// <summary>
    /// Invoked with the product at the end of ProcessPurchase, after the type-specific events, but
    /// not on the path where receipt validation throws.
    /// </summary>
    [Space(50)]
    public UnityPurchaseEvent onProductPurchased;


    #region Fields
    /// <summary>
    /// Set only in OnInitialized; IsInitialized requires both, while the Get*Data methods use
    /// controller without checking it.
    /// </summary>
    private IStoreController controller;
    private IExtensionProvider extensions;

    private bool _shopPresent;
    /// <summary>
    /// True after the store reports success, false after a failed initialization or when purchasing
    /// is disabled.
    /// </summary>
    public bool shopPresent {
        get { return _shopPresent; }
        set { _shopPresent = value; }
    }

    private bool m_IsUnityChannelSelected;
    /// <summary>
    /// True on Android with the Google Play store module selected; ProcessPurchase uses it to
    /// decide whether to validate receipts.
    /// </summary>
    private bool m_IsGooglePlayStoreSelected;
    private bool m_FetchReceiptPayloadOnPurchase;

    /// <summary>
    /// Overwritten by every ProcessPurchase call, so they hold only the latest transaction.
    /// </summary>
    private string m_LastTransationID;
    private string m_LastReceipt;
    #endregion Fields

    #region Events
    /// <summary>
    /// id indexes idConsumable when isConsumable is true, otherwise idNonConsumable.
    /// </summary>
    public delegate void BuyEvent(int id, bool isConsumable);
    /// <summary>
    /// Starts with an empty handler so raising it with no subscribers does not throw.
    /// </summary>
    public static event BuyEvent BuyInapp = delegate (int id, bool isConsumable) { return; };
    public delegate void FailEvent(int id, bool isConsumable);
    /// <summary>
    /// Also preset with an empty handler; OnPurchaseFailed passes the product's position in the
    /// controller's full product list as id.
    /// </summary>
    public static event FailEvent FailInapp = delegate (int id, bool isConsumable) { return; };
    #endregion Events

    #region Purchase Processors
    /// <summary>
    /// Cleared whenever ProcessPurchase runs.
    /// </summary>
    public static bool m_PurchaseInProgress;
    /// <summary>
    /// Written by BuyProductID and read by the analytics calls in ProcessPurchase and
    /// OnPurchaseFailed; each new request overwrites them, so only the latest is tracked.
    /// </summary>
    string currentID;
    string currentPlace;

    /// <summary>
    /// Raises BuyInapp for an index inside idConsumable and logs an error otherwise;
    /// purchaseDone(false) is raised either way.
    /// </summary>
    private void ProcessConsumableProduct(int consumableIndex) {
        if (consumableIndex < idConsumable.Length && consumableIndex >= 0) {
            BuyInapp(consumableIndex, true);
        } else {
            Debug.LogError("Incorrect non-consumable product index! [" + consumableIndex + "]");
        }
        if (purchaseDone != null) purchaseDone(false);
    }

    /// <summary>
    /// Same as the consumable processor but against idNonConsumable, raising purchaseDone(true)
    /// either way.
    /// </summary>
    private void ProcessNonConsumableProduct(int nonConsumableIndex) {

        if (nonConsumableIndex < idNonConsumable.Length && nonConsumableIndex >= 0) {
            BuyInapp(nonConsumableIndex, false);
        } else {
            Debug.LogError("Incorrect non-consumable product index! [" + nonConsumableIndex + "]");
        }




        if (purchaseDone != null) purchaseDone(true);
    }

    /// <summary>
    /// Only logs: index 0 is the single subscription and any other index is an error; no event is
    /// raised.
    /// </summary>
    private void ProcessSubscriptionProduct(int subscriptionIndex) {
        switch (subscriptionIndex) {
            case 0: Debug.Log("Subscription Product #1 unlocked!"); break;
            default:
                Debug.LogError("Incorrect subscription product index! [" + subscriptionIndex + "]"); break;
        }
    }
    #endregion

    #region Instance and Init Methods

    /// <summary>
    /// Reads the store selection and builds the validator, then keeps the first instance across
    /// scene loads and destroys any later copy.
    /// </summary>
    void Awake() {

        var module = StandardPurchasingModule.Instance();
        m_IsGooglePlayStoreSelected = Application.platform == RuntimePlatform.Android &&
                module.androidStore == AndroidStore.GooglePlay;
        // The validator is given this bundle identifier to compare against the receipts it checks.
        string appId = Application.identifier;

        validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), UnityChannelTangle.Data(), appId);

        if (Instance == null) {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        } else
            Destroy(gameObject);
    }

    /// <summary>
    /// Skips setup when purchasing is disabled; otherwise starts the asynchronous store
    /// initialization.
    /// </summary>
    void Start() {
        if (disableInAppPurchase) {
            shopPresent = false;
            return;
        }

        InitBiller();
    }

    /// <summary>
    /// Writes the IsPurchased_ flags set in ProcessPurchase to disk.
    /// </summary>
    private void OnDestroy() {
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Returns early once initialized. For each generic ID it gathers that position's entry from
    /// every per-store array, skipping arrays that are null or too short, and registers the product
    /// with its type; the result arrives in OnInitialized or OnInitializeFailed.
    /// </summary>
    public void InitBiller() {
        if (IsInitialized()) return;
        if (logDebug) Debug.Log("Starting shop initialization");

        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // For example, i = 1 registers "medium_gold_pack" as a consumable, sold as "medium" on
        // Google Play and under position 1 of the other store arrays.
        for (int i = 0; i < idConsumable.Length; i++) {
            IDs ids = new IDs();
            if (idGPConsumable != null && idGPConsumable.Length > i) ids.Add(idGPConsumable[i], GooglePlay.Name);
            if (idIOSConsumable != null && idIOSConsumable.Length > i) ids.Add(idIOSConsumable[i], AppleAppStore.Name);
            if (idMacConsumable != null && idMacConsumable.Length > i) ids.Add(idMacConsumable[i], MacAppStore.Name);
            if (idWPConsumable != null && idWPConsumable.Length > i) ids.Add(idWPConsumable[i], WinRT.Name);
            if (idAmazonConsumable != null && idAmazonConsumable.Length > i) ids.Add(idAmazonConsumable[i], AmazonApps.Name);
            builder.AddProduct(idConsumable[i], ProductType.Consumable, ids);
        }
        for (int i = 0; i < idNonConsumable.Length; i++) {
            IDs ids = new IDs();
            if (idGPNonConsumable != null && idGPNonConsumable.Length > i) ids.Add(idGPNonConsumable[i], GooglePlay.Name);
            if (idIOSNonConsumable != null && idIOSNonConsumable.Length > i) ids.Add(idIOSNonConsumable[i], AppleAppStore.Name);
            if (idMacNonConsumable != null && idMacNonConsumable.Length > i) ids.Add(idMacNonConsumable[i], MacAppStore.Name);
            if (idWPNonConsumable != null && idWPNonConsumable.Length > i) ids.Add(idWPNonConsumable[i], WinRT.Name);
            if (idAmazonNonConsumable != null && idAmazonNonConsumable.Length > i) ids.Add(idAmazonNonConsumable[i], AmazonApps.Name);
            builder.AddProduct(idNonConsumable[i], ProductType.NonConsumable, ids);
        }
        // Only the Apple and Mac subscription arrays are assigned, so only those two stores get an
        // ID here.
        for (int i = 0; i < idSubscription.Length; i++) {
            IDs ids = new IDs();
            if (idGPSubscription != null && idGPSubscription.Length > i) ids.Add(idGPSubscription[i], GooglePlay.Name);
            if (idIOSSubscription != null && idIOSSubscription.Length > i) ids.Add(idIOSSubscription[i], AppleAppStore.Name);
            if (idMacSubscription != null && idMacSubscription.Length > i) ids.Add(idMacSubscription[i], MacAppStore.Name);
            if (idWPSubscription != null && idWPSubscription.Length > i) ids.Add(idWPSubscription[i], WinRT.Name);
            if (idAmazonSubscription != null && idAmazonSubscription.Length > i) ids.Add(idAmazonSubscription[i], AmazonApps.Name);
            builder.AddProduct(idSubscription[i], ProductType.Subscription, ids);
        }

        // Asynchronous; this object receives the outcome as the store listener.
        UnityPurchasing.Initialize(this, builder);
    }
    #endregion Instance and Init Methods

    #region Public Methods
    /// <summary>
    /// Maps the index to its generic ID; an out-of-range index only logs, and only when logDebug is
    /// set.
    /// </summary>
    public void BuyConsumable(int consumableIndex, string place) {
        if (consumableIndex >= 0 && consumableIndex < idConsumable.Length) {
            BuyProductID(idConsumable[consumableIndex], place);
        } else {
            if (logDebug) Debug.Log("Buy Consumable FAIL. Incorrect consumable product index");
        }
    }

    public void BuyNonConsumable(int nonConsumableIndex, string place) {
        if (nonConsumableIndex >= 0 && nonConsumableIndex < idNonConsumable.Length) {
            BuyProductID(idNonConsumable[nonConsumableIndex], place);
        } else {
            if (logDebug) Debug.Log("Buy Non-Consumable FAIL. Incorrect non-consumable product index");
        }
    }

    public void BuySubscription(int subscriptionIndex, string place) {
        if (subscriptionIndex >= 0 && subscriptionIndex < idSubscription.Length) {
            BuyProductID(idSubscription[subscriptionIndex], place);
        } else {
            if (logDebug) Debug.Log("Buy Non-Consumable FAIL. Incorrect non-consumable product index");
        }
    }

    /// <summary>
    /// Starts the purchase only when the controller knows the product and reports it available. Any
    /// exception is caught and logged, so callers never see it, and the outcome comes later through
    /// ProcessPurchase or OnPurchaseFailed.
    /// </summary>
    public void BuyProductID(string productId, string place) {
        try {
            if (IsInitialized()) {
                // Logged before the availability check, so attempts that never start are recorded
                // too.
                Analytics.Purchase_Call(productId, place);
                currentID = productId;
                currentPlace = place;
                Product product = controller.products.WithID(productId);

                if (product != null && product.availableToPurchase) {
                    if (logDebug) Debug.Log("Purchasing product asychronously: " + product.definition.id);
                    controller.InitiatePurchase(product);
                } else {
                    if (logDebug) Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            } else {
                if (logDebug) Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        } catch (Exception e) {
            Debug.LogError("BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }

    // Restore purchases previously made
    public void RestorePurchases() {
        // Only macOS and iOS restore; Unity IAP delivers restored transactions through
        // ProcessPurchase like new purchases, and the callback here only logs.
        Debug.Log("restoreClick");
        // If not initialized then stop
        if (!IsInitialized()) {
            Debug.LogError("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // We are on OSX or iOS So fetch restore
        if (Application.platform == RuntimePlatform.OSXPlayer ||
                Application.platform == RuntimePlatform.IPhonePlayer) {
            if (logDebug) Debug.Log("RestorePurchases started ...");

            var apple = extensions.GetExtension<IAppleExtensions>();
            apple.RestoreTransactions(result => {
                if (logDebug) Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        } else {
            if (logDebug) Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current platform: " + Application.platform);
        }
    }
    #endregion Public Methods

    #region Billing Methods
    /// <summary>
    /// Both references come only from OnInitialized, so this is false until the store has reported
    /// success.
    /// </summary>
    public bool IsInitialized() {
        return controller != null && extensions != null;
    }
    #endregion Billing Methods

    #region IStoreListener
    /// <summary>
    /// Called when Unity IAP is ready to make purchases.
    /// </summary>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
        // Storing both references makes IsInitialized true, which enables buying and restoring.
        this.controller = controller;
        this.extensions = extensions;
        shopPresent = true;

        if (logDebug) Debug.Log("Shop initialization completed");
    }
    /// <summary>
    /// Called when Unity IAP encounters an unrecoverable initialization error.
    /// 
    /// Note that this will not be called if Internet is unavailable; Unity IAP
    /// will attempt initialization until it becomes available.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error) {
        
        // With reinitOnFail, InitBiller is called again at once; IsInitialized is still false, so
        // the whole configuration is rebuilt.
        shopPresent = false;
        if (logDebug) Debug.Log("Shop initialization failed!");
        if (reinitOnFail) InitBiller();
    }

    /// <summary>
    /// Stores the transaction, validates the receipt where supported, then finds the product's
    /// index in the generic array for its type by linear search and raises the events through the
    /// processors. Returning Complete tells Unity IAP the purchase needs no further delivery.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e) {
        Debug.Log("Purchase OK: " + e.purchasedProduct.definition.id);
        Debug.Log("Receipt: " + e.purchasedProduct.receipt);

        m_LastTransationID = e.purchasedProduct.transactionID;
        m_LastReceipt = e.purchasedProduct.receipt;
        m_PurchaseInProgress = false;

        // Platforms outside the check below keep this true and unlock without validation.
        bool validPurchase = true; // Presume valid for platforms with no R.V.

        // Reports the ID and place stored by the last BuyProductID call rather than the delivered
        // product's ID.
        Analytics.Purchase_Success(currentID, currentPlace);

        // Unity IAP's validation logic is only included on these platforms.
        if (m_IsGooglePlayStoreSelected ||
            (m_IsUnityChannelSelected && m_FetchReceiptPayloadOnPurchase) ||
            Application.platform == RuntimePlatform.OSXPlayer ||
            Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.tvOS) {


            try {
                // Throws IAPSecurityException when the receipt fails its checks; the loop below
                // only logs each receipt it contains.
                var result = validator.Validate(e.purchasedProduct.receipt);

                // For informational purposes, we list the receipt(s)
                Debug.Log("Receipt is valid. Contents:");
                Debug.Log("AHFAHGIAGIOAVIA");
                foreach (IPurchaseReceipt productReceipt in result) {
                    Debug.Log(productReceipt.productID);
                    Debug.Log(productReceipt.purchaseDate);
                    Debug.Log(productReceipt.transactionID);
                    GooglePlayReceipt google = productReceipt as GooglePlayReceipt;
                    if (null != google) {
                        Debug.Log(google.purchaseState);
                        Debug.Log(google.purchaseToken);
                    }
                }
            } catch (IAPSecurityException ex) {
                // The invalid receipt still returns Complete, so the transaction is finished
                // without any purchase event or onProductPurchased.
                Debug.Log("Invalid receipt, not unlocking content. " + ex);
                validPurchase = false;
                return PurchaseProcessingResult.Complete;
            }
        }
        // Purchase product
        if (validPurchase) {
            if (logDebug) Debug.Log("ProcessPurchase: " + e.purchasedProduct.definition.type.ToString() + " " + e.purchasedProduct.definition.id);

            // An ID that matches no entry in its type's array raises nothing but still reaches
            // onProductPurchased below.
            if (e.purchasedProduct.definition.type == ProductType.Consumable) {
                for (int i = 0; i < idConsumable.Length; i++) {
                    if (e.purchasedProduct.definition.id.Equals(idConsumable[i])) {
                        if (logDebug) Debug.Log("Purchase recieved: " + e.purchasedProduct.definition.id + " receipt: " + e.purchasedProduct.receipt);
                        ProcessConsumableProduct(i);
                    }
                }
            }
            else if (e.purchasedProduct.definition.type == ProductType.NonConsumable) {
                for (int i = 0; i < idNonConsumable.Length; i++) {
                    if (e.purchasedProduct.definition.id.Equals(idNonConsumable[i])) {
                        if (logDebug) Debug.Log("Purchase recieved: " + e.purchasedProduct.definition.id + " receipt: " + e.purchasedProduct.receipt);
                        // Saved before the processor runs, so handlers calling
                        // IsNonConsumablePurchased already see it; index 0 writes
                        // IsPurchased_no_ads as 1.
                        PlayerPrefs.SetInt("IsPurchased_" + idNonConsumable[i], 1);
                        ProcessNonConsumableProduct(i);
                    }
                }
            }
            else if (e.purchasedProduct.definition.type == ProductType.Subscription) {
                for (int i = 0; i < idSubscription.Length; i++) {
                    if (e.purchasedProduct.definition.id.Equals(idSubscription[i])) {
                        if (logDebug) Debug.Log("Purchase recieved: " + e.purchasedProduct.definition.id + " receipt: " + e.purchasedProduct.receipt);
                        // Writes 0, so the PlayerPrefs half of IsSubscriptionPurchsed stays false
                        // and only the receipt check can report the subscription.
                        PlayerPrefs.SetInt("IsPurchased_" + idSubscription[i], 0);
                        ProcessSubscriptionProduct(i);
                    }
                }
            }
            else Debug.LogError("ProcessPurchase: FAIL. Unrecognized product: " + e.purchasedProduct.definition.id);
        }

        StartCoroutine(ClosePurchaseProgressPopup());
        // Raised for every product type once validation passes, even when no generic ID matched.
        onProductPurchased.Invoke(e.purchasedProduct);
        return PurchaseProcessingResult.Complete;
    }

    private IEnumerator ClosePurchaseProgressPopup() {
        for (int i = 0; i < 30; i++)
            yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Called when a purchase fails.
    /// </summary>
    public void OnPurchaseFailed(Product prod, PurchaseFailureReason p) {
        // Records the failure reason in analytics, then raises FailInapp for consumables and
        // non-consumables only; subscriptions raise nothing.
        if (logDebug) Debug.Log("Purchase failed!");

        

        Analytics.Purchase_Fail(currentID, currentPlace, p.ToString());
        if (prod.definition.type == ProductType.Consumable) {
            // The index found here counts every registered product, not only the consumables, so
            // it is not an idConsumable index.
            Product[] prods = controller.products.all;
            for (int i = 0; i < prods.Length; i++) {
                if (prods[i].definition.id == prod.definition.id) {
                    FailInapp(i, true);
                    break;
                }
            }
        }
        else if (prod.definition.type == ProductType.NonConsumable) {
            Product[] prods = controller.products.all;
            for (int i = 0; i < prods.Length; i++) {
                if (prods[i].definition.id == prod.definition.id) {
                    FailInapp(i, false);
                    break;
                }
            }
        }
       
    }
    #endregion IStoreListener
        #region Products Methods
    /// <summary>
    /// Requires initialization and an in-range index; otherwise controller or the array access
    /// throws.
    /// </summary>
    public Product GetConsumableData(int consumableIndex) {
        return controller.products.WithID(idConsumable[consumableIndex]);
    }
    public Product GetNonConsumableData(int nonConsumableIndex) {
        return controller.products.WithID(idNonConsumable[nonConsumableIndex]);
    }
    /// <summary>
    /// True when the store product has a receipt or the saved flag is 1, so ownership still shows
    /// when the store holds no receipt.
    /// </summary>
    public bool IsNonConsumablePurchased(int nonConsumableIndex) {
        return GetNonConsumableData(nonConsumableIndex).receipt != null || PlayerPrefs.GetInt("IsPurchased_" + idNonConsumable[nonConsumableIndex], 0) == 1;
    }

    public Product GetSubscriptionData(int subscriptionIndex) {
        return controller.products.WithID(idSubscription[subscriptionIndex]);
    }
    /// <summary>
    /// Same test as IsNonConsumablePurchased, using the subscription's ID in the PlayerPrefs key.
    /// </summary>
    public bool IsSubscriptionPurchsed(int subscriptionIndex) {
        return GetSubscriptionData(subscriptionIndex).receipt != null || PlayerPrefs.GetInt("IsPurchased_" + idSubscription[subscriptionIndex], 0) == 1;
    }
    #endregion Products Methods
}
