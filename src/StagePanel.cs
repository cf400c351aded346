/*
 * Shows the stored location's stages in two pools at once, a compact bar list and larger stage
 * cards, along with the respect counter. OnShow and OnReview both redraw everything, so a panel
 * closing above this one refreshes it too.
 */
using UnityEngine;
using UnityEngine.UI;

public class StagePanel : BasePanel
{
    [SerializeField]
    public RespectPanelInfo respectPanelInfo;
    [SerializeField]
    public LocationPanelInfo locationInfo;
    [SerializeField]
    public GameObject modePrefab;
    [SerializeField]
    public StageBigInfoPool stageBigInfoPool;
    [SerializeField]
    public GameObject stagePrefab;

    public override void OnShow()
    {
        base.OnShow();
        OnReview();
    }

    public override void OnReview()
    {
        base.OnReview();
        RespectReview();
        LocationInfoReview();
    }

    public void OpenMenuScreen()
    {
        // Replaces every open panel with the menu.
        PanelManager.instance.OpenPanel(PanelID.MenuScreen);
    }

    private void RespectReview()
    {
        // Eight-digit zero padding, e.g. 42 becomes "00000042", before the shared formatter.
        string respectString = GameStats.GetRespect().ToString("00000000");

        respectPanelInfo.respectCount.text = GameStats.RescpectTextFormat(respectString);
        respectPanelInfo.alert.SetActive(false);
    }

    private void LocationInfoReview()
    {
        locationInfo.name.text = GameInfoParser.instance.GetLocationName(GameStats.GetLocation());
        locationInfo.icon.sprite = GameInfoParser.instance.GetLocationIcon(GameStats.GetLocation());
        locationInfo.stagesName.text = "Stages";

        // Bars and stage cards are cleared before rebuilding so that repeated refreshes do not
        // stack duplicates.
        locationInfo.stageInfoPool.DestroyAllBars();
        stageBigInfoPool.DestroyAllBars();
        // Both pools get one entry per stage, built with the same location and stage index, so bar
        // i and card i describe the same stage.
        for (int i = 0; i < GameInfoParser.instance.GetLocation()[GameStats.GetLocation()].stageInfo.Count; i++)
        {
            locationInfo.stageInfoPool.CreateBar(0, modePrefab);
            locationInfo.stageInfoPool.ShowInfoPanel(GameStats.GetLocation(), i);
            stageBigInfoPool.CreateBar(0, stagePrefab);
            stageBigInfoPool.ShowInfoPanel(GameStats.GetLocation(), i);
        }
    }
}
