using UnityEngine;

public class SmallPackInAppHandler : RespectInAppHandler
{
	protected override void Success ()
	{
		// The amount is clamped by SetRespect, so a player near the cap loses the overflow.
		GameStats.SetRespect(GameStats.GetRespect() + CustomeBalance.scoreLittleCoins);
		RespectReview(CustomeBalance.scoreLittleCoins);

		base.Success();
	}
}
