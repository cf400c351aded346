using UnityEngine;

public class LargePackInAppHandler : RespectInAppHandler
{
	protected override void Success ()
	{
		// The amount is clamped by SetRespect, so a player near the cap loses the overflow.
		GameStats.SetRespect(GameStats.GetRespect() + CustomeBalance.scoreManyCoins);
		RespectReview(CustomeBalance.scoreManyCoins);

		base.Success();
	}
}
