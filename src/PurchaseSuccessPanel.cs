/*
 * Pauses the game while the purchase confirmation is shown, saving Time.timeScale in OnShow and
 * restoring it in OnHide.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PurchaseSuccessPanel : BasePanel
{

    private float currentTimeScale;


    public void Close()
    {
        PlayTap();
        PanelManager.instance.ClosePanel(PanelID.PurchaseSuccessScreen);
    }

    public override void OnHide()
    {
        base.OnHide();
        // Restores the saved value instead of 1, so a game that was already paused stays paused.
        Time.timeScale = currentTimeScale;
    }

    public override void OnShow()
    {
        base.OnShow();
        currentTimeScale = Time.timeScale;
        Time.timeScale =0;
    }

    public override void Back()
    {
        base.Back();
        Close();
    }
}
