/*
 * Simulates a store without contacting one. Init gives every item a placeholder title, description
 * and price and then signals readiness, and Buy completes each purchase right after the base
 * bookkeeping.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System;

public class PELLATORStoreFake : PELLATORStoreBase
{
    public override void Init(PELLATORItemBase[] items)
    {
        foreach (var i in items)
        {
            i.Title = "test title";
            i.description = "test description";
            i.price = "$999.99";
        }
        Initialized();
    }
    public override void Buy(PELLATORItemBase i, Action<PELLATORItemBase> c, Action<PELLATORItemBase> f)
    {
        base.Buy(i,c,f);
        Debug.Log("[DDDSTORE]: fake buying "+i.id);
        Purchase(i);
    }

}
