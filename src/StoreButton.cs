/*
 * Store button for one product that refreshes whenever it is enabled. OnEnable runs Init, which
 * shows the no-internet marker or the price state and sets a localized name. It then subscribes
 * ReviewEvent to the in-app review event until OnDisable.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StoreButton : MonoBehaviour {
    public string purchaseID;
    public string panelID;
    public Text purchaseNameLabel;
    public Text price;
    public GameObject noInternet;
    public GameObject boughtSuccess;
    public List<string> purchaseIDForSuccess = new List<string>();
    private void OnEnable() {
        Init();
        InAppHandler.ReviewInformationInAppEvent += ReviewEvent;
    }

    private void OnDisable() {
        InAppHandler.ReviewInformationInAppEvent -= ReviewEvent;
    }

    /// <summary>
    /// Products that GameStats.PurchaseSuccess reports as bought clear the price and show the
    /// bought marker; others show the store's price.
    /// </summary>
    private void ReviewEvent() {
        if (!GameStats.PurchaseSuccess(this.purchaseIDForSuccess)) {
            price.text = GenericSingletonClass<StoreManager>.Instance.purchasePrice(purchaseID);
            boughtSuccess.SetActive(false);
        } else {
            price.text = string.Empty;
            boughtSuccess.SetActive(true);
        }
    }

    /// <summary>
    /// Unlike Init, this does not check whether the store is initialized; Buy and CallNoInternet go
    /// straight to the internet request.
    /// </summary>
    public void TryBuy() {
        GenericSingletonClass<InternetManager>.Instance.InternetRequest(Buy, CallNoInternet);
    }

    private void Buy() {
        GenericSingletonClass<StoreManager>.Instance.Buy(purchaseID, panelID);
    }

    /// <summary>
    /// Opens the no-internet screen with OpenPanel rather than as a cooperative panel.
    /// </summary>
    private void CallNoInternet() {
        PanelManager.instance.OpenPanel(PanelID.NoInternetScreen);
    }

    private void Init() {
        if (GenericSingletonClass<StoreManager>.Instance.isInitialized) {
            noInternet.SetActive(false);
            ReviewEvent();
        } else {
            noInternet.SetActive(true);
        }
        if (purchaseNameLabel) {
            // Gold pack labels are left as set. Known booster, skins and no-ads IDs get localized
            // names, with 5 as the upgrade points format argument, and any other ID clears the
            // label.
            if (purchaseID == GameStats.small_gold_packID || purchaseID == GameStats.medium_gold_packID || purchaseID == GameStats.large_gold_packID) {
                //do nothing
            } else if (purchaseID == "respect_booster") {
                purchaseNameLabel.text = Localizator.Localize("[Respect points booster]");
            } else if (purchaseID == "coins_booster") {
                purchaseNameLabel.text = Localizator.Localize("[Coins Booster] ");
            } else if (purchaseID == "upgrade_points") {
                purchaseNameLabel.text = string.Format(Localizator.Localize("[Upgrade Points]"), 5);
            } else if (purchaseID == "all_skins"){
                purchaseNameLabel.text = Localizator.Localize("[all_skins]");
            } else if (purchaseID == GameStats.no_adsID) {
                purchaseNameLabel.text = Localizator.Localize("[removeads]");
            } else {
                purchaseNameLabel.text = string.Empty;
            }
        }
    }
}
