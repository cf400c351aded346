/*
 * A full-screen variant of the non-consumable entry. After the base refresh, it fills the button
 * label and two benefit lines from localized strings.
 */
using UnityEngine;
using UnityEngine.UI;
public class FullScreenOfferNonConsumableSubPanel : NonConsumableSubPanel
{
	#region Serialize Fields
	[SerializeField]
	private Text moreMastery;
	[SerializeField]
	private Text moreSpeed;
	public Text purchaseButtonText;
	#endregion
	#region Constants
	/// <summary>
	/// This rich-text fragment is inserted by string.Format into the MoreSpeed and MoreMastery
	/// strings.
	/// </summary>
	protected const string percent = "<color=#FFBD2BFF>+100%</color>";
	#endregion
	#region Override
	public override void ReviewPanel()
	{
		base.ReviewPanel ();
		if (purchaseButtonText != null)
		{
			purchaseButtonText.text = LocalizeSpace.Localizator.Instance.GetWord("GetTheCoolestShoes").ToUpper();
		}
		if (moreSpeed != null)
		{
			string percentText = string.Format (LocalizeSpace.Localizator.Instance.GetWord ("MoreSpeed"), percent);
			moreSpeed.text = percentText;
		}
		if (moreMastery != null)
		{
			string percentText = string.Format (LocalizeSpace.Localizator.Instance.GetWord ("MoreMastery"), percent);
			moreMastery.text = percentText;
		}
			
	}
	#endregion
}
