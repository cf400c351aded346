/*
 * On purchase success, flags experience as bought, then runs base success handling.
 */
using UnityEngine;

public class ExpInAppHandler : InAppHandler {
    protected override void Success() {
        GameStats.SetBoughtExp(true);
        base.Success();
    }
}
