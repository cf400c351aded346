/*
 * Adds the large pack's respect from BalancerManager to the balance, reports that amount for
 * counters, then raises the shared refresh.
 */
using UnityEngine;

public class LargePackInAppHandler : RespectInAppHandler
{
	protected override void Success ()
	{
		GameStats.SetRespect(GameStats.GetRespect() + BalancerManager.Instance.inAppSettings.largePackValue);
		RespectReview(BalancerManager.Instance.inAppSettings.largePackValue);

		base.Success();
	}
}
