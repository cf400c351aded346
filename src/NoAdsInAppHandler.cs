/*
 * Records the no-ads purchase, hides the banner, then raises the shared refresh.
 */
using UnityEngine;

public class NoAdsInAppHandler : InAppHandler
{
	protected override void Success ()
	{
		GameStats.SetBoughtNoAds(true);
		AMEvents.Ad.Banner.DisableAd();

		base.Success();
	}
}
