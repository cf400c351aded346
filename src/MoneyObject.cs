/*
 * Shows one real-money store item and starts its purchase. OnReview is reached through the
 * inherited OnShow or its events, and it picks one of three display states from GameStats and the
 * StoreManager singleton. TryBuy sends a tap through an internet check. That check leads either to
 * Buy, which hands the product ID and call place to the StoreManager, or to the no-internet panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class MoneyObject : PurchaseObject {
    public UnityEngine.GameObject purchaseBackground;
    public string purchaseID;
    public string callPlace;
    public List<string> purchaseIDForSuccess = new List<string>();

    /// <summary>
    /// When GameStats.PurchaseSuccess reports purchaseIDForSuccess as bought, the success sign
    /// shows. A missing or uninitialized store shows the not-available sign with an empty price.
    /// Otherwise the store's price and the buy button are shown. The optional background is visible
    /// only in the buyable state.
    /// </summary>
    public override void OnReview() {
        if (!GameStats.PurchaseSuccess(this.purchaseIDForSuccess)) {
            if (GenericSingletonClass<StoreManager>.Instance != null) {
                if (GenericSingletonClass<StoreManager>.Instance.isInitialized) {
                    this.purchasePrice.text = GenericSingletonClass<StoreManager>.Instance.purchasePrice(this.purchaseID);

                    this.purchaseButton.SetActive(true);
                    this.successSign.SetActive(false);
                    this.notAvailableSign.SetActive(false);
                    if (this.purchaseBackground != null) {
                        this.purchaseBackground.SetActive(true);
                    }
                } else {
                    this.purchasePrice.text = string.Empty;
                    this.purchaseButton.SetActive(false);
                    this.successSign.SetActive(false);
                    this.notAvailableSign.SetActive(true);
                    if (this.purchaseBackground != null) {
                        this.purchaseBackground.SetActive(false);
                    }
                }
            } else {
                this.purchasePrice.text = string.Empty;
                this.purchaseButton.SetActive(false);
                this.successSign.SetActive(false);
                this.notAvailableSign.SetActive(true);
                if (this.purchaseBackground != null) {
                    this.purchaseBackground.SetActive(false);
                }
            }
        } else {
            this.purchasePrice.text = string.Empty;
            this.purchaseButton.SetActive(false);
            this.successSign.SetActive(true);
            this.notAvailableSign.SetActive(false);
            if (this.purchaseBackground != null) {
                this.purchaseBackground.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Plays the tap sound first, and the rest is skipped once the item counts as bought. The
    /// internet request is handed Buy and CallNoInternet as its two callbacks, and a missing store
    /// singleton opens the no-internet panel directly.
    /// </summary>
    public void TryBuy() {
        if (AudioManager.Instance) {
            AudioManager.Instance.PlayTap();
        }
        if (!GameStats.PurchaseSuccess(this.purchaseIDForSuccess)) {
            if (GenericSingletonClass<StoreManager>.Instance != null) {
                if (GenericSingletonClass<StoreManager>.Instance.isInitialized) {
                    GenericSingletonClass<InternetManager>.Instance.InternetRequest(Buy, CallNoInternet);
                }
            } else {
                CallNoInternet();
            }
        }
    }

    private void Buy() {
        Analytics.Menu_Shop_Buy(purchaseID);
        GenericSingletonClass<StoreManager>.Instance.Buy(this.purchaseID, this.callPlace);
    }

    private void CallNoInternet() {
        PanelManager.instance.OpenCooperativePanel(PanelID.NoInternetScreen);
    }
}
