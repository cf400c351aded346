/*
 * Base class that keeps shop entries current. While subscribed, it reruns ReviewPanel on the
 * in-app review event, and also, through Review, when StoreManager's init event passes true.
 */
using UnityEngine;
using UnityEngine.UI;

public class PurchaseSubPanel : UIManager.SubPanel 
{
    #region Fields
    public GameObject purchaseButton;
    public GameObject notAvailableSign;
    public Text purchasePrice;
    #endregion
    #region Virtual
    #region Override
    protected override void SubscribePanel()
    {
        base.SubscribePanel();
        InAppHandler.ReviewInformationInAppEvent += ReviewPanel;
        // StoreManager's instance is dereferenced without a null check here and in
        // UnsubscribePanel, so it has to exist whenever this panel subscribes or unsubscribes.
        GenericSingletonClass<StoreManager>.Instance.PurchaseInitEvent += this.Review;

    }
    protected override void UnsubscribePanel()
    {
        base.UnsubscribePanel();
        InAppHandler.ReviewInformationInAppEvent -= ReviewPanel;
        GenericSingletonClass<StoreManager>.Instance.PurchaseInitEvent -= this.Review;
    }
    #endregion
    #region Protected
	/// <summary>
	/// A false init result leaves the entry as it is.
	/// </summary>
	protected void Review(bool value)
	{
		if (value) {
			ReviewPanel ();
		}
    }
    #endregion
    #endregion
}
