/*
 * Drives PanelManager with one exit panel and one menu panel. The start panel opens on the first
 * frame, and a cooperative open and a close show and hide the exit panel through its canvas group
 * alpha. A plain open then leaves the exit panel as the only current panel.
 */
using UnityEngine;
using Xunit;

public class PanelTests : EngineTest
{
    [Fact]
    public void PanelManagerOpensStartPanelAndClosesIt()
    {
        PanelManager manager = null;
        BasePanel exit = null, menu = null;
        EngineHost.Build(() =>
        {
            manager = Make<PanelManager>();
            exit = Make<ExitPanel>();
            exit.panelID = PanelID.ExitScreen;
            exit.canvasGroup = exit.gameObject.AddComponent<CanvasGroup>();
            menu = Make<BasePanel>();
            menu.panelID = PanelID.MenuScreen;
            manager.panel.Add(exit);
            manager.panel.Add(menu);
            manager.startPanelID = PanelID.MenuScreen;
        });
        EngineHost.Frame();
        Assert.True(manager.containPanelID(PanelID.MenuScreen));

        manager.OpenCooperativePanel(PanelID.ExitScreen);
        Assert.Equal(1f, exit.canvasGroup.alpha);
        manager.ClosePanel(PanelID.ExitScreen);
        Assert.Equal(0f, exit.canvasGroup.alpha);
        Assert.False(manager.containPanelID(PanelID.ExitScreen));

        manager.OpenPanel(PanelID.ExitScreen);
        Assert.Equal(new[] { exit }, manager.currentPanel);
    }
}
