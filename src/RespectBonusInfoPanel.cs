/*
 * Shows the product of an up bonus and a down multiplier with a plus sign. It also shows the up
 * bonus's sign and shining sprites at native size and keeps the product for GetRespectValue.
 */
using UnityEngine;
using UnityEngine.UI;

public class RespectBonusInfoPanel : MonoBehaviour
{
    public Image respectSign;
    public Image respectShining;
    public Text respectValueText;

    private int respectValue;

    public void SetRespectValue(BonusUpSettings bonusUpSettings, BonusDownSettings bonusDownSettings)
    {
        // An up value of 50 and a down value of 3 store 150 and show "+150".
        respectValue = bonusUpSettings.value * bonusDownSettings.value;
        respectValueText.text = "+" + respectValue;        
        respectSign.sprite = bonusUpSettings.sign;
        respectShining.sprite = bonusUpSettings.shining;
        respectSign.SetNativeSize();
        respectShining.SetNativeSize();
    }

    public int GetRespectValue()
    {
        return respectValue;
    }
}
