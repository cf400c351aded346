/*
 * Adds a static event carrying a respect amount; RespectReview raises it only when something is
 * subscribed, and the pack handlers and GameStats.RespectReview call it.
 */
using UnityEngine;

public class RespectInAppHandler : InAppHandler
{
	public delegate void ReviewRespectInformationDelegate (int money);
	public static event ReviewRespectInformationDelegate ReviewRespectInformationEvent;

	public static void RespectReview (int money)
	{
		if (ReviewRespectInformationEvent != null) {
			ReviewRespectInformationEvent(money);
		}
	}
}
