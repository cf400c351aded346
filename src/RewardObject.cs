/*
 * Store item that opens the roulette screen after an ad. OnReview shows the free price when an ad
 * is ready, and OpenRouletteScreen plays that ad with SuccessOpen as its callback.
 */
using System;
using UnityEngine.UI;
using UnityEngine;

public class RewardObject : PurchaseObject {
    public override void OnReview() {
        // A nonzero VIP purchase count always shows not-available. Otherwise a ready rewarded or
        // commercial ad shows the localized free price.
        if (GameStats.GetBoughtPurchase(GameStats.VipID) == 0) {
            if (GenericSingletonClass<AdsManager>.Instance.IsRewardReady()) {
                this.purchasePrice.text = Localizator.Localize("[free_price]").ToUpper();

                this.purchaseButton.SetActive(true);
                this.successSign.SetActive(false);
                this.notAvailableSign.SetActive(false);
            } else if (GenericSingletonClass<AdsManager>.Instance.isCommercialReady()) {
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
        } else {
            this.purchasePrice.text = string.Empty;
            this.purchaseButton.SetActive(false);
            this.successSign.SetActive(false);
            this.notAvailableSign.SetActive(true);
        }
    }

    /// <summary>
    /// Prefers a rewarded ad, passing the roulette panel name and SuccessOpen, and falls back to a
    /// commercial ad. With neither ready, nothing happens.
    /// </summary>
    public void OpenRouletteScreen() {
        if (GenericSingletonClass<AdsManager>.Instance.IsRewardReady()) {
            Analytics.Menu_FreeCoins();
            GenericSingletonClass<AdsManager>.Instance.ShowReward(PanelID.RouletteScreen.ToString(), null, SuccessOpen, null);
        } else if (GenericSingletonClass<AdsManager>.Instance.isCommercialReady()) {
            Analytics.Menu_FreeCoins();
            GenericSingletonClass<AdsManager>.Instance.ShowAds(null, SuccessOpen);
        } else {
            return;
        }
    }

    /// <summary>
    /// Logs the turn, closes the shop, then opens the roulette.
    /// </summary>
    private void SuccessOpen() {
        Analytics.Menu_FreeCoins_Turn("true");
        PanelManager.instance.ClosePanel(PanelID.ShopScreen);
        PanelManager.instance.OpenCooperativePanel(PanelID.RouletteScreen);
    }
}
