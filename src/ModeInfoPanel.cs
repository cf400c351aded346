/*
 * Shows a stage's name and its star progress from GameInfoParser.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class ModeInfoPanel : MonoBehaviour
{
    public Text stageName;
    public Image progress;
    public TextPic textProgress;

    public void ShowMode(int location, int stage)
    {
        // Stage index is zero-based, so stage 0 is shown as "Stage 1".
        stageName.text = "Stage" + " " + (stage + 1);
        progress.fillAmount = GameInfoParser.instance.GetStarProgressFromStage(location, stage);

        // For 2 stars of a maximum of 3 the label reads "star 2/3".
        textProgress.text = "star " +
        GameInfoParser.instance.GetStarFromStage(location, stage) + "/" +
        GameInfoParser.instance.GetMaxStarFromStage(location, stage);
    }
}
