/// <summary>
/// Rule set of a mission level.
/// </summary>
public enum GameMode
{
    CheckpointRun,
    TimeRace,
    ComboRace
}
