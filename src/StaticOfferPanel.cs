/*
 * Shows a full-screen offer for the VipID product with a delayed close button. ShowPanel resets
 * the countdown from the offer settings, fills in the price and button text, calls
 * GameStats.ChangeBeggar and logs the show. UpdatePanel then advances the countdown each frame
 * until the plain close cross replaces the timed one. The price is refreshed again on
 * StoreManager's init event, and any in-app review event closes the panel. Buying goes through a
 * waiting panel and an internet check before StoreManager.Buy.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class StaticOfferPanel : UIManager.Panel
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
	private GameObject removeAdsInfo;
	[SerializeField]
	private GameObject loader;
	#endregion
	#region Fields
	
	private float timer;
	/// <summary>
	/// Seconds before the plain cross appears. ShowPanel overwrites this default with
	/// crossAppearing.
	/// </summary>
	private float maxTime = 5f;
	#endregion
	#region Methods
	#region Public
	public void Close()
	{
		AudioManager.Instance.PlayTap();
		InterstitialManager.Instance.CloseOffer();
		OnClose();
	}
	#endregion
	#region Override
	public override void UpdatePanel()
	{
		base.UpdatePanel();
		Timer();
	}
	#endregion
	#region Protected
	
	#endregion
	#region Private
	/// <summary>
	/// While timer &lt; maxTime, the timed cross is visible, timer grows by the frame's delta, the
	/// text shows the remaining seconds rounded, and the filler shows the elapsed share. With
	/// maxTime 5 and timer 1.6, the text reads 3 and the fill is 0.32. Visibility is set before the
	/// increment, so the plain cross appears one frame after timer reaches maxTime. Time.deltaTime
	/// is scaled, so a zero time scale freezes the countdown.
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
	private void OnClose()
	{
		Analytics.OfferClose("Static");
		UIManager.PanelManager.Instance.ClosePanel(typeof(StaticOfferPanel));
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

	/// <summary>
	/// The init flag is ignored because PriceReview checks isInitialized itself.
	/// </summary>
	void PurchaseInit(bool value)
	{
		PriceReview();
	}

    /// <summary>
    /// Closing through Close means this path also plays the tap sound, closes the offer in
    /// InterstitialManager and logs a Static close.
    /// </summary>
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
		maxTime = GccParser.Instance.OfferSettings.staticOfferSettings.crossAppearing;
		// Resetting timer makes each show restart the countdown.
		timer = 0f;
		if (removeAdsInfo != null)
		{
			removeAdsInfo.SetActive(GccParser.Instance.AdsSettings.activity);
		}
		PriceReview();
		if (purchasButtonText != null)
		{
			purchasButtonText.text = GccParser.Instance.OfferButtonText[LocalizeSpace.Localizator.Instance.CurrentLanguage].ToUpper();
		}
		GameStats.ChangeBeggar();
		Analytics.OfferShow("Static");
	}
    void PriceReview()
    {
		string purchasePrice = string.Empty;
		// The price appears only when the offer settings allow it and the store is initialized.
		// Otherwise the text is blank and the loader shows until a later init event reruns this
		// check.
		if (GccParser.Instance.OfferSettings.showPrice && GenericSingletonClass<StoreManager>.Instance.isInitialized)
		{
			purchasePrice = GenericSingletonClass<StoreManager>.Instance.purchasePrice (GameStats.VipID);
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
	#endregion
    #region Calls
    /// <summary>
    /// No tap sound plays here. The buy analytic is logged only after the internet check succeeds,
    /// in CallPurchase.
    /// </summary>
    public void OnBuyButtonClick()
    {
		UIManager.PanelManager.Instance.OpenCooperativePanel(typeof (WaitingPanel), UIManager.PanelPosition.Last);
		GenericSingletonClass<InternetManager>.Instance.InternetRequest(CallPurchase, CallNoInternet);
   	}

	void CallPurchase()
	{
		Analytics.BeggarTapBuy ();
		UIManager.PanelManager.Instance.ClosePanel (typeof (WaitingPanel));
		GenericSingletonClass<StoreManager>.Instance.Buy(GameStats.VipID, "StaticOfferPanel");
	}
	void CallNoInternet()
	{
		UIManager.PanelManager.Instance.ClosePanel (typeof (WaitingPanel));
		UIManager.PanelManager.Instance.OpenCooperativePanel(typeof(NoInternetPanel), UIManager.PanelPosition.Last);
	}
	#endregion
}
