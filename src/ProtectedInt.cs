/// <summary>
/// Holds an int; converts to and from int both ways, so it compares and computes like one.
/// </summary>
[System.Serializable]
public struct ProtectedInt
{
    private int value;

    public ProtectedInt(int value)
    {
        this.value = value;
    }

    public static implicit operator ProtectedInt(int value)
    {
        return new ProtectedInt(value);
    }

    public static implicit operator int(ProtectedInt protectedInt)
    {
        return protectedInt.value;
    }

    public override string ToString()
    {
        return value.ToString();
    }
}
