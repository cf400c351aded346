/*
 * Two offer panels that subscribe to InAppHandler.ReviewInformationInAppEvent while shown and
 * close themselves when it fires. The welcome offer also builds its price label on show. On every
 * fixed update it writes the countdown to the offer's end date.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartOfferBlackFridayPanel : BasePanel
{
    /// <summary>
    /// Records the Black Friday start offer as shown before closing, so Back and the review event
    /// also set the flag.
    /// </summary>
    public void Close()
    {
        GameStats.SetFirstShowOfferBlackFriday(true);
        PlayTap();
        PanelManager.instance.ClosePanel(PanelID.StartOfferBlackFriday);
    }

    public override void Back()
    {
        base.Back();
        Close();
    }

    private void Subscribe()
    {
        InAppHandler.ReviewInformationInAppEvent += ReviewEvent;
    }

    private void ReviewEvent()
    {
        Close();
    }

    private void UnSubscribe()
    {
        InAppHandler.ReviewInformationInAppEvent -= ReviewEvent;
    }

    public override void OnShow()
    {
        base.OnShow();
        Subscribe();
    }

    public override void OnHide()
    {
        base.OnHide();
        UnSubscribe();
    }

    public void ShowBlackFridayPanel()
    {
        PlayTap();
        PanelManager.instance.CloseLastPanel();
        PanelManager.instance.OpenCooperativePanel(PanelID.OfferBlackFriday);
    }

}
public class StartOfferPanel : BasePanel
{
    public Text startOfferTime = null; ///Текст "Action End" в панели спец.предложения

    [SerializeField]
    private Text price;
    public void Close()
        {
        Analytics.WelcomeOfferCancel();
        PlayTap();
        PanelManager.instance.ClosePanel(PanelID.StartOfferScreen);
    }

    public override void Back()
    {
        base.Back();
        Close();
    }

    private void Subscribe()
    {
        InAppHandler.ReviewInformationInAppEvent += ReviewEvent;
    }

    private void ReviewEvent()
    {
        Close();
    }

    private void UnSubscribe()
    {
        InAppHandler.ReviewInformationInAppEvent -= ReviewEvent;
    }

    /// <summary>
    /// With priceOnOffers on, every "%" in the localized BuyFor text is replaced by the store price
    /// of startOfferID. Otherwise the localized Continue text is used. Either result is
    /// upper-cased.
    /// </summary>
    public override void OnShow()
    {
        base.OnShow();
        string Price = string.Empty;
        if (GenericSingletonClass<BalancerManager>.Instance.adsSettings.priceOnOffers)
        {
            Price = Localizator.Localize("[BuyFor]");
            Price = Price.Replace("%", GenericSingletonClass<StoreManager>.Instance.purchasePrice(GameStats.startOfferID));
        }
        else
        {
            Price = Localizator.Localize("[Continue]");
        }
        price.text = Price.ToUpper();
        Analytics.WelcomeOfferShow();
        Subscribe();
    }

    public override void OnHide()
    {
        base.OnHide();
        UnSubscribe();
    }
    /// <summary>
    /// Buying starts only after the connection check; a failed check opens the no-internet panel.
    /// </summary>
    public void OnBuyButtonClick()
    {
        PlayTap();
        Analytics.WelcomeOfferTapBuy();
        GenericSingletonClass<InternetManager>.Instance.InternetRequest(CallPurchase,CallNoInternet);
    }

    void CallPurchase()
    {
        GenericSingletonClass<StoreManager>.Instance.Buy(GameStats.startOfferID, "StartOfferPanel");
    }

    void CallNoInternet()
    {
        PanelManager.instance.OpenCooperativePanel(PanelID.NoInternetScreen);
    }


    public override void OnFixedUpdate()
    {
        base.OnFixedUpdate();
        StartOfferUpdate();
    }
    /// <summary>
    /// Updates only between the start and end dates, compared in UTC; outside that window the text
    /// keeps its last value. With hours left it shows HH:MM:SS, so 1 h 5 min 3 s gives "01:05:03".
    /// Under an hour it drops the hours, giving e.g. "45:09".
    /// </summary>
    void StartOfferUpdate()
    {
        if (System.DateTime.Compare(GameStats.GetStartWelcomeOfferDate(), System.DateTime.UtcNow) < 0)
        {
            if (System.DateTime.Compare(GameStats.GetEndWelcomeOfferDate(), System.DateTime.UtcNow) > 0)
            {
                System.TimeSpan timeSpan = GameStats.GetEndWelcomeOfferDate() - System.DateTime.UtcNow;
                if (timeSpan.Hours > 0)
                {
                    startOfferTime.text = string.Format("{0:D2}:{1:D2}:{2:D2}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
                }
                else
                {
                    startOfferTime.text = string.Format("{0:D2}:{1:D2}", timeSpan.Minutes, timeSpan.Seconds);
                }
            }
        }
    }
}
