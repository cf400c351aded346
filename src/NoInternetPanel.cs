/*
 * Closing the no-internet notice removes it from the open panels, then asks the ads manager for a
 * usual ad.
 */
using UnityEngine;

public class NoInternetPanel : BasePanel
{
    public void Close()
    {
        PanelManager.instance.ClosePanel(PanelID.NoInternetScreen);

        AdsManager.instance.ShowUsualAds();
    }

    public override void OnHide()
    {
        base.OnHide();
    }

    public override void Back()
    {
        base.Back();
        Close();
    }
}
