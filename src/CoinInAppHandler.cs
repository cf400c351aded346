/*
 * On purchase success, flags coins as bought, then runs base success handling.
 */
using UnityEngine;

public class CoinInAppHandler : InAppHandler {
    protected override void Success() {
        GameStats.SetBoughtCoin(true);
        base.Success();
    }
}
