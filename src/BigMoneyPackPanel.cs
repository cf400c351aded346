/*
 * Offers one real-money coin pack. On showing, it puts up the localized price when the device
 * reports reachability, or a no-internet symbol otherwise, and shows the current coin figure. It
 * then subscribes to the static purchase-success event and starts the purchase on its own after
 * 1.5 seconds. A purchase goes through an internet check, then a buy request, and the success
 * callback credits coins until hiding unsubscribes.
 */
using UnityEngine;
using UnityEngine.UI;

public class BigMoneyPackPanel : BasePanel
{
    public Text moneyNumberLabel;
    public Text priceLabel;

    public GameObject NoInternetSymbol;
    private int coins;

    public void OnBuyButtonClick()
    {
        BuyForRealMoney();
    }

    public void Close()
    {
        PanelManager.instance.ClosePanel(PanelID.BigPackMoneyScreen);
    }

    public override void OnShow()
    {
        base.OnShow();

        // Either LAN or carrier reachability counts as online; any other state clears the price
        // and shows the symbol.
        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork || Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            if (priceLabel)
            {
                priceLabel.text = Localizator.Localize("[Get For]").ToUpper() + " " + CustomeIAP.instance.GetLocalizedPriceString(2, true);
            }
            NoInternetSymbol.SetActive(false);
        }
        else
        {
            if (priceLabel)
            {
                priceLabel.text = string.Empty;
            }
            NoInternetSymbol.SetActive(true);
        }

        coins = CustomeBalance.scoreManyCoins;

        if (moneyNumberLabel)
        {
            moneyNumberLabel.text = coins.ToString();
        }

        //Subscribe
        Subscribe();

        // The purchase flow starts by itself 1.5 seconds after opening, with no click needed.
        Invoke("OnBuyButtonClick", 1.5f);
    }

    /////////////////////////////////////////////////////MONETIZATION
    private void Subscribe()
    {
        CustomeIAP.SuccessPurchase += UnityIAPShop_BuyInapp;
    }

    private void UnSubscribe()
    {
        CustomeIAP.SuccessPurchase -= UnityIAPShop_BuyInapp;
    }

    /// <summary>
    /// Credits coins only for the consumable product id 2, the same id used for the price and the
    /// buy request, so these three must stay in step.
    /// </summary>
    private void UnityIAPShop_BuyInapp(int _id, bool _isConsumable)
    {
        if (_isConsumable && (_id == 2))
        {
            ButtonInapp.BuyMoney();
        }
    }

    public override void OnHide()
    {
        base.OnHide();
        UnSubscribe();
    }

    private void BuyForRealMoney()
    {
        InternetManager.instance.InternetRequest(CallPurchase, CallNoInternet);
    }

    private void CallPurchase()
    {
        if (SoundPlayer.Instance != null)
        {
            SoundPlayer.Instance.PlayClick();
        }
        CustomeIAP.instance.BuyRequest(2, true, "BigMoneyPack");
    }

    private void CallNoInternet()
    {
        if (SoundPlayer.Instance != null)
        {
            SoundPlayer.Instance.PlayFail();
        }
        PanelManager.instance.OpenCooperativePanel(PanelID.NoInternetScreen);
    }
    /////////////////////////////////////////////////////MONETIZATION

    public override void Back()
    {
        base.Back();
        Close();
    }
}
