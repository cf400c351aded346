/*
 * Shows a shop entry for the store product in purchaseID. ReviewPanel shows the store price and
 * the buy button while the store is initialized, and shows the not-available sign otherwise. A buy
 * tap plays a sound, opens a waiting panel and asks InternetManager to run Buy on success or
 * CallNoInternet on failure. Buy logs the purchase, hides the waiting panel and hands purchaseID
 * and callPlace to StoreManager. Subclasses override Ready and CallBuy.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
public class ConsumableSubPanel : PurchaseSubPanel 
{
    #region Fields
    public string purchaseID;
    /// <summary>
    /// Passed to StoreManager.Buy together with purchaseID as the label for where the purchase
    /// started.
    /// </summary>
    public string callPlace;
    #endregion
    #region Methods
    #region Override
    public override void ReviewPanel()
    {
        base.ReviewPanel();
        if (purchasePrice != null)
        {
            if (Ready())
            {
                purchasePrice.text = GenericSingletonClass<StoreManager>.Instance.purchasePrice(purchaseID);
            }else
            {
                // The price is cleared rather than left stale while the store isn't ready.
                purchasePrice.text = String.Empty;
            }
        }
        if (purchaseButton != null)
        {
            purchaseButton.SetActive(Ready());
        }
        if (notAvailableSign != null)
        {
            notAvailableSign.SetActive(!Ready());
        }
    }
    #endregion
    #region Private
    protected virtual bool Ready()
    {
		return GenericSingletonClass<StoreManager>.Instance != null && GenericSingletonClass<StoreManager>.Instance.isInitialized;
    }
    #endregion
    #endregion
    #region Calls
    public void TryBuy()
    {
        if (AudioManager.Instance)
        {
            AudioManager.Instance.PlayTap();
        }
        CallBuy();
    }
    /// <summary>
    /// If the store exists but isn't initialized, nothing happens: no waiting panel and no message.
    /// Only a missing store falls through to the no-internet path.
    /// </summary>
    protected virtual void CallBuy()
    {
		if ( GenericSingletonClass<StoreManager>.Instance!= null)
		{
			if (GenericSingletonClass<StoreManager>.Instance.isInitialized)
			{
				UIManager.PanelManager.Instance.OpenCooperativePanel(typeof (WaitingPanel), UIManager.PanelPosition.Last);
				GenericSingletonClass<InternetManager>.Instance.InternetRequest(Buy, CallNoInternet);
			}
		} else 
		{
			UIManager.PanelManager.Instance.OpenCooperativePanel (typeof (WaitingPanel), UIManager.PanelPosition.Last);
			CallNoInternet ();
		}
    }
    protected void Buy()
    {
        Analytics.Menu_Shop_Buy(purchaseID);
        UIManager.PanelManager.Instance.ClosePanel (typeof (WaitingPanel));
        GenericSingletonClass<StoreManager>.Instance.Buy(purchaseID, callPlace);
    }
    protected void CallNoInternet()
    {
        UIManager.PanelManager.Instance.ClosePanel (typeof (WaitingPanel));
        UIManager.PanelManager.Instance.OpenCooperativePanel(typeof(NoInternetPanel), UIManager.PanelPosition.Last);
    }
    #endregion
}
