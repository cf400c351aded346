using System;

/// <summary>
/// The UIManager panels' name for AdsManager: the same rewarded video, readiness event and offer
/// (beggar) close.
/// </summary>
public class InterstitialManager
{
    public static readonly InterstitialManager Instance = new InterstitialManager();

    public static event AdsManager.RewardReadyDelegate RewardReadyEvent
    {
        add { AdsManager.RewardReadyEvent += value; }
        remove { AdsManager.RewardReadyEvent -= value; }
    }

    public bool IsRewardReady
    {
        get { return AdsManager.Instance.IsRewardReady(); }
    }

    public void ShowReward(string place, Action impression, Action success)
    {
        AdsManager.Instance.ShowReward(place, impression, success);
    }

    public void CloseOffer()
    {
        AdsManager.Instance.CloseBeggar();
    }
}
