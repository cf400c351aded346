/*
 * Serializable record of the current purchase, its price and a list of purchase IDs.
 */
using System.Collections.Generic;

[System.Serializable]
public class PurchaseIDSuccess
{
    public string currentPurchase;
    public int currentPrice;
    public List<string> purchaseID = new List<string>();
}
