/// <summary>
/// The runner menu's choice: game mode, chosen hero (0 for none) and whether it is locked, and the
/// stars and crutches the player has to unlock heroes.
/// </summary>
public static class LevelSelect
{
    public static string GameMode;
    public static int heroRunners;
    public static bool locked;
    public static int stars;
    public static int crutch;

    public static int maxEnergy => EnergyMenuPanelCanvas.maxEnergy;
}
