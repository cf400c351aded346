/*
 * Confirms exiting: Close dismisses the screen, Exit quits the app, and Back acts as Close.
 */
using UnityEngine;

public class ExitPanel : BasePanel
{
    public void Close()
    {
        PlayTap();
        PanelManager.instance.ClosePanel(PanelID.ExitScreen);
    }

    public void Exit()
    {
        PlayTap();
        Application.Quit();
    }

    public override void Back()
    {
        base.Back();
        Close();
    }
}
