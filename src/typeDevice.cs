/// <summary>
/// Three device type values, in the order iphone, ipad, iphoneX.
/// </summary>
public enum typeDevice
{
	iphone,
	ipad,
	iphoneX
}
