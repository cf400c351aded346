/*
 * Shows a panel that pauses the game by setting Time.timeScale to 0 while it is open and restores
 * the saved scale when it is hidden. Its show and hide calls are passed on to each purchase
 * button. The respect counter updates through the same handler used elsewhere, which is subscribed
 * on show and removed on hide or destroy. Buttons restore purchases after an internet check or
 * open the shop.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CrossPanel : BasePanel
{
    public RespectPanelInfo respectPanelInfo;
    private float currentTimeScale;

    public List<PurchaseObject> purchaseButton = new List<PurchaseObject>();

    public override void OnShow()
    {
        Analytics.OpenCrossPanel();
        base.OnShow();
        // The current scale is saved before it is zeroed, so OnHide can put back whatever scale
        // was in effect.
        currentTimeScale = Time.timeScale;
        Time.timeScale = 0.0f;

        Subscribe();

        for (int i = 0; i < purchaseButton.Count; i++)
        {
            purchaseButton[i].OnShow();
        }

        OnReview();

        // The plus animation plays only for users who have not paid.
        respectPanelInfo.plusAnim.SetBool("Active", !GameInfoParser.instance.gameInfo.paid);
    }

    public override void OnReview()
    {
        base.OnReview();
        RespectReview();
    }

    public override void OnHide()
    {
        base.OnHide();
        Time.timeScale = currentTimeScale;

        Unsubscribe();

        for (int i = 0; i < purchaseButton.Count; i++)
        {
            purchaseButton[i].OnHide();
        }
    }

    public override void Back()
    {
        base.Back();
        CloseCrossScreen();
    }

    /// <summary>
    /// Removing the handler here also covers a panel destroyed while still shown. Removing a
    /// handler that is not attached has no effect on a C# event.
    /// </summary>
    private void OnDestroy()
    {
        Unsubscribe();
    }

    private void Subscribe()
    {
        RespectInAppHandler.ReviewRespectInformationEvent += RespectEvent;
    }

    private void Unsubscribe()
    {
        RespectInAppHandler.ReviewRespectInformationEvent -= RespectEvent;
    }

    #region Buttons

    public void CloseCrossScreen()
    {
        PlayTap();
        Analytics.CloseCrossPanel();
        PanelManager.instance.ClosePanel(PanelID.CrossScreen);
    }

    private void RespectReview()
    {
        string respect = GameStats.GetRespect().ToString("00000000");
        respectPanelInfo.respectCount.text = GameStats.RescpectTextFormat(respect);
        respectPanelInfo.alert.SetActive(false);
    }

    /// <summary>
    /// Positive amounts get a "+" prefix, and zero or negative amounts are shown as they are.
    /// </summary>
    private void RespectEvent(int money)
    {
        if (money > 0)
        {
            respectPanelInfo.bonusRespectCount.text = "+" + money;
        }
        else
        {
            respectPanelInfo.bonusRespectCount.text = string.Empty + money;
        }


        respectPanelInfo.anim.SetTrigger("Active");

        RespectReview();
    }

    /// <summary>
    /// Passes both outcomes to InternetRequest: RestoreSuccess restores through the store, and
    /// RestoreFail opens the no-internet screen.
    /// </summary>
    public void RestorePurchase()
    {
        PlayTap();

        InternetManager.Instance.InternetRequest(RestoreSuccess, RestoreFail);
    }

    public void RestoreSuccess()
    {
        StoreManager.Instance.RestorePurchases();
    }

    public void RestoreFail()
    {
        PanelManager.instance.OpenCooperativePanel(PanelID.NoInternetScreen);
    }

    public void OpenShopScreen()
    {
        if (!GameInfoParser.instance.gameInfo.paid)
        {
            PlayTap();
            if (StoreManager.Instance.isInitialized)
            {
                ShopSuccess();
            }
            else
            {
                InternetFail();
            }

            // Logged with the "CrossPanel" source on either branch, but never for paid users.
            Analytics.Open_Shop("CrossPanel");
        }
    }

    private void ShopSuccess()
    {
        PanelManager.instance.OpenCooperativePanel(PanelID.ShopScreen);
    }

    private void InternetFail()
    {
        PanelManager.instance.OpenCooperativePanel(PanelID.NoInternetScreen);
    }

    #endregion
}
