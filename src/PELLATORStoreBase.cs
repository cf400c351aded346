/*
 * Init registers every item id with its product type and starts Unity IAP with this object as the
 * listener. OnInitialized keeps the controller, copies the store's localized texts onto the items
 * and sets ready. Buy remembers one pending item with its success and failure callbacks, and the
 * IAP answers resolve them: ProcessPurchase marks the item bought, and OnPurchaseFailed reports
 * the pending item. A second Buy made before the first gets its answer replaces the first item and
 * its callbacks.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Store behind PELLATORStoreManager: sells the items through Unity IAP. Subclasses may replace
/// Init and Buy; they report back through Initialized and Purchase.
/// </summary>
public class PELLATORStoreBase : IStoreListener
{
    private PELLATORItemBase[] items = new PELLATORItemBase[0];
    private IStoreController controller;
    private bool ready;
    private PELLATORItemBase current;
    private Action<PELLATORItemBase> onDone;
    private Action<PELLATORItemBase> onFail;

    public virtual void Init(PELLATORItemBase[] items)
    {
        this.items = items;
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (var i in items)
            builder.AddProduct(i.id, i.type);
        UnityPurchasing.Initialize(this, builder);
    }

    protected void Initialized()
    {
        ready = true;
    }

    /// <summary>
    /// Keeps the callbacks for the answer; fails at once while the store is not ready.
    /// </summary>
    public virtual void Buy(PELLATORItemBase i, Action<PELLATORItemBase> c, Action<PELLATORItemBase> f)
    {
        current = i;
        onDone = c;
        onFail = f;
        // Until initialization finishes, the failure callback runs at once, before Buy returns.
        if (!ready)
            Failed(i);
        else if (controller != null)
            controller.InitiatePurchase(i.id);
    }

    protected void Purchase(PELLATORItemBase i)
    {
        i.bought = true;
        // The callback is taken before Clear erases it. A purchase of any other item, such as one
        // that arrives without a Buy, still sets bought but calls nothing.
        Action<PELLATORItemBase> done = i == current ? onDone : null;
        if (i == current)
            Clear();
        if (done != null)
            done(i);
    }

    private void Failed(PELLATORItemBase i)
    {
        Action<PELLATORItemBase> fail = onFail;
        Clear();
        if (fail != null)
            fail(i);
    }

    private void Clear()
    {
        current = null;
        onDone = null;
        onFail = null;
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        this.controller = controller;
        foreach (var i in items)
        {
            var p = controller.products.WithID(i.id);
            // A product with an empty localized title leaves the item's own title, description and
            // price in place.
            if (p != null && p.metadata.localizedTitle != string.Empty)
            {
                i.Title = p.metadata.localizedTitle;
                i.description = p.metadata.localizedDescription;
                i.price = p.metadata.localizedPriceString;
            }
        }
        Initialized();
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("[DDDSTORE]: init failed " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        var item = items.FirstOrDefault(i => i.id == e.purchasedProduct.definition.id);
        if (item != null)
            Purchase(item);
        // Complete is returned even when no item has the purchased id.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product p, PurchaseFailureReason reason)
    {
        Debug.Log("[DDDSTORE]: purchase failed " + p.definition.id + " " + reason);
        if (current != null)
            Failed(current);
    }
}
