/// <summary>
/// Names of the animator parameters the bots' animator states set.
/// </summary>
public enum AIParameter
{
    JumpLowID,
    TrickJumpIndexInt,
    TrickSlideIndexInt
}
