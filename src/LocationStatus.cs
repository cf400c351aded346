/// <summary>
/// Three states a location can have: Available, NotAvailable or Vip.
/// </summary>
public enum LocationStatus
{
	Available,
	NotAvailable,
	Vip
}
