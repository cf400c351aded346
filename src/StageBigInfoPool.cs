/*
 * Adds stage info panels to a vertical scroll-snap list and scrolls to the selected stage; the
 * static ReviewInfo call re-scrolls every enabled instance through one shared event.
 */
using UnityEngine;

public class StageBigInfoPool : BarPool
{
    public delegate void ReviewInformationDelegate();
    public static event ReviewInformationDelegate ReviewInformationEvent;

    public UnityEngine.UI.Extensions.VerticalScrollSnap verticalScrollSnap;

    public void ShowInfoPanel(int location, int stage)
    {
        Bar.transform.localScale = Vector3.one;
        Bar.GetComponent<StageInfoPanel>().ShowStage(location, stage);
        verticalScrollSnap.AddChild(Bar);

        Review();
    }

    private void OnEnable()
    {
        // Subscribing only while enabled keeps the static event from reaching disabled instances.
        ReviewInformationEvent += Review;
    }

    private void OnDisable()
    {
        ReviewInformationEvent -= Review;
    }

    public static void ReviewInfo()
    {
        if(ReviewInformationEvent != null)
        {
            ReviewInformationEvent();
        }
    }

    private void Review()
    {
        // Pages run in reverse stage order: with 5 stages and stage 1 selected, page (5 - 1) - 1 =
        // 3 is shown.
        verticalScrollSnap.ChangePage((GameInfoParser.instance.GetLocation()[GameStats.GetLocation()].stageInfo.Count - 1) - GameStats.GetSelectStage(GameStats.GetLocation()));
    }
}
