/// <summary>
/// Skins of a character; the value is the skin index used by GameStats, Skin1 being the default.
/// </summary>
public enum Skins
{
    Skin1,
    Skin2,
    Skin3
}
