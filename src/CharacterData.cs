/// <summary>
/// The characteristics a character can level up.
/// </summary>
public enum CharacterData
{
    Speed,
    Mastery,
    Tricks
}
