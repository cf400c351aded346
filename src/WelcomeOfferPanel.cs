/*
 * Shows the welcome offer for the startOfferID product, with a layout like the static offer. A
 * countdown from WelcomeOfferSettings decides when the plain close cross replaces the timed one,
 * and the price stays blank with a loader until showPrice is set and the store is initialized.
 * ShowPanel also writes three stat labels, each a localized word followed by a rich-text plus.
 * Closing logs a cancel. Buying logs the tap and runs an internet check behind a waiting panel
 * before StoreManager.Buy, and any in-app review event closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class WelcomeOfferPanel : UIManager.Panel 
{
	#region Serialize Fields
	[SerializeField]
	private Text offerTimerCrossText;
	[SerializeField]
	private Image offerTimerCrossFiller;
	[SerializeField]
	private GameObject offerTimerCrossObj;
	[SerializeField]
	private GameObject offerCrossObj;
	[SerializeField]
	private Text price;
	[SerializeField]
	private Text purchasButtonText;
	[SerializeField]
	private Text stuntText;
	[SerializeField]
	private Text speedText;
	[SerializeField]
	private Text masteryText;
	[SerializeField]
	private GameObject loader;
	#endregion
	#region Fields

	/// <summary>
	/// There is no default here, so until ShowPanel reads crossAppearing, both maxTime and timer
	/// are 0 and Timer would show the plain cross at once.
	/// </summary>
	private float maxTime;
	private float timer;
	/// <summary>
	/// Runs on show and again on each StoreManager init event, so a store that initializes later
	/// replaces the loader with the price.
	/// </summary>
	void PriceReview()
	{
		string purchasePrice = string.Empty;
		if (GccParser.Instance.WelcomeOfferSettings.showPrice && GenericSingletonClass<StoreManager>.Instance.isInitialized)
		{
			purchasePrice = GenericSingletonClass<StoreManager>.Instance.purchasePrice (GameStats.startOfferID);
			if (loader != null) 
			{
				loader.SetActive (false);
			}
		} else 
		{
			purchasePrice = string.Empty;
			if (loader != null) 
			{
				loader.SetActive (true);
			}
		}
		if (price != null)
		{
			price.text = purchasePrice.ToUpper();
		}
	}
	#endregion
	#region Methods
	#region Public
	/// <summary>
	/// The close cross, EscapePanel and the in-app review event all end here, so each of them plays
	/// the tap sound and logs a cancel.
	/// </summary>
	public void Close()
	{
		AudioManager.Instance.PlayTap();
		Analytics.WelcomeOfferCancel();
		UIManager.PanelManager.Instance.ClosePanel(typeof(WelcomeOfferPanel));
	}
	#endregion
	#region Override
	public override void EscapePanel()
	{
		base.EscapePanel();
		Close();
	}
	protected override void SubscribePanel()
	{
		base.SubscribePanel();
		InAppHandler.ReviewInformationInAppEvent += ReviewEvent;
        GenericSingletonClass<StoreManager>.Instance.PurchaseInitEvent += this.PurchaseInit;

	}

	void PurchaseInit(bool value)
	{
		PriceReview();
	}

	void ReviewEvent()
    {
        Close();
    }
	protected override void UnsubscribePanel()
	{
		base.UnsubscribePanel();
		InAppHandler.ReviewInformationInAppEvent -= ReviewEvent;
        GenericSingletonClass<StoreManager>.Instance.PurchaseInitEvent -= this.PurchaseInit;

	}
	public override void ShowPanel()
	{
		base.ShowPanel();
		// The cross delay comes from the staticOfferSettings nested inside WelcomeOfferSettings.
		// Resetting timer restarts the countdown on every show.
		maxTime = GccParser.Instance.WelcomeOfferSettings.staticOfferSettings.crossAppearing;
		timer = 0f;
		PriceReview();
		if (purchasButtonText != null)
		{
			purchasButtonText.text = GccParser.Instance.WelcomeButtonText[LocalizeSpace.Localizator.Instance.CurrentLanguage].ToUpper();
		}
		Analytics.WelcomeOfferShow();
		if (masteryText != null)
		{
			masteryText.text = LocalizeSpace.Localizator.Instance.GetWord("Mastery") + "<color=#FEFF00FF>+</color>";
		}
		if (speedText != null)
		{
			speedText.text = LocalizeSpace.Localizator.Instance.GetWord("Speed") + "<color=#FEFF00FF>+</color>";
		}
		if (stuntText != null)
		{
			stuntText.text = LocalizeSpace.Localizator.Instance.GetWord("Stunts") + "<color=#FEFF00FF>+</color>";
		}
	}
    public override void UpdatePanel()
    {
        base.UpdatePanel();
        Timer();
    }
    /// <summary>
    /// This is the same countdown as the static offer. With crossAppearing 3 and timer 0.7, the
    /// text shows 2 (2.3 rounded) and the fill is about 0.23. Visibility is set before the
    /// increment, so the plain cross appears one frame after timer reaches maxTime.
    /// </summary>
    private void Timer()
    {
        if (offerCrossObj != null)
        {
            offerCrossObj.SetActive(timer >= maxTime);
        }
        if (offerTimerCrossObj != null)
        {
            offerTimerCrossObj.SetActive(timer < maxTime);
        }
        if (timer < maxTime)
        {
            timer += Time.deltaTime;
            if (offerTimerCrossText != null)
            {
                offerTimerCrossText.text = Mathf.RoundToInt(maxTime - timer).ToString();
            }
            if (offerTimerCrossFiller != null)
            {
                offerTimerCrossFiller.fillAmount = timer / maxTime;
            }
        }
    }
	#endregion
	#region Calls
	/// <summary>
	/// The tap sound and the buy analytic fire right away, before the internet check returns.
	/// </summary>
	public void OnBuyButtonClick()
	{
		AudioManager.Instance.PlayTap();
		Analytics.WelcomeOfferTapBuy();
		UIManager.PanelManager.Instance.OpenCooperativePanel(typeof (WaitingPanel), UIManager.PanelPosition.Last);
		GenericSingletonClass<InternetManager>.Instance.InternetRequest(CallPurchase, CallNoInternet);
	}

	/// <summary>
	/// The waiting panel is removed first, then the purchase starts with WelcomeOfferPanel as the
	/// source label.
	/// </summary>
	void CallPurchase()
	{
		UIManager.PanelManager.Instance.ClosePanel (typeof (WaitingPanel));
		GenericSingletonClass<StoreManager>.Instance.Buy(GameStats.startOfferID, "WelcomeOfferPanel");
	}
	void CallNoInternet()
	{
		UIManager.PanelManager.Instance.ClosePanel (typeof (WaitingPanel));
		UIManager.PanelManager.Instance.OpenCooperativePanel(typeof(NoInternetPanel), UIManager.PanelPosition.Last);
	}
	#endregion
	#endregion
}
