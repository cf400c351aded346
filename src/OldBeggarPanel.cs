/*
 * Shows the plain beggar offer for the VIP product. OnShow fills the price label, steps the beggar
 * state through GameStats, logs the show and listens for the review event. Closing shows an ad,
 * closes the beggar through AdsManager and logs a cancel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class OldBeggarPanel : BasePanel
{
    [SerializeField]
    private Text price;

    [SerializeField]
    private GameObject removeAdsInfo;

    public void Close()
    {
        GenericSingletonClass<AdsManager>.Instance.ShowAds();
        GenericSingletonClass<AdsManager>.Instance.CloseBeggar();

        OnClose();
    }

    void OnClose()
    {
        Analytics.BeggarCancel("Usual");
        PlayTap();
        PanelManager.instance.ClosePanel(PanelID.OldBeggarScreen);
    }

    public override void Back()
    {
        base.Back();
        Close();
    }

    void Subscribe()
    {
        InAppHandler.ReviewInformationInAppEvent += ReviewEvent;
    }

    void ReviewEvent()
    {
        Close();
    }

    void UnSubscribe()
    {
        InAppHandler.ReviewInformationInAppEvent -= ReviewEvent;
    }

    public override void OnShow()
    {
        base.OnShow();
        string buyFor = string.Empty;

        // The real price appears only when offers are set to show prices and the store is
        // initialized; otherwise the label shows the localized continue text.
        if (GenericSingletonClass<BalancerManager>.Instance.adsSettings.priceOnOffers && GenericSingletonClass<StoreManager>.Instance.isInitialized)
        {
            buyFor = Localizator.Localize("[BuyFor]");
            buyFor = buyFor.Replace("%", GenericSingletonClass<StoreManager>.Instance.purchasePrice(GameStats.VipID));
        }
        else
        {
            buyFor = Localizator.Localize("[Continue]");
        }

        price.text = buyFor.ToUpper();

        GameStats.ChangeBeggar();
        Analytics.BeggarShow("Usual");

        Subscribe();
    }

    public override void OnHide()
    {
        base.OnHide();
        UnSubscribe();
    }

    public void OnBuyButtonClick()
    {
        PlayTap();
        // CallPurchase and CallNoInternet are the two outcomes passed to the connectivity request.
        GenericSingletonClass<InternetManager>.Instance.InternetRequest(CallPurchase, CallNoInternet);
    }

    private void CallPurchase()
    {
        Analytics.BeggarTapBuy();
        GenericSingletonClass<StoreManager>.Instance.Buy(GameStats.VipID, "BeggarPanel");
    }

    private void CallNoInternet()
    {
        PanelManager.instance.OpenCooperativePanel(PanelID.NoInternetScreen);
    }
}
