/// <summary>
/// Reward is paid in respect points; Star prices are reached with collected stars.
/// </summary>
public enum Currency
{
    Reward,
    Star
}
