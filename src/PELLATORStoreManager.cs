/*
 * Awake joins the three inspector arrays into one item list, in the order consumables,
 * nonconsumables, subscriptions, and starts the store with that list. FindItemByID searches the
 * list and BuyItem passes straight to the store. Both depend on Awake having run, because items is
 * null until then.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Scene entry to the PELLATOR store: holds the items and hands buying to the store.
/// </summary>
public class PELLATORStoreManager : MonoBehaviour
{
    public static PELLATORStoreManager Instance;
    public static event Action<bool> onRestorePurchases = (a) => { };

    public PELLATORItemConsumable[] consumables = new PELLATORItemConsumable[0];
    public PELLATORItemNonconsumable[] nonconsumables = new PELLATORItemNonconsumable[0];
    public PELLATORItemSubscription[] subscriptions = new PELLATORItemSubscription[0];

    public PELLATORStoreBase store = new PELLATORStoreBase();

    private PELLATORItemBase[] items;

    void Awake()
    {
        Instance = this;
        items = consumables.Cast<PELLATORItemBase>().Concat(nonconsumables).Concat(subscriptions).ToArray();
        store.Init(items);
    }

    public PELLATORItemBase FindItemByID(string id)
    {
        // If two items share an id, the one that comes first in the joined list is returned; an
        // unknown id gives null.
        return items.FirstOrDefault(i => i.id == id);
    }

    public void BuyItem(PELLATORItemBase item, Action<PELLATORItemBase> done, Action<PELLATORItemBase> fail)
    {
        store.Buy(item, done, fail);
    }
}
