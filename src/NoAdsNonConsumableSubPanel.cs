/*
 * A non-consumable entry whose button label is looked up in AdsButtonText by the current language
 * and upper-cased after the base refresh.
 */
using UnityEngine;
using UnityEngine.UI;
public class NoAdsNonConsumableSubPanel : NonConsumableSubPanel
{
    #region Serialize Fields
    public Text purchaseButtonText;
    #endregion
    
    #region Methods
    #region Override
    public override void ReviewPanel()
    {
        base.ReviewPanel();
        if (purchaseButtonText != null)
        {
			purchaseButtonText.text = GccParser.Instance.AdsButtonText[LocalizeSpace.Localizator.Instance.CurrentLanguage].ToUpper();
        }
    }
    #endregion
    #endregion
}
