/*
 * Panel that offers the no-ads purchase. The buy button first asks InternetManager for a
 * connection, then either starts the store purchase for GameStats.no_adsID or opens the
 * no-internet panel. Closing the panel logs a level start, and backing out also shows a usual ad.
 * A reported NoAds result, success or failure, closes the panel when it comes as non-consumable.
 */
using UnityEngine;

public class BeggarPanel : BasePanel {
	public void Close () {
		PanelManager.instance.ClosePanel(PanelID.BeggarScreen);	
		// The round sent to analytics is read through PlayerPrefsHelper, 0 when unset, and passed
		// as a string.
		Analytics.Level_Start (PlayerPrefsHelper.GetInt ("FR_ModeCheckpointForOneCombo_Round", 0).ToString ());
	}

	public void ShowAds () {
		AdsManager.instance.ShowUsualAds();	
		Analytics.Ads_BeggarCancel();
	}

	public override void Back () {
		base.Back();
		// The panel is closed before the ad is shown and the cancel is logged.
		Close();
		ShowAds();
	}

	private void Subscribe () {
		CustomeIAP.SuccessPurchase += PurchaseSuccess;
		CustomeIAP.FailPurchase += PurchaseFail;
	}

	private void UnSubscribe () {
		CustomeIAP.SuccessPurchase -= PurchaseSuccess;
		CustomeIAP.FailPurchase -= PurchaseFail;
	}

	public override void OnShow()
	{
		base.OnShow();
		CheckRestore();
	}

	private void CheckRestore () {
		if (CustomeIAP.instance)
		{
			CustomeIAP.instance.RestorePurchasingPrefs();
		}
	}

	private void PurchaseSuccess (int id, bool isConsumable) {
		if (!isConsumable) {
			if (id == (int)Purchases.NoAds) {
				Close();
				SoundPlayer.Instance.Play("menu_buy", 1);
			} 
		}
	}

	private void PurchaseFail (int id, bool isConsumable) {
		if (id == (int)Purchases.NoAds) {
			if (!isConsumable) {
				Close();
			}
		}
	}

	public void OnBuyButtonClick () {
		InternetManager.instance.InternetRequest(CallPurchase, CallNoInternet);
	}

	private void CallPurchase () {
		StoreManager.Instance.Buy(GameStats.no_adsID, "beggar");
		Analytics.Ads_BeggarTapBuy();	
	}

	private void CallNoInternet () {
		PanelManager.instance.OpenCooperativePanel(PanelID.NoInternetScreen);
	}
}
