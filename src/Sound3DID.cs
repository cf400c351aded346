/// <summary>
/// Declares one identifier, sound1, with the underlying value 0.
/// </summary>
public enum Sound3DID
{
    sound1
}
