/*
 * Describes purchasable items by kind and keeps ownership of non-consumables and subscriptions in
 * saved settings. The base class holds per-store product ids and display text. Its type and bought
 * properties dispatch to virtual methods that throw NotSupportedException unless a subclass
 * overrides them.
 */
using UnityEngine;

public class PELLATORItemBase
{
    [Header("ID в аппе")]
    public string id;
    [Header("ID на маркете")]
    public string idOSX;
    public string idIOS;
    public string idAmazon;
    public string idTVOS;
    public string idGooglePlay;
    public string idWindowsStore;

    public string Title;

    /// <summary>
    /// Description and price are not serialized; they are filled at runtime, as the fake store's
    /// Init does.
    /// </summary>
    [System.NonSerialized]
    public string description;
    [System.NonSerialized]
    public string price;

    public UnityEngine.Purchasing.ProductType type { get { return GetItemType(); } }
    public bool bought { get { return GetBought(); } set { SetBought(value); } }

    protected virtual UnityEngine.Purchasing.ProductType GetItemType()
    {
        throw new System.NotSupportedException();
    }

    protected virtual bool GetBought()
    {
        throw new System.NotSupportedException();
    }

    protected virtual void SetBought(bool val)
    {
        throw new System.NotSupportedException();
    }
}

[System.Serializable]
public class PELLATORItemConsumable : PELLATORItemBase
{ 
    [Space]
    public int value;
    protected override UnityEngine.Purchasing.ProductType GetItemType()
    {
        return UnityEngine.Purchasing.ProductType.Consumable;
    }

    /// <summary>
    /// Consumables never report as bought and ignore SetBought, since each purchase is used up.
    /// </summary>
    protected override bool GetBought()
    {
        return false;
    }

    protected override void SetBought(bool val)
    {
        //one time use
        return;
    }
}
[System.Serializable]
public class PELLATORItemNonconsumable : PELLATORItemBase
{
    protected override UnityEngine.Purchasing.ProductType GetItemType()
    {
        return UnityEngine.Purchasing.ProductType.NonConsumable;
    }

    /// <summary>
    /// Ownership is a boolean under "InApp.NonConsumable." plus id, so two items sharing an id
    /// share the flag.
    /// </summary>
    protected override bool GetBought()
    {
        return PlayerPrefsHelper.GetBool("InApp.NonConsumable." + id);
    }

    protected override void SetBought(bool val)
    {
        PlayerPrefsHelper.SetBool("InApp.NonConsumable." + id, val);
    }
}

[System.Serializable]
public class PELLATORItemSubscription : PELLATORItemBase
{
    protected override UnityEngine.Purchasing.ProductType GetItemType()
    {
        return UnityEngine.Purchasing.ProductType.Subscription;
    }

    protected override bool GetBought()
    {
        // Stored like non-consumables, but under the "InApp.Subscription." prefix.
        return PlayerPrefsHelper.GetBool("InApp.Subscription." + id);
    }

    protected override void SetBought(bool val)
    {
        PlayerPrefsHelper.SetBool("InApp.Subscription." + id, val);
    }
}
