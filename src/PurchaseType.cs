/// <summary>
/// Three purchase type values: ads, respect and money.
/// </summary>
public enum PurchaseType
{
	ads,
	respect,
	money
}
