/// <summary>
/// Free-run locations as stored in "ChosenLocation"; the Halloween road is stored as 13, the value
/// HalloweenSwitcherCharacterContent reads.
/// </summary>
public enum RoadType
{
    CONSTRUCTION_SITE,
    TRAINING_BASE,
    DEPO,
    HALLOWEEN = 13
}
