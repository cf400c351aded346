/*
 * On success marks every skin of every character as bought, sets the all-skins flag, then runs
 * base success.
 */
using UnityEngine;

public class SkinsInAppHandler : InAppHandler {
    protected override void Success() {
        for (int characterIndex = 0; characterIndex < GameInfoParser.instance.GetCharacterCount(); characterIndex++) {
            for (int skinIndex = 0; skinIndex < GameInfoParser.instance.GetSkinCount(); skinIndex++) {
                GameStats.SetBoughtSkin(characterIndex, skinIndex, true);
            }
        }
        GameStats.SetBoughtSkins(true);
        base.Success();
    }
}
