/*
 * Store item that trades respect points for extra banner time. OnReview fills the duration label
 * and the price from BalancerManager's adsSettings. TryBuy spends respect directly, sends the
 * player to the shop, or opens the no-internet panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RespectObject : PurchaseObject {
    public UnityEngine.UI.Text respectText;
    public List<string> purchaseIDForSuccess = new List<string>();

    public override void OnReview() {
        // adsTimeFromBought is read as seconds, and only the Minutes component is shown: 5400
        // seconds gives 1:30:00, so # becomes 30.
        TimeSpan forbiddenTimeSpan = TimeSpan.FromSeconds(GenericSingletonClass<BalancerManager>.Instance.adsSettings.adsTimeFromBought);
        string text = Localizator.Localize("[OnXminute]");
        text = text.Replace("#", string.Empty + forbiddenTimeSpan.Minutes);
        respectText.text = text;
        if (!GameStats.PurchaseSuccess(this.purchaseIDForSuccess)) {
            purchasePrice.text = "respect " + GenericSingletonClass<BalancerManager>.Instance.adsSettings.adsRespectPrice;
            purchaseButton.SetActive(true);
            successSign.SetActive(false);
            notAvailableSign.SetActive(false);
        } else {
            purchasePrice.text = string.Empty;
            purchaseButton.SetActive(false);
            successSign.SetActive(true);
            notAvailableSign.SetActive(false);
        }
    }

    /// <summary>
    /// Skipped entirely when gameInfo.paid is set, and the analytics event is logged before the
    /// bought check. Enough respect (e.g. 120 against a price of 100) buys at once. Too little
    /// opens the shop if the store is initialized, otherwise the no-internet panel.
    /// </summary>
    public void TryBuy() {
        if (!GameInfoParser.instance.gameInfo.paid) {
            Analytics.BuyAdsForRespect();
            if (AudioManager.Instance) {
                AudioManager.Instance.PlayTap();
            }
            if (!GameStats.PurchaseSuccess(this.purchaseIDForSuccess)) {
                if (GameStats.GetRespect() >= GenericSingletonClass<BalancerManager>.Instance.adsSettings.adsRespectPrice) {
                    Buy();
                } else if (GenericSingletonClass<StoreManager>.Instance.isInitialized) {
                    OpenShop();
                } else {
                    CallNoInternet();
                }
            }
        }
    }

    /// <summary>
    /// Deducts the price (120 - 100 leaves 20) and reports the negative change. It then passes
    /// adsTimeFromBought to AddTimeForAllBanner and closes the cross panel if a PanelManager
    /// exists.
    /// </summary>
    private void Buy() {
        GameStats.SetRespect(GameStats.GetRespect() - GenericSingletonClass<BalancerManager>.Instance.adsSettings.adsRespectPrice);
        GameStats.RespectReview(-GenericSingletonClass<BalancerManager>.Instance.adsSettings.adsRespectPrice);
        
        GenericSingletonClass<AdsManager>.Instance.AddTimeForAllBanner(GenericSingletonClass<BalancerManager>.Instance.adsSettings.adsTimeFromBought);

        if (PanelManager.instance) {
            PanelManager.instance.ClosePanel(PanelID.CrossScreen);
        }
    }

    /// <summary>
    /// With autoInappCall set, a purchase of the large gold pack starts straight away with call
    /// place CrossPanel.
    /// </summary>
    private void OpenShop() {
        Analytics.Menu_Shop();
        PanelManager.instance.OpenCooperativePanel(PanelID.ShopScreen);
        if (GenericSingletonClass<BalancerManager>.Instance.adsSettings.autoInappCall) {
            GenericSingletonClass<StoreManager>.Instance.Buy(GameStats.large_gold_packID, "CrossPanel");
        }
    }

    private void CallNoInternet() {
        PanelManager.instance.OpenCooperativePanel(PanelID.NoInternetScreen);
    }
}
