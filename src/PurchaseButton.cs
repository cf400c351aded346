/*
 * Standalone store button for either a real-money product or an ad-funded free offer, chosen by
 * purchaseType. OnShow refreshes the view and subscribes to the in-app review event and the
 * store's init event, and OnHide must be paired with it to remove both handlers. OnReview sets the
 * price text and decides which of the buy button, success sign and not-available sign is active.
 * TryBuy and OpenRouletteScreen are the tap entry points for the two kinds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PurchaseButton : MonoBehaviour {
    public PurchaseType purchaseType;
    public string purchaseID;
    public string callPlace;
    public UnityEngine.GameObject purchaseBackground;
    public UnityEngine.GameObject purchaseButton;
    public UnityEngine.GameObject successSign;
    public UnityEngine.GameObject notAvailableSign;
    public Text purchasePrice;
    /// <summary>
    /// Product IDs passed to GameStats.PurchaseSuccess to decide whether this item already counts
    /// as bought.
    /// </summary>
    public List<string> purchaseIDForSuccess = new List<string>();

    /// <summary>
    /// Refreshes before subscribing so the view is correct even if no event fires. Each OnShow adds
    /// the handlers again, so a second OnShow without an OnHide makes later events refresh twice.
    /// </summary>
    public void OnShow() {
        this.OnReview();
        InAppHandler.ReviewInformationInAppEvent += OnReview;
        GenericSingletonClass<StoreManager>.Instance.PurchaseInitEvent += Review;
    }

    public void OnHide() {
        InAppHandler.ReviewInformationInAppEvent -= OnReview;
        GenericSingletonClass<StoreManager>.Instance.PurchaseInitEvent -= Review;
    }

    /// <summary>
    /// Handler for the store init event; it refreshes only when the event reports true.
    /// </summary>
    private void Review(bool value) {
        if (value) {
            OnReview();
        }
    }

    public void OnReview() {
        // Money branch: a bought item shows the success sign, and a missing or uninitialized store
        // shows not-available. Otherwise the store price and the buy button show, and the optional
        // background appears only in that buyable state.
        if (purchaseType == PurchaseType.money) {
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
        } else if (purchaseType == PurchaseType.ads) {
            if (GenericSingletonClass<AdsManager>.Instance.IsRewardReady()) {
                this.purchasePrice.text = Localizator.Localize("[free_price]").ToUpper();

                this.purchaseButton.SetActive(true);
                this.successSign.SetActive(false);
                this.notAvailableSign.SetActive(false);
            }else if (GenericSingletonClass<AdsManager>.Instance.isCommercialReady()) {
                this.purchasePrice.text = Localizator.Localize("[free_price]").ToUpper();

                this.purchaseButton.SetActive(true);
                this.successSign.SetActive(false);
                this.notAvailableSign.SetActive(false);
            } else {
                this.purchasePrice.text = string.Empty;
                this.purchaseButton.SetActive(false);
                this.successSign.SetActive(false);
                this.notAvailableSign.SetActive(true);
            }
            if (this.purchaseBackground != null) {
                this.purchaseBackground.SetActive(false);
            }
        }
    }

    public void TryBuy() {
        // Does nothing when gameInfo.paid is set. Otherwise it plays the tap sound. For an item
        // not yet bought, it hands Buy and CallNoInternet to the internet request when the store
        // is initialized, and opens the no-internet panel when the store singleton is missing.
        if (!GameInfoParser.instance.gameInfo.paid) {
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
    }

    private void Buy() {
        Analytics.Menu_Shop_Buy(purchaseID);
        GenericSingletonClass<StoreManager>.Instance.Buy(this.purchaseID, this.callPlace);
    }

    private void CallNoInternet() {
        PanelManager.instance.OpenCooperativePanel(PanelID.NoInternetScreen);
    }

    /// <summary>
    /// With a rewarded ad ready this only logs the analytics event. With only a commercial ad ready
    /// it shows that ad, passing SuccessOpen as the callback.
    /// </summary>
    public void OpenRouletteScreen() {
        if (GenericSingletonClass<AdsManager>.Instance.IsRewardReady()) {
            Analytics.Menu_FreeCoins();
        } else if (GenericSingletonClass<AdsManager>.Instance.isCommercialReady()) {
            Analytics.Menu_FreeCoins();
            GenericSingletonClass<AdsManager>.Instance.ShowAds(null, SuccessOpen);
        } else {
            return;
        }
    }

    /// <summary>
    /// Closes the shop before opening the roulette as a cooperative panel.
    /// </summary>
    private void SuccessOpen() {
        Analytics.Menu_FreeCoins_Turn("true");
        PanelManager.instance.ClosePanel(PanelID.ShopScreen);
        PanelManager.instance.OpenCooperativePanel(PanelID.RouletteScreen);
    }
}
