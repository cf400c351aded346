/*
 * Two spawn modes, Static and OnDirection, in the MagicalFX namespace.
 */
namespace MagicalFX
{
	public enum SpawnMode
	{
		Static,
		OnDirection
	}
}
