/// <summary>
/// Height of the obstacle an animation is made for: Top, or the default 0 for a low one.
/// </summary>
public enum HeightType
{
    Top = 1
}
