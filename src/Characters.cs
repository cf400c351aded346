/// <summary>
/// Playable characters; the value is the character index used by GameStats.
/// </summary>
public enum Characters
{
    Character1,
    Character2,
    Character3,
    Character4,
    Character5
}
