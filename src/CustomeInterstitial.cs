/*
 * Decides when to show interstitial ads and whether a rewarded ad may be offered, using
 * percentages and a cooldown loaded from CustomeBalance. Start keeps the first instance and
 * schedules Init one second later; a pro payment build blocks both interstitials and rewards.
 * StoryWin runs on the rate-us close event and shows an ad with a chance of ADSPercStoryWin
 * percent. TestReward reports readiness through ReadyRewardCheck and needs rewards unblocked, the
 * ability enabled, the RewardTime cooldown elapsed and a rewarded ad loaded.
 */
using UnityEngine;
using System;

public class CustomeInterstitial : MonoBehaviour
{
    public static CustomeInterstitial instance;
    public int ADSPercStoryWin;
    public int ADSPercStoryLose;
    public int ADSPercRunnerWin;
    public int ADSPercBonebreakerWin;
    private int rnd;

    /// <summary>
    /// Cooldown in seconds between rewards; it stays 60 until Init copies TimeWaitingForReward.
    /// </summary>
    float wait = 60f;
    DateTime rewardTime;
    DateTime now;
    int seconds;

    public delegate void ReadyRewardEvent(bool isReady);
    public static event ReadyRewardEvent ReadyRewardCheck = (a) => { return; };
    public static bool blockReward;

    private void OnEnable()
    {
        Subscribe();
    }

    private void OnDisable()
    {
        UnSubscribe();
    }

    private void Subscribe()
    {
        // Subscription follows the enabled state, so a disabled component ignores the rate-us
        // close event.
        GlobalControllerFR.CloseRateUsCheck += StoryWin;
    }

    private void UnSubscribe()
    {
        GlobalControllerFR.CloseRateUsCheck -= StoryWin;
    }

    void Start()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            // Only this component is destroyed, not its GameObject.
            Destroy(this);
            return;
        }

        // Delayed by one second, so the percentages and wait keep their inspector or default
        // values until Init runs.
        Invoke("Init", 1);
    }

    void Init()
    {
        if (CustomeBalance.instance)
        {
            ADSPercBonebreakerWin = CustomeBalance.ADSPercBonebreakerWin;
            ADSPercRunnerWin = CustomeBalance.ADSPercRunnerWin;
            ADSPercStoryLose = CustomeBalance.ADSPercStoryLose;
            ADSPercStoryWin = CustomeBalance.ADSPercStoryWin;
            wait = CustomeBalance.TimeWaitingForReward;
        }

        if (AMConfigsParser.AMBuildParamsInside.payment == "pro")
        {
            AdsManager.blockInterstitial = true;
            blockReward = true;
        }
    }

    public void Show()
    {
        AdsManager.instance.ShowUsualAds();
    }

    public void StoryWin()
    {
        // Integer Range(0, 100) returns 0 to 99, so an ADSPercStoryWin of 30 shows an ad for 30 of
        // the 100 values, and 0 never shows one.
        rnd = UnityEngine.Random.Range(0, 100);
        if (rnd < ADSPercStoryWin)
            Show();
    }

    public void StoryLose()
    {
    }

    public void RunnerWin()
    {
    }

    public void BonebreakerWin()
    {
    }

    void TestReward()
    {
        if (blockReward == false)
        {
            if (CustomeBalance.RewardAbilityAfterLose)
            {
                // With no stored RewardTime there is no cooldown, and only ad availability
                // decides.
                if (!PlayerPrefsHelper.HasKey("RewardTime"))
                {
                    if (AdsManager.instance.IsRewardReady())
                    {
                        ReadyRewardCheck(true);
                    }
                    else
                        ReadyRewardCheck(false);
                }
                else
                {
                    rewardTime = System.Convert.ToDateTime(PlayerPrefsHelper.GetString("RewardTime", string.Empty));
                    now = System.DateTime.Now;
                    // Elapsed whole seconds since the stored time. Example: stored 45 seconds ago
                    // with wait at 60 reports false.
                    seconds = (int)(now - rewardTime).TotalSeconds;
                    if (seconds < wait)
                    {
                        ReadyRewardCheck(false);
                    }
                    else
                    {
                        if (AdsManager.instance.IsRewardReady())
                        {
                            ReadyRewardCheck(true);
                        }
                        else
                        {
                            ReadyRewardCheck(false);
                        }
                    }
                }
            }
            else
            {
                ReadyRewardCheck(false);
            }
        }
        else
        {
            ReadyRewardCheck(false);
        }
    }
}
