/*
 * Runs one step in a chain of ad-rewarded coin buttons. Each element reads its coin amount and
 * cooldown, and works out from a saved start time whether it is on cooldown. It becomes available
 * only when it is free and its previous element is on cooldown. Claiming a reward saves the start
 * time, adds the coins to "PayScores" and raises a static event so later elements recalculate. A
 * per-second countdown raises another static event when the cooldown ends.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GetCoinsElement : MonoBehaviour
{
    #region Events
    public delegate void RewardDoneEvent(int nextId);
    /// <summary>
    /// Static events are shared by every instance, and the empty default delegate lets them be
    /// raised without a null check.
    /// </summary>
    public static event RewardDoneEvent RewardDone = delegate (int a) {};
    public delegate void TimeUpEvent();
    public static event TimeUpEvent TimeIsUp = delegate () { };
    #endregion

    [Header("Enter ID")]
    [SerializeField] int Id;              

    [Header("Enter Coins")]
    [SerializeField] int Coins;

    [Header("Enter CoinsText")]
    [SerializeField] Text CoinsText;
   
    [Header("Set Transform of the Previous Element")]
    [SerializeField] Transform previousElement;
    GetCoinsElement previousElementParameters;
   
    [Header("Set Transform of the Next Element")]
    [SerializeField] Transform nextElement;
    GetCoinsElement nextElementParameters;
   
    [Header("Button Preferences")]
    [SerializeField] Image Button;
    [SerializeField] Sprite NotActiveSprite;       
    [SerializeField] Sprite ActiveSprite;

    [Header("Timer Lable")]
    [SerializeField] Text TimerLabel;
    /// <summary>
    /// Whole seconds since the saved start time, set by isActivationPeriodOver.
    /// </summary>
    long timeSeconds;
    /// <summary>
    /// Keeps Init_Timer from starting a second countdown chain while one is already running.
    /// </summary>
    bool ticking = false;
    bool available = false;
    bool blockedByTimer = false;

    [Header("Activation Period, sec ")]
    [SerializeField] int ActivationPeriod;
    DateTime startDate, now;
    TimeSpan elapsed, ActivationPeriodSpan;
    
    [Header("Info Window")]
    [SerializeField] GameObject InfoWindow;

    [Header("Info Window Coins Text")]
    [SerializeField] Text InfoWindowCoins;

    [Header("Arrow Image")]
    [SerializeField] Image Arrow;

    [Header("Arrow Colors")]
    [SerializeField] Color Active;
    [SerializeField] Color Passive;


    Rect textArea;                   
    
    #region Unity Callbacks
    void Awake()
    {
        Buffering();
        textArea = new Rect(Screen.width * 0.5f, 20f * Id, 400, 40 * Id);     
    }

    void OnEnable()
    {
        // Subscribes first and then rebuilds all state from the saved start time, so a re-enabled
        // element reflects any cooldown that ran out while it was inactive.
        Subscribe();
        ReCalculate();
    }

    void OnDisable()
    {
        ticking = false;
        UnSubscribe();
    }

    #endregion

    #region Subscription

    void Subscribe()
    {
        AdsManager.RewardReadyEvent += Init_Button;
        RewardDone += Init_AvailableAfterRewardSuccess;
        TimeIsUp += ReCalculateForEvent;
    }
    void UnSubscribe()
    {
        AdsManager.RewardReadyEvent -= Init_Button;
        RewardDone -= Init_AvailableAfterRewardSuccess;
        TimeIsUp -= ReCalculateForEvent;
    }

    #endregion

    #region Initialization

    void Buffering()
    {
        // Neighbour links are optional, and a missing transform leaves the cached component null.
        previousElementParameters = (previousElement) ? previousElement.GetComponent<GetCoinsElement>() : null;
        nextElementParameters = (nextElement) ? nextElement.GetComponent<GetCoinsElement>() : null;
        if (CustomeBalance.instance)
        {
            // Id is 1-based here, so Id 1 reads GetCoins[0].
            Coins = CustomeBalance.GetCoins[Id-1];
            ActivationPeriod = CustomeBalance.GetCoinsAvailablePreiod;
            ActivationPeriodSpan = TimeSpan.FromSeconds(CustomeBalance.GetCoinsAvailablePreiod);
        }
        // The span is always taken from ActivationPeriod, whichever source set that value.
        ActivationPeriodSpan = TimeSpan.FromSeconds(ActivationPeriod);
        CoinsText.text = Coins.ToString();
    }

    void Init_BlockedByTimer()
    {
        // The key is the Id followed by "StartTime", for example "3StartTime", and holds the time
        // this element's reward was claimed.
        if (PlayerPrefsHelper.HasKey(Id + "StartTime"))
        {
            startDate = Convert.ToDateTime(PlayerPrefsHelper.GetString(Id + "StartTime", String.Empty));
            if (isActivationPeriodOver())
            {
                blockedByTimer = false;
                PlayerPrefsHelper.DeleteKey(Id + "StartTime");
            }
            else blockedByTimer = true;
        }
        else blockedByTimer = false;
    }

    void Init_Available()
    {
        if (blockedByTimer) available = false;
        else available = (previousElement) ? previousElementParameters.blockedByTimer : true;
        InitArrow();
    }

    void Init_Button()
    {
        Debug.Log("ID_" + Id + " Get RewardReady");
        // This reads available, so ReCalculate must run Init_BlockedByTimer and Init_Available
        // before it.
        if (available) Button.sprite = AdsManager.instance.IsRewardReady() ? ActiveSprite : NotActiveSprite;
        else Button.sprite = NotActiveSprite;
    }
    void ReCalculate()
    {
        Init_BlockedByTimer();
        Init_Available();
        Init_Button();
        Init_Timer();
    }
    void ReCalculateForEvent()
    {
        Init_BlockedByTimer();
        Init_Available();
        Init_Button();
        Init_Timer();
        Debug.Log("ID_" + Id + " Get Event: TimeIsUp");
    }
    #endregion

    #region Timer

    void Init_Timer()
    {
        if(ticking) return;

        if (blockedByTimer) 
        {
            TimerLabel.gameObject.SetActive(true);
            StartCoroutine(Timer());
        }
        else
        {            
            TimerLabel.gameObject.SetActive(false);
        }
    }

    bool isActivationPeriodOver()
    {
        now = DateTime.Now;
        elapsed = now.Subtract(startDate);
        // For example, with ActivationPeriod 3600 and a start 3601 seconds ago, 3601 > 3600 and
        // the period is over, while exactly 3600 seconds is not yet over.
        timeSeconds = (long)DateTime.Now.Subtract(startDate).TotalSeconds;
        Debug.Log("ID_" + Id + " isActivationPeriodOver = " + (timeSeconds > ActivationPeriod));
        return (timeSeconds > ActivationPeriod);
    }

    /// <summary>
    /// Shows the remaining time as hh:mm:ss, computed as ActivationPeriodSpan minus the time since
    /// startDate. It then waits one real-time second and starts itself again, so the game's time
    /// scale does not slow it.
    /// </summary>
    IEnumerator Timer()
    {
        ticking = true;
        timeSeconds = timeSeconds + 1;
        elapsed = DateTime.Now.Subtract(startDate);
        elapsed.Add(-TimeSpan.FromSeconds(1));
        elapsed = ActivationPeriodSpan.Subtract(elapsed);
        var str = string.Format("{0:D2}:{1:D2}:{2:D2}",
            elapsed.Hours,
            elapsed.Minutes,
            elapsed.Seconds);
        TimerLabel.text = string.Empty + str;
        // At zero or below, the saved start time is removed and TimeIsUp makes every subscribed
        // element recalculate.
        if (elapsed.TotalSeconds > 0)
        {
            yield return new WaitForSecondsRealtime(1);
            StartCoroutine(Timer());
        }
        else   
        {
            PlayerPrefsHelper.DeleteKey(Id + "StartTime");
            TimeIsUp();
            StopCoroutine(Timer());   
            ticking=false;
            TimerLabel.gameObject.SetActive(false);
            yield return true;
        }
    }

    #endregion

    public void PressRewardButton()
    {
        // A press while unavailable or with no reward ready plays a locked sound instead.
        if (available && AdsManager.instance.IsRewardReady())
        {
            // Records which element requested the ad, because RewardSuccess checks this before
            // granting coins.
            PlayerPrefsHelper.SetInt("GetCoinsFromId", Id);
            AdsManager.instance.ShowReward(null, RewardSuccess, Init_Button);
        }
        else
            SoundPlayer.Instance.Play("menu_level_locked");
    }

    void InitArrow()
    {
        if (Arrow && nextElement)
        {
            // The arrow is active when this element is available and the next element is not on
            // cooldown.
            if (available && !nextElementParameters.blockedByTimer) Arrow.color = Active;
            else Arrow.color = Passive;
        }
    }

    void ActivateInfoWindow()
    {
        InfoWindow.SetActive(true);
        InfoWindowCoins.text = Coins.ToString();
    }

    void RewardSuccess()
    {
        if (PlayerPrefsHelper.GetInt("GetCoinsFromId", 0) == Id)
        {
            Debug.Log("ID_" + Id + " Get RewardSucces");
            // Saving the start time before ReCalculate puts this element on cooldown and starts
            // its countdown.
            PlayerPrefsHelper.SetString(Id + "StartTime", DateTime.Now.ToString());
            ReCalculate();
            // Adds Coins to the running PayScores total kept in player prefs.
            PlayerPrefsHelper.SetInt("PayScores", PlayerPrefsHelper.GetInt("PayScores", 0) + Coins);

            if (nextElement)
            {
                // Passes the next element's Id, so every element with that Id or higher
                // recalculates and the next one unlocks.
                RewardDone(nextElementParameters.Id);
            }
            ActivateInfoWindow();
        }
    }
    void Init_AvailableAfterRewardSuccess(int _Id)
    {
        // Elements whose Id is below the given one ignore the event.
        if (_Id <= Id)
        {
            ReCalculate();
            Debug.Log("ID_" + Id + " Get Event: RewardDone");
        }
    }
}
