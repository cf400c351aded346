/*
 * Shows how the store manager is used: looking up items by id, buying them, crediting gold for
 * consumable purchases and logging restore results. Gold is a static balance kept in saved
 * settings.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public static class PELLATORGold
{
    /// <summary>
    /// Balance lives in saved settings under "PELLATORGold." and defaults to 0 when absent.
    /// </summary>
    public static int Value {
        get { return PlayerPrefsHelper.GetInt("PELLATORGold.", 0); }
        set { PlayerPrefsHelper.SetInt("PELLATORGold.", value); }
    }
}
public class example : MonoBehaviour {

    void Start() {
        PELLATORStoreManager.onRestorePurchases += OnRestorePurchases;
    }

    void Update () {
	
	}

    public void ResetPlayerPrefs() {
        PlayerPrefsHelper.DeleteAll();
    }

    public void GetInfo(string id) {
        PELLATORItemBase item = PELLATORStoreManager.Instance.FindItemByID(id);
        string name = item.Title;
        string description = item.description;
        string price = item.price;
        // The type is checked before casting, so each cast matches the item's subclass.
        if (item.type == ProductType.Consumable) {           
            PELLATORItemConsumable temp = item as PELLATORItemConsumable;
            string value = temp.value.ToString();
        } else if (item.type == ProductType.NonConsumable) {
            PELLATORItemNonconsumable temp = item as PELLATORItemNonconsumable;
            string value = temp.bought.ToString();
        }
        Debug.Log("Item " + name + "\n" + description + " price = " + price);
    }

    public void Buy(string id) {
        PELLATORItemBase item = PELLATORStoreManager.Instance.FindItemByID(id);
        if (item != null) {
            // Only a success callback is passed; OnDone runs with the bought item.
            PELLATORStoreManager.Instance.BuyItem(item, OnDone, null);
        } else {
            Debug.LogError("Айтемы то назначь сначала");
        }
    }

    void OnDone(PELLATORItemBase item) {
        // Only the item with id "gold" credits the balance, and the as-cast guards against a
        // non-consumable using that id.
        if (item.id == "gold") {
            PELLATORItemConsumable g = item as PELLATORItemConsumable;
            if (g != null) {
                // Adds the item's configured value, so a value of 100 raises a balance of 50 to
                // 150.
                PELLATORGold.Value += g.value;
            }
        }
        Debug.Log("done");
    }
    void OnFail(PELLATORItemBase item) {
        Debug.Log("fail with " + item.id);
    }

    /// <summary>
    /// Receives the restore outcome registered in Start.
    /// </summary>
    void OnRestorePurchases(bool result) {
        if (result) {
            Debug.Log("succesfully restored");
        } else {
            Debug.Log("failed to restore");
        }
    }
}
