/// <summary>
/// The screen type that BasePanel implements.
/// </summary>
public interface IPanel
{
}
