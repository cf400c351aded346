/*
 * Keeps the given settings for GetBonusDownSettings and shows their value as a multiplier, so 3
 * reads "x3". The getter returns whatever was last set.
 */
using UnityEngine;
using UnityEngine.UI;

public class RespectBonusDownInfoPanel : MonoBehaviour
{
    public Text respectValueText;

    private BonusDownSettings bonusDownSettings;

    public void SetRespectValue(BonusDownSettings bonusSettings)
    {
        bonusDownSettings = bonusSettings;
        respectValueText.text = "x" + bonusSettings.value;
    }

    public BonusDownSettings GetBonusDownSettings()
    {
        return bonusDownSettings;
    }
}
