/*
 * Displays an item's state in a Text each frame, looking the item up by id once at start.
 * Consumables show the shared gold balance rather than anything tied to the item. Non-consumables
 * and subscriptions show their saved bought flag.
 */
using UnityEngine;

public class visualizer : MonoBehaviour {

    public string id;
    private PELLATORItemBase item;
    private UnityEngine.UI.Text t;
    void Start() {
        t = GetComponent<UnityEngine.UI.Text>();
        item = PELLATORStoreManager.Instance.FindItemByID(id);
    }

    void Update() {
        string output = "not bought";
        if (item.type == UnityEngine.Purchasing.ProductType.Consumable) {
            output = "value= " + PELLATORGold.Value;
        } else if (item.type == UnityEngine.Purchasing.ProductType.NonConsumable) {
            PELLATORItemNonconsumable temp = item as PELLATORItemNonconsumable;
            output = "bought= " + temp.bought;
        } else if (item.type == UnityEngine.Purchasing.ProductType.Subscription) {
            PELLATORItemSubscription temp = item as PELLATORItemSubscription;
            output = "bought= " + temp.bought;
        }
        t.text = output;
    }
}
