/*
 * Buys a product on click, or raises NoInetCheck when the device reports no network, passing its
 * id, consumable flag and place to CustomeIAP.instance.BuyRequest. While enabled it listens to
 * CustomeIAP.SuccessPurchase and reports credits through its static events.
 */
using UnityEngine;

/// <summary>
/// Purchase button: asks CustomeIAP for its product and tells the coin and skill-point views when
/// a purchase has credited them.
/// </summary>
public class ButtonInapp : MonoBehaviour
{
    public delegate void InappEvent();
    public static event InappEvent BuyMoneyCheck = () => { };
    public static event InappEvent BuyExperiencePointCheck = () => { };
    public static event InappEvent NoInetCheck = () => { };

    public int id;
    public bool consumable;
    public string place;

    void OnEnable()
    {
        CustomeIAP.SuccessPurchase += OnSuccess;
    }

    void OnDisable()
    {
        CustomeIAP.SuccessPurchase -= OnSuccess;
    }

    public void OnClick()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
            NoInetCheck();
        else
            CustomeIAP.instance.BuyRequest(id, consumable, place);
    }

    void OnSuccess(int _id, bool _isConsumable)
    {
        // Each enabled button hears every success, so only a consumable purchase of this button's
        // own id, marked consumable here too, goes on; id 3 then raises BuyExperiencePointCheck
        // and any other id BuyMoneyCheck.
        if (_id != id || !_isConsumable || !consumable)
            return;
        if (_id == 3)
            BuyExperiencePointCheck();
        else
            BuyMoney();
    }

    public static void BuyMoney()
    {
        BuyMoneyCheck();
    }
}
