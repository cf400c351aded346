/*
 * Runs the shop panel, which shows the in-app pack sizes and the player's respect count. Showing
 * the panel hides the restore button, subscribes to respect updates, fills the price labels and
 * forwards the show call to each purchase button. It then refreshes the respect display. Hiding
 * the panel reverses the subscription and forwards the hide call to the buttons. Restoring
 * purchases first checks the internet connection, then either asks the store to restore or opens
 * the no-internet panel.
 */
using UI;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UI.Page; 
using UnityEngine.UI;
using LoveJuice.Managers;
using UnityEngine.UI.Extensions;

public class ShopPanel : BasePanel {

    public GameObject restoreButton = null;
    public List<PurchaseObject> purchaseButton = new List<PurchaseObject>();
    public RespectPanelInfo respectPanelInfo;
    public GameObject adsReward;
    public GameObject adsPurchase;
    public GameObject adsPhrase;
    public HorizontalScrollSnap horizontalScrollSnap;

    public Text smallPackPrice;
    public Text mediumPackPrice;
    public Text largePackPrice;

    public override void OnShow()
    {
        base.OnShow();
        restoreButton.SetActive(false);

        // Each Subscribe here is paired with Unsubscribe in OnHide, so repeated show and hide
        // cycles do not stack up handlers.
        Subscribe();
      
        smallPackPrice.text = "+" + GameInfoParser.instance.CurrencyFormat(GenericSingletonClass<BalancerManager>.Instance.inAppSettings.smallPackValue);
        mediumPackPrice.text = "+" + GameInfoParser.instance.CurrencyFormat(GenericSingletonClass<BalancerManager>.Instance.inAppSettings.mediumPackValue);
        largePackPrice.text = "+" + GameInfoParser.instance.CurrencyFormat(GenericSingletonClass<BalancerManager>.Instance.inAppSettings.largePackValue);

        for (int i = 0; i < purchaseButton.Count; i++)
        {
            purchaseButton[i].OnShow();
        }

        OnReview();
    }

    public override void OnReview()
    {
        base.OnReview();
        RespectReview();
    }

    public override void OnHide()
    {
        base.OnHide();
        Unsubscribe();
        for (int i = 0; i < purchaseButton.Count; i++)
        {
            purchaseButton[i].OnHide();
        }
    }

    public override void Back()
    {
        base.Back();
        CloseShopScreen();
    }

    private void OnDestroy()
    {
        // Also removes the static event handler if the panel is destroyed while shown, so the
        // event never calls a destroyed panel.
        Unsubscribe();
    }

    void Subscribe()
    {
        RespectInAppHandler.ReviewRespectInformationEvent += RespectEvent;
    }

    void Unsubscribe()
    {
        RespectInAppHandler.ReviewRespectInformationEvent -= RespectEvent;
    }

    public void CloseShopScreen()
    {
        PlayTap();
        Analytics.Menu_Shop();
        PanelManager.instance.ClosePanel(PanelID.ShopScreen);
    }

    void RespectReview()
    {
        // The score is padded to eight digits before formatting, so 1234 becomes "00001234".
        string score = GameStats.GetRespect().ToString("00000000");
        respectPanelInfo.respectCount.text = GameStats.RescpectTextFormat(score);
        respectPanelInfo.alert.SetActive(false);
    }

    void RespectEvent(int money)
    {
        // Only positive amounts get an explicit "+". Zero shows as "0", and a negative amount
        // keeps its own minus sign.
        if (money > 0)
        {
            respectPanelInfo.bonusRespectCount.text = "+" + money;
        }
        else
        {
            respectPanelInfo.bonusRespectCount.text = string.Empty + money;
        }
        respectPanelInfo.anim.SetTrigger("Active");
        RespectReview();
    }

    #region store manager
    public void RestorePurchase()
    {
        PlayTap();
        // The restore request only goes ahead once the internet check reports success.
        GenericSingletonClass<InternetManager>.Instance.InternetRequest(RestoreSuccess, RestoreFail);
    }

    public void RestoreSuccess()
    {
        GenericSingletonClass<StoreManager>.Instance.RestorePurchases();
    }

    public void RestoreFail()
    {
        PanelManager.instance.OpenCooperativePanel(PanelID.NoInternetScreen);
    }
    #endregion
}
