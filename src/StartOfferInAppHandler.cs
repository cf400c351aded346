/*
 * Start-offer purchase: unlocks all skins of character 0, sets its three upgrades to 2, and closes
 * the offer panel.
 */
using UnityEngine;

public class StartOfferInAppHandler : InAppHandler {
    private void Start() {
        // Overrides any inspector purchaseID with the start offer ID.
        this.purchaseID = GameStats.startOfferID;
    }

    protected override void Success() {
        for (int skinIndex = 0; skinIndex < GameInfoParser.instance.GetSkinCount(); skinIndex++) {
            GameStats.SetBoughtSkin(0, skinIndex, true);
        }
        GameStats.SetUpdateData(0, CharacterData.Speed, 2);
        GameStats.SetUpdateData(0, CharacterData.Mastery, 2);
        GameStats.SetUpdateData(0, CharacterData.Tricks, 2);
        if (PanelManager.instance) {
            PanelManager.instance.ClosePanel(PanelID.StartOfferScreen);
        }
        base.Success();
    }
}
