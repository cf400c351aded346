/*
 * Unlocks everything on purchase: every character and every skin of each, counted by enum members,
 * every stage of every configured location, and no ads, then raises the shared refresh.
 * GameInfoParser.instance must be set, as it supplies the counts.
 */
using UnityEngine;

public class OfferInAppHandler : InAppHandler
{
	protected override void Success ()
	{
		for (int i = 0 ; i < GameInfoParser.instance.GetCharacterCount() ; i ++) {
			GameStats.SetBoughtCharacter(i, true);
		}

		for (int i = 0 ; i < GameInfoParser.instance.GetCharacterCount() ; i ++) {
			for (int j = 0 ; j < GameInfoParser.instance.GetSkinCount() ; j ++) {
				GameStats.SetBoughtSkin(i, j, true);
			}
		}

		for (int i = 0 ; i < GameInfoParser.instance.GetLocation().Count ; i ++) {
			for (int j = 0 ; j < GameInfoParser.instance.GetLocation()[i].stageInfo.Count ; j ++) {
				GameStats.SetBoughtStage(i, j, true);
			}
		}

		GameStats.SetBoughtNoAds(true);

		base.Success();
	}
}
