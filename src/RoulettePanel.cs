/*
 * Drives the roulette screen: a spin button gated by a rewarded ad, and a result built from every
 * child Roulette. It starts all reels at once through the StartSpin event. It collects each reel's
 * StopSpin score, and when the last reel reports, it credits the total to "PayScores", shows a win
 * frame, and after two seconds shows the score window. The header switches between a loading text
 * and the normal title, depending on ad readiness.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoulettePanel : MonoBehaviour
{
    public delegate void ButtonEvent();
    public static event ButtonEvent StartSpin = () => { };
    public static event ButtonEvent SetScore = () => { };
    private int RouletteCount;
    private int stopRouletteCount;
    private int WinScore;
    public UITweener winframe;
    public UITweener winScoreWindow;
    public Text scoreText;
    public Text header;
    private UITweener headerTween;
    public GameObject buttonSpin;
    public GameObject buttonClose;

    void Awake()
    {
        // The number of child reels is fixed here. Final treats the stop whose count matches it as
        // the last one.
        RouletteCount = GetComponentsInChildren<Roulette>().Length;
        headerTween = header.gameObject.GetComponent<UITweener>();
    }

    void OnEnable()
    {
        Subscribe();
        StartInit();
        HideScoreWindow();
        HeaderCheck();
    }

    void OnDisable()
    {
        UnSubscribe();
        HideWinFrame();
    }

    void Subscribe()
    {
        AdsManager.RewardReadyEvent += NormalHeader;
        Roulette.StopSpin += Final;
    }

    void UnSubscribe()
    {
        AdsManager.RewardReadyEvent -= NormalHeader;
        Roulette.StopSpin -= Final;
    }

    public void StartInit()
    {
        WinScore = 0;
        stopRouletteCount = 0;
        buttonSpin.SetActive(true);
        buttonClose.SetActive(true);
    }

    /// <summary>
    /// The spin starts only from the ad's completion callback. If no ad is ready, a fail sound
    /// plays and the loading header is shown instead.
    /// </summary>
    public void StartSpinButton()
    {
        SoundPlayer.Instance.PlayClick();

        if(AdsManager.instance.IsRewardReady())
        {
            AdsManager.instance.ShowReward(null, () => StartSpinAfterRewardShown(), () => NormalHeader());
            NormalHeader();
        }
        else
        {
            SoundPlayer.Instance.PlayFail();
            NoConnectionHeader();
        }
    }

    void StartSpinAfterRewardShown()
    {
        buttonSpin.SetActive(false);
        buttonClose.SetActive(false);
        StartSpin();
        Analytics.Menu_FreeCoins_Turn("true");
    }

    /// <summary>
    /// Stops before the last one are summed, and the last stop multiplies that sum. For example, a
    /// 750 reel followed by a multiplier of 3 gives 2250. The result depends on which reel stops
    /// last.
    /// </summary>
    void Final(int _score)
    {
        stopRouletteCount++;
        if (stopRouletteCount == RouletteCount)
        {
            // SetScore is raised after the saved value is updated, so its listeners read the new
            // total.
            WinScore = WinScore * _score;
            ShowWinFrame();
            SoundPlayer.Instance.Play("menu_buy", 1f);
            PlayerPrefsHelper.SetInt("PayScores", PlayerPrefsHelper.GetInt("PayScores", 0) + WinScore);
            SetScore();
            // The score window shows after a two-second delay. Its text is set only when it
            // appears.
            Invoke("ShowScoreWindow", 2f);
        }
        else
        {
            WinScore += _score;
        }
    }

    void ShowWinFrame()
    {
        winframe.gameObject.SetActive(true);
        winframe.ResetToBeginning();
        winframe.PlayForward();
    }

    void HideWinFrame()
    {
        winframe.gameObject.SetActive(false);
        winframe.ResetToBeginning();
    }

    void ShowScoreWindow()
    {
        scoreText.text = WinScore.ToString();
        winScoreWindow.gameObject.SetActive(true);
        winScoreWindow.ResetToBeginning();
        winScoreWindow.PlayForward();
        SoundPlayer.Instance.Play("menu_buy", 1f);
    }

    void HideScoreWindow()
    {
        winScoreWindow.gameObject.SetActive(false);
    }

    void NoConnectionHeader()
    {
        header.text = Localizator.Localize("[Please_wait_loading]");
        headerTween.ResetToBeginning();
        headerTween.Play();
    }

    void NormalHeader()
    {
        header.text = Localizator.Localize("[subway_roulette]");
        headerTween.ResetToBeginning();
        headerTween.Play();
    }

    void HeaderCheck()
    {
        if(AdsManager.instance.IsRewardReady())
        {
            NormalHeader();
        }
        else
        {
            NoConnectionHeader();
        }
    }
}
