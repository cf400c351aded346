/*
 * Keeps the given up-bonus settings for GetBonusUpSettings and shows their value with no prefix.
 * It also shows their sign and shining sprites, resized to native size.
 */
using UnityEngine;
using UnityEngine.UI;

public class RespectBonusUpInfoPanel : MonoBehaviour
{
    public Image respectSign;
    public Image respectShining;
    public Text respectValueText;

    private BonusUpSettings bonusUpSettings;



    public void SetRespectValue(BonusUpSettings bonusSettings)
    {
        bonusUpSettings = bonusSettings;
        respectValueText.text = bonusSettings.value + "";
		respectSign.sprite = bonusSettings.sign;
		respectShining.sprite = bonusSettings.shining;
		respectSign.SetNativeSize();
		respectShining.SetNativeSize();
	}

    public BonusUpSettings GetBonusUpSettings()
    {
        return bonusUpSettings;
    }
}
