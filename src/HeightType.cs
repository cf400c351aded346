/// <summary>
/// Height of the obstacle an animation is made for.
/// </summary>
public enum HeightType
{
    Bottom,
    Top
}
