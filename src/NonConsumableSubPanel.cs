/*
 * Extends the consumable entry for one-time purchases. Once GameStats reports the IDs in
 * purchaseIDForSuccess as purchased, the success sign replaces the button sign, the not-available
 * sign is hidden, and buy taps no longer reach the store flow.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NonConsumableSubPanel : ConsumableSubPanel 
{
    #region Serialize Fields
    public GameObject successSign;
    public GameObject buttonSign;
	#endregion
	#region Fields
    public List<string> purchaseIDForSuccess = new List<string>();
	#endregion
	#region Methods
    #region Override
    public override void ReviewPanel()
    {
        base.ReviewPanel();
        if (successSign != null)
        {
            successSign.SetActive(GameStats.PurchaseSuccess(purchaseIDForSuccess));
        }
        if (buttonSign != null)
        {
            buttonSign.SetActive(!GameStats.PurchaseSuccess(purchaseIDForSuccess));
        }
        // This runs after the base refresh, which may have switched the not-available sign on
        // because the store wasn't ready. An owned item hides the sign regardless.
        if (notAvailableSign != null && GameStats.PurchaseSuccess(purchaseIDForSuccess))
        {
            notAvailableSign.SetActive(false);
        }
    }
    protected override void CallBuy()
    {
        // TryBuy still plays the tap sound, but owned items never open the waiting panel or
        // contact the store.
        if (!GameStats.PurchaseSuccess(purchaseIDForSuccess))
        {
            base.CallBuy();
        }
    }
	#endregion
	#endregion
}
