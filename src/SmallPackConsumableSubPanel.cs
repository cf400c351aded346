/*
 * A consumable shop entry that adds to the base refresh a bonus line: a plus sign followed by the
 * formatted small-pack amount from the in-app settings.
 */
using UnityEngine;
using UnityEngine.UI;
public class SmallPackConsumableSubPanel : ConsumableSubPanel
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
			bonusText.text = "+" + GameInfoParser.instance.CurrencyFormat(GccParser.Instance.InappSettings.smallPack);
        }
    }
    #endregion
    #endregion
}
