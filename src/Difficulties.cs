/// <summary>
/// Three difficulty values, in the order Easy, Normal, Hard.
/// </summary>
public enum Difficulties
{
	Easy,
	Normal,
	Hard
}
