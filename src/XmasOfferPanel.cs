/*
 * Runs a timed page carousel for an offer and routes its buttons. OnShow fills the end date and
 * price text, parks every page at leftState and starts AutoListing. AutoListing calls ShowPage
 * every delay seconds of real time while the inherited active flag holds. Each ShowPage slides the
 * current page in from the right, sends the previously centred page off to the left and advances
 * the index. A completed in-app purchase raises ReviewInformationInAppEvent, which closes the
 * panel as the close button does.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

public class XmasOfferPanel : BasePanel {
    /// <summary>
    /// These are local X positions for the three page states; delay is the seconds between pages
    /// and speed is each tween's duration in seconds.
    /// </summary>
    [SerializeField] private float leftState = -2500,
       centerState = 0,
       rightState = 2500,
       delay = 2,
       speed = 2;
    public GameObject[] Pages = new GameObject[4];
    readonly string[] screens = { "depo", "modes", "characters", "noads" };
    [SerializeField] private GameObject closeButton;
    [SerializeField] private Text price;
    [SerializeField] private Text date;

    private DateTime endDate;
    private int currentPage;
    private bool canClosePanel;

    /// <summary>
    /// Static, so the count grows with every OnShow across all instances.
    /// </summary>
    private static int countShowOffer = 0;


    public void Close()
    {
        // Both the close button and Back end here: an ad is shown and the beggar is closed before
        // the panel itself closes.
        GenericSingletonClass<AdsManager>.Instance.ShowAds(null, null);
        GenericSingletonClass<AdsManager>.Instance.CloseBeggar();
        OnClose();
    }

    void OnClose()
    {
        Analytics.BeggarCancel("XmasOfferPanel");
        PlayTap();
        PanelManager.instance.ClosePanel(PanelID.XmasOfferScreen);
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

        if(date != null)
        {
            endDate = BalancerManager.Instance.EndXmasToDateTime();
            string dateFormat = Localizator.Localize("[EventDate]");
            // Each D, M and Y in the localized pattern becomes a zero-padded field: day 5 and
            // month 1 turn "D.M" into "05.01", and the year is padded to four digits.
            dateFormat = dateFormat.Replace("D", string.Format("{0:D2}", endDate.Day));
            dateFormat = dateFormat.Replace("M", string.Format("{0:D2}", endDate.Month));
            dateFormat = dateFormat.Replace("Y", string.Format("{0:D4}", endDate.Year));
            date.text = dateFormat;
        }
        string priseString = string.Empty;
        if (BalancerManager.Instance.adsSettings.priceOnOffers)
        {
            priseString = Localizator.Localize("[BuyFor]") ;
            // The store's price for the VIP product replaces "%" in the localized label.
            priseString = priseString.Replace("%", StoreManager.Instance.purchasePrice(GameStats.VipID));
           
        }
        else
        {
            priseString = Localizator.Localize("[buy]");
        }
         price.text = priseString.ToUpper();    
        Subscribe();
        Analytics.BeggarShow("XmasOfferPanel");

        for (int i = 0; i < Pages.Length; i++)
        {
            Pages[i].transform.localPosition = new Vector3(leftState, Pages[i].transform.localPosition.y, Pages[i].transform.localPosition.z);
        }

        // currentPage and canClosePanel are not reset here, so a reopened panel continues the
        // carousel where it stopped.
        ShowPage();
        closeButton.SetActive(true);
        StartCoroutine(AutoListing());
        countShowOffer++;
    }

    IEnumerator AutoListing()
    {
        while (active)
        {
            // The realtime wait and the time-scale-independent tweens keep the carousel moving
            // while Time.timeScale is 0.
            yield return new WaitForSecondsRealtime(delay);
            ShowPage();
        }
        yield return null;
    }

    public override void OnHide()
    {
        base.OnHide();

        UnSubscribe();
    }

    public void OnBuyButtonClick()
    {
        PlayTap();
        // The purchase runs through CallPurchase or CallNoInternet, both handed to
        // InternetRequest.
        GenericSingletonClass<InternetManager>.Instance.InternetRequest(CallPurchase, CallNoInternet );
    }

    void CallPurchase()
    {
        Analytics.BeggarTapBuy();
        GenericSingletonClass<StoreManager>.Instance.Buy(GameStats.VipID, "XmasOfferPanel");
    }

    void CallNoInternet()
    {
        PanelManager.instance.OpenCooperativePanel(PanelID.NoInternetScreen);
    }

    public void ShowPage()
    {
        Pages[currentPage].transform.localPosition = new Vector3(rightState, Pages[currentPage].transform.localPosition.y, Pages[currentPage].transform.localPosition.z);
        LeanTween.moveLocalX(Pages[currentPage], centerState, speed).setEase(LeanTweenType.easeInOutQuart).setIgnoreTimeScale(true);
        if (currentPage != 0)
        { 
            // The previous page (the last one when currentPage is 0) is sent left only if it sits
            // within 0.1 of the centre, so a page still mid-tween is left alone.
            if (Mathf.Abs(Pages[currentPage - 1].transform.localPosition.x - centerState) < 0.1f)
                {
                    LeanTween.moveLocalX(Pages[currentPage - 1], leftState, speed).setEase(LeanTweenType.easeInOutQuart).setIgnoreTimeScale(true);
                }
        }
        else
        {
            if (Mathf.Abs(Pages[Pages.Length - 1].transform.localPosition.x - centerState) < 0.1f)
            {
                LeanTween.moveLocalX(Pages[Pages.Length - 1], leftState, speed).setEase(LeanTweenType.easeInOutQuart).setIgnoreTimeScale(true);
            }
        }
        
        // With 4 pages, showing page 3 wraps the index to 0 and sets canClosePanel. The next call
        // shows page 0, leaves the index at 1 and activates the close button.
        currentPage++;
        if (currentPage >= Pages.Length) {
            currentPage = 0;
            canClosePanel = true;
        }

        if(currentPage == 1 && canClosePanel)
        {
            closeButton.SetActive(true);
        }
    }
}
