using UnityEngine;

/// <summary>
/// Pause overlay; closing removes only itself and refreshes the panels underneath.
/// </summary>
public class PausePanel : BasePanel
{
    [SerializeField]
    public RespectPanelInfo respectPanelInfo;

    public void Close()
    {
        PanelManager.instance.ClosePanel(PanelID.PauseScreen);
    }

    public override void OnHide()
    {
        base.OnHide();
        // GamePanel stops time when it opens the pause; leaving it lets the game go on.
        Time.timeScale = 1;
    }

    public override void Back()
    {
        base.Back();
        Close();
    }

    private void RespectReview()
    {
        string respectString = GameStats.GetRespect().ToString("00000000");

        respectPanelInfo.respectCount.text = GameStats.RescpectTextFormat(respectString);
        respectPanelInfo.alert.SetActive(false);
    }
}
