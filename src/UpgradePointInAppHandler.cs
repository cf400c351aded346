/*
 * On success adds 5 to the saved ExperiencePointForInapp value (default 0), then runs base
 * success.
 */
using UnityEngine;

public class UpgradePointInAppHandler : InAppHandler {
    protected override void Success() {
        PlayerPrefsHelper.SetInt("ExperiencePointForInapp", PlayerPrefsHelper.GetInt("ExperiencePointForInapp", 0) + 5);
        base.Success();
    }
}
