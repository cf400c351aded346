/*
 * Adds the small pack's respect from BalancerManager to the balance, reports that amount for
 * counters, then raises the shared refresh.
 */
using UnityEngine;

public class SmallPackInAppHandler : RespectInAppHandler
{
	protected override void Success ()
	{
		GameStats.SetRespect(GameStats.GetRespect() + BalancerManager.Instance.inAppSettings.smallPackValue);
		RespectReview(BalancerManager.Instance.inAppSettings.smallPackValue);

		base.Success();
	}
}
