/*
 * Offers the player extra time in exchange for a rewarded ad, freezing the game while the panel is
 * up. OnShow loads the timer settings for the current mode and location, puts the bonus seconds
 * into the label, saves the time scale and sets it to zero. OnHide puts the saved scale back.
 * CallReward shows the ad, and a successful view raises the add-time event and closes the panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class AddTimePanel : BasePanel {
    private ModeSettings currentModeSettings;
    private TimerSettings currentTimerSettings;

    public Text addTimeText;

    private float currentTimeScale;

    void ModeReview()
    {
        // Stage and level are looked up for the location returned by the same GetLocation call, so
        // all four arguments describe one place.
        currentModeSettings =
            GameInfoParser.instance.modeSettings(GameStats.GetFreeRunMode(), GameStats.GetLocation(),
                GameStats.GetStage(GameStats.GetLocation()),
                GameStats.GetLevel(GameStats.GetLocation()));
        currentTimerSettings = currentModeSettings.timerSettings;
        var localizator = Localizator.Localize("[AddXseconds]");
        // The "#" placeholder in the localized text is replaced with the configured bonus.
        // Concatenating with string.Empty turns the number into text.
        localizator = localizator.Replace("#", currentTimerSettings.addTimeFromAddTimePanel + string.Empty);
        addTimeText.text = localizator;
    }

    public void Close()
    {
        Analytics.CloseAddTimePanel();
        PanelManager.instance.ClosePanel(PanelID.AddTimeScreen);
    }

    public override void OnShow()
    {
        base.OnShow();
        Analytics.OpenAddTimePanel();
        ModeReview();
        // The time scale is saved before it is zeroed, so OnHide restores whatever scale was
        // active rather than assuming 1.
        currentTimeScale = Time.timeScale;
        Time.timeScale = 0;
    }

    public override void OnHide()
    {
        base.OnHide();
        Time.timeScale = currentTimeScale;
    }

    public override void Back()
    {
        base.Back();
        Close();
    }

    public void CallReward()
    {
        PlayTap();
        AdsManager.Instance.ShowReward(panelID.ToString(), null, SuccessReward, null);
    }

    void SuccessReward()
    {
        // The reward event fires only from the ad's success callback. A failed or skipped ad
        // closes nothing and grants nothing.
        ModelManager.CallAddTimePanelEvent();
        Close();
    }
}
