/*
 * A shop entry for a free rewarded-ad spin. It shows the free label and the button only while
 * InterstitialManager reports a reward as ready, and on top of the base subscriptions it also
 * refreshes on the reward-ready event. A tap with a ready reward logs it and plays the ad. The
 * success callback logs the turn and opens the bonus panel.
 */
using UnityEngine;
using UnityEngine.UI;
public class RewardSubPanel : PurchaseSubPanel
{
	#region Override
    protected override void SubscribePanel()
    {
        base.SubscribePanel();
        InterstitialManager.RewardReadyEvent += ReviewPanel;
    }
    protected override void UnsubscribePanel()
    {
        base.UnsubscribePanel();
        InterstitialManager.RewardReadyEvent -= ReviewPanel;
    }
	public override void ReviewPanel()
	{
		base.ReviewPanel();
		if (purchasePrice != null)
		{
			// The same readiness flag drives all three elements, so the price label, the button
			// and the not-available sign always agree.
			purchasePrice.text = InterstitialManager.Instance.IsRewardReady ? LocalizeSpace.Localizator.Instance.GetWord("free_price").ToUpper () : string.Empty;
		}
		if (purchaseButton != null)
		{
            purchaseButton.SetActive(InterstitialManager.Instance.IsRewardReady);
		}
		if (notAvailableSign != null)
		{
            notAvailableSign.SetActive(!InterstitialManager.Instance.IsRewardReady);
		}
	}
	#endregion
	#region Calls
	public void OpenRouletteScreen()
	{
        // Readiness is checked again at tap time; a tap while no reward is ready does nothing, and
        // nothing is logged.
        if (InterstitialManager.Instance.IsRewardReady)
        {
            Analytics.Menu_FreeCoins();
            InterstitialManager.Instance.ShowReward("BonusPanel", null, SuccessOpen);
        }
	}

    private void SuccessOpen()
    {
        Analytics.Menu_FreeCoins_Turn("true");
        UIManager.PanelManager.Instance.OpenCooperativePanel(typeof(BonusPanel), UIManager.PanelPosition.Last);
    }
	#endregion
}
