/// <summary>
/// Non-consumable ids passed to CustomeIAP.BuyRequest.
/// </summary>
public enum Purchases
{
    NoAds
}
