/// <summary>
/// Show, refresh and hide calls that PanelManager makes on a screen.
/// </summary>
public interface IPanel
{
    void OnShow();
    void OnReview();
    void OnHide();
    void Back();
}
