/*
 * Shows a round summary while pausing the game: OnShow saves the time scale and sets it to zero,
 * and OnHide restores the saved value, so the two must alternate.
 */
using UnityEngine;
using UnityEngine.UI;

public class NextRoundPanel : BasePanel
{
    public Text roundHeadLabel;

    private float currentTimeScale;

    private int roundCount = 14;

    public void Close()
    {
        PanelManager.instance.ClosePanel(PanelID.NextRoundScreen);
    }

    public override void OnHide()
    {
        base.OnHide();

        Time.timeScale = currentTimeScale;
    }

    public override void OnShow()
    {
        base.OnShow();

        if (roundHeadLabel != null)
        {
            string localize = Localizator.Localize("[round_end_main]");
            // The % mark becomes the stored round minus one over 14: a stored 5 gives "4/14", and
            // a missing key gives "-1/14".
            localize = localize.Replace("%", (PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_Round", 0) - 1) + "/" + roundCount);
            roundHeadLabel.text = localize.ToUpper();
        }

        currentTimeScale = Time.timeScale;
        Time.timeScale = 0f;
    }

    public override void Back()
    {
        base.Back();
        Close();
    }
}
