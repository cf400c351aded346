/*
 * Adds the medium pack's respect from BalancerManager to the balance, reports that amount for
 * counters, then raises the shared refresh.
 */
using UnityEngine;

public class MediumPackInAppHandler : RespectInAppHandler
{
	protected override void Success ()
	{
		GameStats.SetRespect(GameStats.GetRespect() + BalancerManager.Instance.inAppSettings.mediumPackValue);
		RespectReview(BalancerManager.Instance.inAppSettings.mediumPackValue);

		base.Success();
	}
}
