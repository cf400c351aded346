/*
 * A reward-ad button that counts watched rewards toward a no-ads period. Its sprite shows whether
 * a reward is ready and is refreshed when the component is enabled and whenever AdsManager raises
 * RewardReadyEvent. Each successful reward adds one to the persisted ADSRewardCount. On reaching
 * rewardMax, it stores the start time, blocks interstitials and hides the surrounding panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RemoveADSForRewardElement : MonoBehaviour {

    [Header("Button Preferences")]
    [SerializeField]
    private Image Button;
    [SerializeField]
    private Sprite NotActiveSprite;
    [SerializeField]
    private Sprite ActiveSprite;
    
    [Header("reward count")]
    [SerializeField]
    private Text rewardCount;
    [SerializeField]
    private ProtectedInt rewardMax = (ProtectedInt)10;

    private void Awake()
    {
        Init();
    }

    private void OnEnable()
    {
        Subscribe();
        Init_Button();
    }

    private void OnDisable()
    {
        UnSubscribe();
    }

    private void Subscribe()
    {
        AdsManager.RewardReadyEvent += new AdsManager.RewardReadyDelegate(Init_Button);
    }
    private void UnSubscribe()
    {
        // A fresh delegate for the same method on the same object still removes the earlier
        // subscription, because delegate removal compares target and method.
        AdsManager.RewardReadyEvent -= new AdsManager.RewardReadyDelegate(Init_Button);
    }

    private void Init()
    {
        if (CustomeBalance.instance)
        {
            rewardMax = (ProtectedInt)CustomeBalance.RewardMaxCountForNoADS;
        }
        
        RefreshRewardCounter();
    }

    private void Init_Button()
    {
        Button.sprite = AdsManager.instance.IsRewardReady() ? ActiveSprite : NotActiveSprite;
    }

    private void RewardSuccess()
    {
        PlayerPrefsHelper.SetInt("ADSRewardCount", PlayerPrefsHelper.GetInt("ADSRewardCount", 0) + 1);
        
        Init_Button();

        RefreshRewardCounter();

        // With rewardMax 10 and a stored count of 9, this reward makes the count 10, and 10 >= 10
        // starts the block.
        if ((ProtectedInt)PlayerPrefsHelper.GetInt("ADSRewardCount", 0) >= rewardMax)
        {
            PlayerPrefsHelper.SetString("NoAdsBlockStartTime", DateTime.Now.ToString());
            AdsManager.blockInterstitial = true;
            // Hides the grandparent object, then asks the canvas controller to recalculate its
            // layout without it.
            transform.parent.parent.gameObject.SetActive(false);
            CanvasController.instance.ReCalculate();
        }
        
        // Reports every successful reward, including ones that reach the limit, together with the
        // new count.
        Analytics.Menu_NoAds_BuyForAds("true", PlayerPrefsHelper.GetInt("ADSRewardCount", 0).ToString());
    }

    private void RefreshRewardCounter()
    {
        rewardCount.text = PlayerPrefsHelper.GetInt("ADSRewardCount", 0).ToString() + "/" + rewardMax.ToString();
    }

    public void OnRewardButtonPress()
    {
        if (AdsManager.instance.IsRewardReady())
        {
            SoundPlayer.Instance.PlayClick();
            // RewardSuccess and Init_Button are passed to ShowReward as callbacks.
            AdsManager.instance.ShowReward(null, RewardSuccess, Init_Button);
        }
        else
        {
            // When no reward is ready, the press only plays the fail sound.
            SoundPlayer.Instance.PlayFail();
        }
    }
}
