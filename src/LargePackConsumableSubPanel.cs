/*
 * A consumable shop entry that adds to the base refresh a bonus line: a plus sign followed by the
 * formatted large-pack amount from the in-app settings.
 */
using UnityEngine;
using UnityEngine.UI;

public class LargePackConsumableSubPanel : ConsumableSubPanel
{
    #region Serialize Fields
    public Text bonusText;
    #endregion
    
    #region Methods
    #region Override
    public override void ReviewPanel()
    {
        base.ReviewPanel();
        if (bonusText != null)
        {
			bonusText.text = "+" + GameInfoParser.instance.CurrencyFormat(GccParser.Instance.InappSettings.largePack);
        }
    }
    #endregion
    #endregion

}
