/*
 * ShowInfoPanel resets the Bar's scale to one and passes the settings to its
 * RespectBonusDownInfoPanel.
 */
using UnityEngine;

public class RespectBonusDownInfoPool : BarPool
{
    public void ShowInfoPanel(BonusDownSettings bonusSettings)
    {
        Bar.transform.localScale = Vector3.one;
        Bar.GetComponent<RespectBonusDownInfoPanel>().SetRespectValue(bonusSettings);
    }
}
