/*
 * Settings panel that, when shown, subscribes to respect-change events, refreshes the respect
 * counter, config text and four sliders from GameStats, and may open an offer. Each slider
 * callback stores its value in GameStats and then pushes it to the audio or controller singleton
 * if one is present. OnHide removes the subscription, so shows and hides must pair up.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class OptionsPanel : BasePanel
{
    [SerializeField] public RespectPanelInfo respectPanelInfo;
    [SerializeField] public GameObject policyText;
    [SerializeField] public Text configVersion;
    [SerializeField] public Slider musicSlider;
    [SerializeField] public Slider soundSlider;
    [SerializeField] public Slider sensitivityXSlider;
    [SerializeField] public Slider sensitivityYSlider;

    public override void OnShow()
    {
        base.OnShow();
        // Paired with Unsubscribe in OnHide; a second show without a hide would attach
        // RespectEvent twice, because += on an event does not skip duplicates.
        Subscribe();
        OnReview();
        if (AdsManager.Instance.CanBeggarShow()) BalancerManager.Instance.OpenOffer();
        policyText.SetActive(true);
    }

    public override void OnReview()
    {
        base.OnReview();

        RespectReview();
        configVersion.text = BalancerManager.Instance.GetConfig();

        musicSlider.value = GameStats.GetMusicVolume();
        soundSlider.value = GameStats.GetSoundVolume();
        
        sensitivityXSlider.value = GameStats.GetSensitivityXVolume();
        sensitivityYSlider.value = GameStats.GetSensitivityYVolume();
    }

    public void OpenShopScreen()
    {
        // The shop opens only while gameInfo.paid is false; otherwise the tap does nothing, not
        // even the tap sound.
        if (!GameInfoParser.instance.gameInfo.paid)
        {
            PlayTap();

            // An uninitialized store is treated as having no connection and routes to the
            // no-internet screen.
            if (StoreManager.Instance.isInitialized)
                ShopSuccess();
            else
                InternetFail();
        }
    }

    void ShopSuccess()
    {
        Analytics.Menu_Shop();
        PanelManager.instance.OpenCooperativePanel(PanelID.ShopScreen);
    }

    void InternetFail()
    {
        PanelManager.instance.OpenCooperativePanel(PanelID.NoInternetScreen);
    }

    public override void OnHide()
    {
        base.OnHide();
        Unsubscribe();
    }

    public override void Back()
    {
        base.Back();
        // Back also closes SettingsScreen by ID and plays the tap sound.
        CloseSettingsScreen();
    }

    void Subscribe()
    {
        RespectInAppHandler.ReviewRespectInformationEvent += RespectEvent;
    }

    void Unsubscribe()
    {
        RespectInAppHandler.ReviewRespectInformationEvent -= RespectEvent;
    }

    public void CloseSettingsScreen()
    {
        PlayTap();
        PanelManager.instance.ClosePanel(PanelID.SettingsScreen);
    }

    void RespectReview()
    {
        // Pads the count to eight digits, so 42 becomes "00000042" before RescpectTextFormat.
        string text = GameStats.GetRespect().ToString("00000000");

        respectPanelInfo.respectCount.text = GameStats.RescpectTextFormat(text);
        respectPanelInfo.alert.SetActive(false);
    }

    void RespectEvent(int money)
    {
        // Positive amounts get an explicit plus; zero and negatives use the number's own text, so
        // -5 shows "-5" and 0 shows "0".
        if (money > 0)
            respectPanelInfo.bonusRespectCount.text = "+" + money;
        else
            respectPanelInfo.bonusRespectCount.text = String.Empty + money;

        respectPanelInfo.anim.SetTrigger("Active");

        // The counter is re-read from GameStats, so the event's argument only feeds the bonus
        // label.
        RespectReview();
    }

    public void OnSensivityXValueChange(float value)
    {
        GameStats.SetSensitivityXVolume(value);
        // The value is stored even when no controller exists, so it can still be read back from
        // GameStats later.
        if (ControlllerSettings.Instance != null)
            ControlllerSettings.Instance.SetSensitivityX(value);
    }

    public void OnSensivityYValueChange(float value)
    {
        GameStats.SetSensitivityYVolume(value);
        if (ControlllerSettings.Instance != null)
            ControlllerSettings.Instance.SetSensitivityY(value);
    }

    public void OnSoundValueChange(float value)
    {
        GameStats.SetSoundVolume(value);
        // Same pattern as the sensitivity handlers: persist first, then apply to the live audio
        // manager if present.
        if (AudioManager.Instance)
            AudioManager.Instance.SetVolumeSound(value);
    }

    public void OnMusicValueChange(float value)
    {
        GameStats.SetMusicVolume(value);
        if (AudioManager.Instance)
            AudioManager.Instance.SetVolumeMusic(value);
    }

    public void OpenURL()
    {
        Application.OpenURL(AMEvents.Policy.GetPrivacyUrl());
    }
}
