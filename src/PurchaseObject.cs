/*
 * Base for store item views. OnShow refreshes the view and subscribes OnReview to the in-app
 * review event and Review to the store init event, and OnHide removes both. Subclasses override
 * the empty OnReview.
 */
using UnityEngine;
using UnityEngine.UI;

public class PurchaseObject : MonoBehaviour {
    public GameObject purchaseButton;
    public GameObject successSign;
    public GameObject notAvailableSign;
    public Text purchasePrice;

    public void OnShow() {
        this.OnReview();
        InAppHandler.ReviewInformationInAppEvent += OnReview;
        GenericSingletonClass<StoreManager>.Instance.PurchaseInitEvent += Review;
    }

    public void OnHide() {
        InAppHandler.ReviewInformationInAppEvent -= OnReview;
        GenericSingletonClass<StoreManager>.Instance.PurchaseInitEvent -= Review;
    }

    protected void Review(bool value) {
        if (value) {
            OnReview();
        }
    }

    public virtual void OnReview() {

    }
}
