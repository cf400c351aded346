/// <summary>
/// Free-run locations as stored in "ChosenLocation"; the Halloween road is stored as 13, the value
/// HalloweenSwitcherCharacterContent reads.
/// </summary>
public enum RoadType
{
    HALLOWEEN = 13
}
