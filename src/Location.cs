/// <summary>
/// Names of stored keys: each value's name is the PlayerPrefs key.
/// </summary>
public enum Location
{
    ChosenLocation
}
