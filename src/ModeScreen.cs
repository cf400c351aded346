/*
 * Runs an offer panel that slides its pages across the screen in a loop and sells the VIP product;
 * ModeInfo holds the text and icon references that LoadingPanel fills. OnShow sets the price
 * label, parks every page at leftState, shows the first page and starts AutoListing. AutoListing
 * then calls ShowPage every delay seconds of real time while the panel is active. ShowPage keeps
 * the page index in GameStats, so once OnClose has set the first-show flag, the rotation resumes
 * across shows where it stopped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[System.Serializable]
    public class ModeInfo
{

    public Text name;
    public Text discription;
    public Image icon;

}


    public class OfferBlackFridayPanel : BasePanel
{
    public GameObject[] Pages = new GameObject[4];

    /// <summary>
    /// Analytics labels, indexed by the page number clamped into 0..3, so an out-of-range index
    /// still yields a label.
    /// </summary>
    private readonly string[] screens = new string[] { "depo", "modes", "characters", "noads" };

    /// <summary>
    /// Local x positions: a page waits off-screen at rightState, slides to centerState, and leaves
    /// to leftState.
    /// </summary>
    [SerializeField] private float leftState = -2500;
    [SerializeField] private float centerState = 0;
    [SerializeField] private float rightState = 2500;
    [SerializeField] private float delay = 2;

    /// <summary>
    /// Passed to LeanTween as the slide duration in seconds.
    /// </summary>
    [SerializeField] private float speed = 2;
    [SerializeField] private int numbers = 100;

    [SerializeField] private GameObject closeButton;

    [SerializeField] private Text price;

    private int currentPage =0;

    /// <summary>
    /// Set the first time the rotation wraps past the last page; only after that does reaching page
    /// 1 reactivate the close button.
    /// </summary>
    private bool canClosePanel;

    public void Close()
    {

        GenericSingletonClass<AdsManager>.Instance.ShowAds();
        GenericSingletonClass<AdsManager>.Instance.CloseBeggar();

        OnClose();
    }

    void OnClose()
    {
        GameStats.SetFirstShowOfferBlackFriday(true);
        Analytics.BlackFridayOfferCancel(screens[Mathf.Clamp(currentPage, 0, screens.Length - 1)]);
        PlayTap();
        PanelManager.instance.ClosePanel(PanelID.OfferBlackFriday);
    }

    public override void Back()
    {
        base.Back();
        Close();
    }

    private static int countShowOffer = 0;


    void Subscribe()
    {
        // Added in OnShow and removed in OnHide, so each show holds one handler and the review
        // event closes the panel only while it is shown.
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

        if (GenericSingletonClass<BalancerManager>.Instance.adsSettings.priceOnOffers)
        {
            buyFor = Localizator.Localize("[BuyFor]");
            buyFor = buyFor.Replace("%", GenericSingletonClass<StoreManager>.Instance.purchasePrice(GameStats.VipID));
        }
        else
        {
            buyFor = Localizator.Localize("[Continue]");
        }

        price.text = buyFor.ToUpper();

        Subscribe();

        // Parking every page on the left first means ShowPage's center check cannot find a page
        // left at center by an earlier show.
        for (int j = 0; j < Pages.Length; j++)
        {
            Pages[j].transform.localPosition = new Vector3(leftState, Pages[j].transform.localPosition.y, Pages[j].transform.localPosition.z);
        }

        ShowPage();

        closeButton.SetActive(true);

        StartCoroutine(AutoListing());

        countShowOffer++;
    }

    IEnumerator AutoListing()
    {

        // Waits before each page after the first, in real time so a paused game still rotates; the
        // loop ends once active turns false.
        while (active)
        {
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
        GenericSingletonClass<InternetManager>.Instance.InternetRequest(CallPurchase, CallNoInternet);
    }

    private void CallPurchase()
    {
        Analytics.BlackFridayOfferTapBuy(screens[Mathf.Clamp(currentPage, 0, screens.Length - 1)]);
        GenericSingletonClass<StoreManager>.Instance.Buy(GameStats.VipID, "OfferBlackFridayPanel");
    }

    private void CallNoInternet()
    {
        PanelManager.instance.OpenCooperativePanel(PanelID.NoInternetScreen);
    }

    public void ShowPage()
    {

        // With the flag set, the stored page index is resumed and logged. Without it, the
        // configured screen number minus one is stored, but currentPage keeps its field value.
        if (GameStats.GetFirstShowOfferOfBlackFriday())
        {
            currentPage = GameStats.GetNumberPageOfBlackFriday();
            Analytics.BlackFridayOfferShow(screens[Mathf.Clamp(currentPage, 0, screens.Length - 1)]);
        }
        else
        {
            GameStats.SetNumberPageOfBlackFriday(GenericSingletonClass<BalancerManager>.Instance.adsSettings.numberOfScreenForBlackFridayOffer - 1);
        }



        // The incoming page jumps to the right edge and tweens to center, ignoring timeScale like
        // the rotation timer.
        Pages[currentPage].transform.localPosition = new Vector3(rightState, Pages[currentPage].transform.localPosition.y, Pages[currentPage].transform.localPosition.z);

        LeanTween.moveLocalX(Pages[currentPage], centerState, speed).setEase(LeanTweenType.easeInOutQuart).setIgnoreTimeScale(true);

        // The outgoing page is the previous index, or the last page when page 0 is shown. It
        // slides left only if it sits within 0.1 of center, so a page still moving is left alone.
        if (currentPage != 0)
        {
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



        // With four pages, showing page 3 advances the index to 4, which wraps to 0 and marks the
        // cycle as complete.
        currentPage++;

        if(currentPage>= Pages.Length)
        {
            currentPage =0;
            canClosePanel = true;
        }

        if(currentPage == 1 && canClosePanel)
        {
            closeButton.SetActive(true);
        }

        // Stores the next page to show, not the one just shown.
        if (GameStats.GetFirstShowOfferOfBlackFriday())
        {
            GameStats.SetNumberPageOfBlackFriday(currentPage);
        }
    }
}
