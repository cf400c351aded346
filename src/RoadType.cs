/// <summary>
/// Free-run locations as stored in "ChosenLocation".
/// </summary>
public enum RoadType
{
    CONSTRUCTION_SITE,
    TRAINING_BASE,
    DEPO,
    HALLOWEEN
}
