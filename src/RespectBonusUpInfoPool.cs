/*
 * ShowInfoPanel resets the Bar's scale and hands the settings to its RespectBonusUpInfoPanel.
 */
using UnityEngine;

public class RespectBonusUpInfoPool : BarPool
{
    public void ShowInfoPanel(BonusUpSettings bonusSettings)
    {
        Bar.transform.localScale = Vector3.one;
        Bar.GetComponent<RespectBonusUpInfoPanel>().SetRespectValue(bonusSettings);
    }
}
