/*
 * Runs a timed free-run level. Trick events from the player's animator add points to a global
 * score stored in PlayerPrefsHelper. Checkpoint events either add time and count toward the win
 * total or, when not activated, take time away. Awake resets the stored score and checkpoint keys,
 * starts a countdown that reschedules itself through Invoke, and spawns the chosen character;
 * later methods read the counts back from those keys instead of from fields. The first time the
 * countdown expires, or whenever the player dies, a rewarded video is offered; success resurrects
 * the player, otherwise Lose runs, and a second expiry goes straight to Lose. Reaching the stored
 * checkpoint maximum stops the countdown and calls Win one second later, while static events
 * broadcast each of these moments to listeners.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using AppodealAds.Unity.Android;
using UnityStandardAssets.Characters.ThirdPerson;


/// <summary>
/// Controller of the timed checkpoints-for-combo free-run mode: scores tricks, handles checkpoints,
/// the countdown timer, rewarded revive, win and lose.
/// </summary>
public class TempGameController3 : MonoBehaviour
{
    [Header("Timer Mode")]
    [SerializeField]
    private GameObject UITimerPanel;
    [SerializeField]
    private Text timerLabel;
    
    [SerializeField]
    private Image timerLabelBack;
    
    [SerializeField]
    private GameObject TimerLogo;
    
    [SerializeField]
    private GameObject LifeLogo;
   
    /// <summary>
    /// Remaining seconds of the countdown. Set from timeLevel in InitOtherSettings, raised by
    /// checkpoints and rewards, lowered by ticks and penalties; a penalty can push it below zero.
    /// </summary>
    [SerializeField]
    private int currentTime;

    [Header("Premium/Normal Lose Buttons")]
    [SerializeField]
    private GameObject loseButtonsPremium;
    [SerializeField]
    private GameObject loseButtonsNormal;


    [Header("Characters")]
    [SerializeField]
    private Transform[] Characters;

    /// <summary>
    /// Places of the first spawn character 
    /// </summary>
    [Header("First spawn point of character")]
    [SerializeField]
    private Transform startPoint;

    /// <summary>
    /// When true, repeating the same trick without moving at least distToIgnorTrick from where it
    /// last scored earns nothing; Cling uses half that distance and JumpOnTheSpot a hundred times
    /// it.
    /// </summary>
    [Header("Params Ignor Tricks")]
    public bool isNeedCheckingRecurringTrick;
    public float distToIgnorTrick;

    /// <summary>
    /// Base points per trick; the global score adds each value multiplied by the factor received
    /// from BonusControllerFR.
    /// </summary>
    [Header("Scores For Tricks")]
    public int scoreForSlide;
    public int scoreForDive;
    public int scoreForFlip;
    public int scoreForJump0;
    public int scoreForJump1;
    public int scoreForJump2;
    public int scoreForCling;
    public int scoreForJumpDown;
    public int scoreForJumpOnTheSpot;

    /// <summary>
    /// comboToActiveCheckpoint is the starting combo requirement, incrementCombo the number of
    /// activated checkpoints after which it rises by one, timeUp the seconds added per activated
    /// checkpoint and timeDown the seconds removed per missed one.
    /// </summary>
    [Header("Terms of Victory")]
    public int comboToActiveCheckpoint;
    public int timeLevel;
    public int checkpointsForWin;
    public int incrementCombo;
    public int timeUp;
    public int timeDown;

    [Header("Interface")]
    public Text textNeedComboForCheck;
    public Text textTimeBonus;
    public Text scoreText;
    public Text scoreTempText;
    public Text checkpointText;
    public Text scoreTextWin;
    public Text scoreTextLose;

    [Header("Reward")]
    public int timeUpForReward;

    
    private TweenScale timerLabelTweenScale;
    private TweenAlphaCanvas scoreTempAlpha;
    private TweenAlphaCanvas textNeedComboForCheckTweenAlpha;
    private TweenAlphaCanvas textTimeBonusTweenAlpha;
    private TweenAlphaCanvas timerLabelBackTweenAlpha;

    /// <summary>
    /// Starts true so tricks score; when repeat checks are off it keeps its last value.
    /// </summary>
    private bool isTrickNew = true;
    private bool premium;

    /// <summary>
    /// Set on the first countdown expiry so that a second expiry skips the reward offer and loses.
    /// </summary>
    private bool isUseReward = false;


    private Transform playerTransform;
    /// <summary>
    /// Starting reference for playerOldPosition, so the first repeat check measures distance from
    /// (1000, 1000, 1000).
    /// </summary>
    private Vector3 tempVector3 = new Vector3(1000, 1000, 1000);
    private Vector3 playerOldPosition;
    /// <summary>
    /// Last trick that scored, paired with playerOldPosition for the repeat check.
    /// </summary>
    private ActionEvents.Actions trickOld;
    /// <summary>
    /// Activated checkpoints counted since the combo requirement last rose; wraps to zero when it
    /// reaches incrementCombo.
    /// </summary>
    private int _incrementCombo;
    /// <summary>
    /// True from player death until Resurrect; PlayReward and SuccessReward use it to choose which
    /// analytics call to send.
    /// </summary>
    private bool isDead;

    private int seconds;
    private int currentPointSeconds;

    private int wait = 60;

    /// <summary>
    /// Base points of the latest trick, read later by ViewScore through a delayed Invoke.
    /// </summary>
    private float scoreTemp;
    /// <summary>
    /// Seconds between countdown ticks; it grows in the last ten seconds and is reset to 1 by
    /// checkpoints and Resurrect.
    /// </summary>
    private float deltaDecrementTimer = 1;
    /// <summary>
    /// Multiplier from BonusControllerFR; it defaults to zero, so until a value arrives tricks add
    /// nothing and ViewScore shows no popup.
    /// </summary>
    private float factor;
    private DateTime dt;
    private DateTime dt2;
    
    private List<GameObject> pointsSecond2 = new List<GameObject>();
    private List<GameObject> pointsFirst2 = new List<GameObject>();

    /// <summary>
    /// The player's animator; TrickChange ignores events from any other animator by comparing
    /// instance IDs.
    /// </summary>
    private Animator m_Animator; 

    private FreerunMode CurrentMode;

    // ================================================================== delegates
    public delegate void CheckpointEvent();
    public delegate void LoseEvent();
    public delegate void NewComboEvent(int NewCombo);
    public delegate void RateUsEvent();
    public delegate void RestartEvent();
    public delegate void ResurrectEvent();
    public delegate void ScoretEvent(float scoreCheck);
    public delegate void TestRewardtEvent();
    public delegate void TrickEvent();
    public delegate void WinEvent();

    private enum FreerunMode
    {
        Normal = 0,
        Timer = 1,
    }

    /// <summary>
    /// Each static event starts with an empty delegate, so raising it with no listeners does
    /// nothing instead of throwing.
    /// </summary>
    public static event TestRewardtEvent TestRewardtCheck = delegate { };
    public static event NewComboEvent NewComboCheck = delegate { };
    public static event CheckpointEvent CheckpointCheck = delegate { };
    public static event RateUsEvent RateUsCheck = delegate { };
    public static event RestartEvent RestartChanged = delegate { };
    public static event WinEvent WinCheck = delegate { };
    public static event LoseEvent LoseCheck = delegate { };
    public static event ResurrectEvent ResurrectCheck = delegate { };
    public static event ScoretEvent ScoreCheck = delegate { };
    public static event TrickEvent TrickCheck = delegate { };


    private void OnApplicationQuit()
    {
        // Reports the exit with the current checkpoint count, passed for both arguments.
        CustomeAnality.OnFreerunChecpointsForComboExit(PlayerPrefsHelper.GetInt("FR_CheckpointCurrent"), PlayerPrefsHelper.GetInt("FR_CheckpointCurrent"));
    }

    // ~~~~~~~~~~~~~~~~~~~~~~~~~ Subscribe / Unsubscribe

    private void OnEnable()
    {
        // Subscribing on enable and unsubscribing on disable keeps these static events from
        // calling into a disabled or destroyed controller.
        Subscribe();
    }

    private void OnDisable()
    {
        UnSubscribe();
    }

    private void Subscribe()
    {
        // Each handler here has a matching removal in UnSubscribe, so a new subscription must be
        // added to both; player death reaches ActiveLose and a closed reward window reaches Lose.
        ThirdPersonCharacter.DeadOrAlive += ActiveLose;
        ActionEvents.ScoringChecking += TrickChange;
        AMEvents.Ad.RewardedVideo.Success += SuccessReward;
        AMEvents.Ad.CrossClicked += BuyAds;
        AMEvents.Ad.Interstitial.Impression += CustomePause;
        BonusControllerFR.factorCheck += NewFactor;
        PointForWin_ModeCombo.CheckPoint += Checkpoint;
        CustomeInterstitial.ReadyRewardCheck += ViewReward;
        GlobalControllerFR.PlayRewardCheck += PlayReward;
        GlobalControllerFR.CloseRewardWindowCheck += Lose;
        UnityIAPShop.BuyInapp += UnityIAPShopSecond_BuyInapp;
    }

    private void UnSubscribe()
    {
        ActionEvents.ScoringChecking -= TrickChange;
        ThirdPersonCharacter.DeadOrAlive -= ActiveLose;
        AMEvents.Ad.RewardedVideo.Success -= SuccessReward;
        AMEvents.Ad.CrossClicked -= BuyAds;
        AMEvents.Ad.Interstitial.Impression -= CustomePause;
        BonusControllerFR.factorCheck -= NewFactor;
        PointForWin_ModeCombo.CheckPoint -= Checkpoint;
        CustomeInterstitial.ReadyRewardCheck -= ViewReward;
        GlobalControllerFR.PlayRewardCheck -= PlayReward;
        GlobalControllerFR.CloseRewardWindowCheck -= Lose;
        UnityIAPShop.BuyInapp -= UnityIAPShopSecond_BuyInapp;

    }

    private void NewFactor(float _factor)
    {
        // Stores the multiplier that TrickChange and ViewScore apply to base points.
        factor = _factor;
    }

    private void BuyAds()
    {
        // Starts the purchase of item 0 only when the device reports LAN or carrier connectivity;
        // otherwise the click does nothing.
        if(Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork || Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            UnityIAPShop.Instance.BuyNonConsumable(0);
            CustomeAnality.inapp_start(0);
        }
        
    }

    private void UnityIAPShopSecond_BuyInapp(int id)
    {
        // Only purchase id 0 is handled, the item BuyAds starts.
        if (id == 0)
            BuyINAPPAds();
    }

    public void BuyINAPPAds()
    {
        // Hides the banner and stores NoAds = 1 so the purchase is remembered across sessions.
        AMEvents.Ad.Banner.DisableAd();
        SoundPlayer.Instance.Play("menu_buy");
        PlayerPrefsHelper.SetInt("NoAds", 1);
        CustomeAnality.inapp_success(0);
    }

    public void BuyFail(PELLATORItemBase temp)
    {
        // The parameter is not read; shows an interstitial and logs the failure for item 0.
        CustomeInterstitial.instance.Show();
        CustomeAnality.inapp_fail(0);
    }

    private void CustomePause()
    {
        // When an interstitial is displayed while State is InMenu, pauses through the global
        // controller; the countdown and if_TimeisUp only act while State is InMenu.
        if (GlobalControllerFR.Instance.State == GameState.InMenu)
            GlobalControllerFR.Instance.OnPauseButton_Click();
    }

    private void InitFreerunMode()
    {
        CurrentMode = FreerunMode.Timer;
    }

    private void InitActualUI()
    {
        // In Timer mode, shows the panel, draws the starting time and schedules the first tick. It
        // relies on InitOtherSettings having set currentTime and the tween references, because
        // UpdateTimer may call ScaleTimer.
        if (CurrentMode == FreerunMode.Normal)
        {
            UITimerPanel.SetActive(false);
        }
        else
        {
            UITimerPanel.SetActive(true);
            UpdateTimer();
            ActivateTimer();
        }
    }

    private void ActivateTimer()
    {
        // Only the first tick is scheduled here; each DecrementTimer schedules the next.
        Invoke("DecrementTimer", deltaDecrementTimer);
    }

    private void PlayerFirstSpawn()
    {
        // Spawns the character indexed by the ChosenCharacter key at startPoint.
        playerTransform = Instantiate(Characters[PlayerPrefsHelper.GetInt("ChosenCharacter")], startPoint.position, startPoint.rotation);

        // premium is true when the chosen character's Bought key is not 1; it decides which lose
        // buttons appear.
        premium = PlayerPrefsHelper.GetInt("Character" + PlayerPrefsHelper.GetInt("ChosenCharacter") + "Bought") == 1 ? false : true;
    }

    private void Awake()
    {
        // Order matters: settings come before the UI because of the tween references, and the
        // Player-tag lookup runs after the spawn so the spawned character can be found.
        InitComboMode();
        InitOtherSettings();
        InitActualUI();
        PlayerFirstSpawn();
        ViewCheckpoint();

        m_Animator = GameObject.FindGameObjectWithTag("Player").GetComponent<Animator>();
    }

    private void InitComboMode()
    {
        CurrentMode = FreerunMode.Timer;
        // Stores the starting combo requirement; Checkpoint raises this stored value and announces
        // it.
        PlayerPrefsHelper.SetInt("FR_ScoresMode_ComboToActiveCheckpoint", comboToActiveCheckpoint);
    }

    private void InitOtherSettings()
    {
        // Resets the stored score and checkpoint keys so a replay starts at zero, and copies
        // timeUp and timeDown into the keys Checkpoint reads.
        currentTime = timeLevel;
        PlayerPrefsHelper.SetFloat("FR_ScoreGlobal", 0);
        PlayerPrefsHelper.SetInt("FR_CheckpointCurrent", 0);
        PlayerPrefsHelper.SetInt("FR_CheckpointMax", checkpointsForWin);
        PlayerPrefsHelper.SetInt("FR__CheckpointComboMode_timeUp", timeUp);
        PlayerPrefsHelper.SetInt("FR__CheckpointComboMode_timeDown", timeDown);
        _incrementCombo = 0;

        scoreText.text = "0";
        scoreTempText.text = string.Empty;
        textTimeBonus.text = string.Empty;

        scoreTempAlpha = scoreTempText.GetComponent<TweenAlphaCanvas>();
        timerLabelTweenScale = timerLabel.GetComponent<TweenScale>();
        textNeedComboForCheckTweenAlpha = textNeedComboForCheck.GetComponent<TweenAlphaCanvas>();
        textTimeBonusTweenAlpha = textTimeBonus.GetComponent<TweenAlphaCanvas>();
        timerLabelBackTweenAlpha = timerLabelBack.GetComponent<TweenAlphaCanvas>();

        // The timer background stays hidden until ten seconds or fewer remain.
        timerLabelBack.enabled = false;
        timerLabelBackTweenAlpha.enabled = false;

        playerOldPosition = tempVector3;
    }

    private void Start()
    {
        // Looks up the player by tag again, replacing the spawn result, then announces the
        // starting combo requirement to listeners.
        playerTransform = GameObject.FindWithTag("Player").transform;
        NewComboCheck(comboToActiveCheckpoint);
    }

    public void ActiveLose(Character.Identification ident, bool isDeath, Transform trans)
    {
        // Only the player's death counts; the reward offer follows two seconds later. isUseReward
        // is not set here, so death offers do not use up the time-out offer.
        if (ident == Character.Identification.Player)
        {
            isDead = true;
            Invoke("TestReward", 2);
        }
    }

    private void InitActualRewardWindow()
    {
        // Shows the life logo when time remains, meaning death ended the run, and the timer logo
        // when time is out.
        if(currentTime > 0)
        {
            LifeLogo.SetActive(true);
            TimerLogo.SetActive(false);
        }
        else
        {
            LifeLogo.SetActive(false);
            TimerLogo.SetActive(true);
        }
    }

    private void TestReward()
    {
        // Passes the remaining time to the global reward window, then raises TestRewardtCheck; the
        // answer returns through ViewReward.
        GlobalControllerFR.Instance.InitActualRewardWindow(currentTime);
        TestRewardtCheck();
    }

    private void ViewReward(bool isReady)
    {
        // Opens the reward when an ad is ready; otherwise the player loses at once.
        if (isReady)
        {
            GlobalControllerFR.Instance.OnReward();
        }else
        {
            Lose();
        }
    }

    private void InitActualLoseButtons()
    {
        if (premium)
        {
            loseButtonsPremium.SetActive(true);
            loseButtonsNormal.SetActive(false);
        }
        else
        {
            loseButtonsPremium.SetActive(false);
            loseButtonsNormal.SetActive(true);
        }
    }

    private void Lose()
    {
        // Also reached when the reward window is closed. Fills the lose screen with the stored
        // score and reports the checkpoint count.
        InitActualLoseButtons();
        
        LoseCheck();
        
        scoreTextLose.text = PlayerPrefsHelper.GetFloat("FR_ScoreGlobal").ToString();

        CustomeAnality.freerun_checkpoint_for_combo_end(PlayerPrefsHelper.GetInt("FR_CheckpointCurrent"));

        GlobalControllerFR.Instance.OnLost();
    }

    private void TrickChange(Animator _animator, ActionEvents.Actions action)
    {
        // Picks the trick's base points and runs the repeat check if enabled. When the trick
        // counts and is not Running, adds the scaled points and shows the popup; with scoreForFlip
        // 10 and factor 1.5 a Flip adds 15.
        if(_animator.GetInstanceID() != m_Animator.GetInstanceID())
            return;

        switch (action)
        {
            case ActionEvents.Actions.Dive:
                scoreTemp = scoreForDive;
                if (isNeedCheckingRecurringTrick)
                    CheckingRecurringTrick(action, distToIgnorTrick);
                break;
            case ActionEvents.Actions.JumpTrick0:
                scoreTemp = scoreForJump0;
                if (isNeedCheckingRecurringTrick)
                    CheckingRecurringTrick(action, distToIgnorTrick);
                break;
            case ActionEvents.Actions.JumpTrick1:
                scoreTemp = scoreForJump1;
                if (isNeedCheckingRecurringTrick)
                    CheckingRecurringTrick(action, distToIgnorTrick);
                break;
            case ActionEvents.Actions.JumpTrick2:
                scoreTemp = scoreForJump2;
                if (isNeedCheckingRecurringTrick)
                    CheckingRecurringTrick(action, distToIgnorTrick);
                break;
            case ActionEvents.Actions.Slide:
                scoreTemp = scoreForSlide;
                if (isNeedCheckingRecurringTrick)
                    CheckingRecurringTrick(action, distToIgnorTrick);
                break;
            case ActionEvents.Actions.Flip:
                scoreTemp = scoreForFlip;
                if (isNeedCheckingRecurringTrick)
                    CheckingRecurringTrick(action, distToIgnorTrick);
                break;
            case ActionEvents.Actions.Cling:
                scoreTemp = scoreForCling;
                if (isNeedCheckingRecurringTrick)
                    CheckingRecurringTrick(action, distToIgnorTrick / 2);
                break;
            case ActionEvents.Actions.JumpDown:
                scoreTemp = scoreForJumpDown;
                if (isNeedCheckingRecurringTrick)
                    CheckingRecurringTrick(action, distToIgnorTrick);
                break;
            case ActionEvents.Actions.JumpOnTheSpot:
                scoreTemp = scoreForJumpOnTheSpot;
                if (isNeedCheckingRecurringTrick)
                    CheckingRecurringTrick(action, distToIgnorTrick * 100);
                break;
            default:
                break;
        }
        if (isTrickNew)
        {
            if(action != ActionEvents.Actions.Running)
            {
                // With a ScoreAnimation present, ScoreCheck lets it animate and the popup waits
                // one second; otherwise the popup shows almost at once.
                if (ScoreAnimation.instance)
                {
                    ScoreCheck(scoreTemp);
                    Invoke("ViewScore", 1);
                }
                else
                    Invoke("ViewScore", 0.01f);

                // The cast truncates toward zero, so 10 × 1.27 adds 12.
                PlayerPrefsHelper.SetFloat("FR_ScoreGlobal", PlayerPrefsHelper.GetFloat("FR_ScoreGlobal") + (int)(scoreTemp * factor));
                
            }
            
            
        }
    }

    private void CheckWin()
    {
        // Compares the stored counts; reached from Checkpoint right after the count is
        // incremented.
        if (PlayerPrefsHelper.GetInt("FR_CheckpointCurrent") >= PlayerPrefsHelper.GetInt("FR_CheckpointMax"))
        {
            StopTimer();
            ActiveWin();

        }
    }

    private void CheckingRecurringTrick(ActionEvents.Actions trickNew, float _distToIgnorTrick)
    {
        // The same action as last scored, within the distance, earns zero and shows a red "+ 0".
        // The reference is not moved, so further repeats keep measuring from that spot. With
        // distance 5, a Slide 3 units from the last scored Slide earns nothing and one 6 units
        // away scores.
        float dist = Vector3.Distance(playerTransform.position, playerOldPosition);
        if (trickNew == trickOld && dist < _distToIgnorTrick)
        {
            isTrickNew = false;
            scoreTempAlpha.enabled = true;
            scoreTempAlpha.ResetToBeginning();
            if (scoreTempText.color != Color.red)
            {
                scoreTempText.color = Color.red;
            }
            scoreTempText.text = " + 0";
        }
        else
        {
            trickOld = trickNew;
            playerOldPosition = playerTransform.position;
            isTrickNew = true;
            TrickCheck();
        }
    }

    private void Checkpoint(bool _isActive)
    {
        // _isActive comes from PointForWin_ModeCombo. An activation adds time, counts the
        // checkpoint and may raise the combo requirement; a miss subtracts time and shows the
        // requirement.
        if (_isActive)// если чекпоинт активирован
        {
            Handheld.Vibrate();
            SoundPlayer.Instance.Play("points");

            // With incrementCombo 3, activations move the counter 0→1 and 1→2, and the third
            // resets it to 0 and raises the requirement by one; a value of 1 or less raises it on
            // every activation.
            if (_incrementCombo < incrementCombo - 1)
            {
                _incrementCombo += 1;
            }
            else
            {
                _incrementCombo = 0;
                PlayerPrefsHelper.SetInt("FR_ScoresMode_ComboToActiveCheckpoint", PlayerPrefsHelper.GetInt("FR_ScoresMode_ComboToActiveCheckpoint") + 1);
                NewComboCheck(PlayerPrefsHelper.GetInt("FR_ScoresMode_ComboToActiveCheckpoint"));
            }
            // Resetting the tick interval undoes the slowdown built up in the last ten seconds.
            deltaDecrementTimer = 1;

            ViewTimeBonus(_isActive, PlayerPrefsHelper.GetInt("FR__CheckpointComboMode_timeUp"));
            CheckpointCheck();
            currentTime += PlayerPrefsHelper.GetInt("FR__CheckpointComboMode_timeUp");
            PlayerPrefsHelper.SetInt("FR_CheckpointCurrent", PlayerPrefsHelper.GetInt("FR_CheckpointCurrent") + 1);

            ScaleTimer();
            // With a CheckpointAnimation instance present, the counter text updates one second
            // later.
            if (CheckpointAnimation.instance)
                Invoke("ViewCheckpoint", 1);
            else
                ViewCheckpoint();
            // Runs after the increment, so the checkpoint that reaches FR_CheckpointMax wins.
            CheckWin();
        }
        else // если чекпоинт НЕ активирован
        {
            SoundPlayer.Instance.Play("menu_level_locked");
            ViewTimeBonus(_isActive, PlayerPrefsHelper.GetInt("FR__CheckpointComboMode_timeDown"));
            textNeedComboForCheck.gameObject.SetActive(true);
            currentTime -= PlayerPrefsHelper.GetInt("FR__CheckpointComboMode_timeDown");
            textNeedComboForCheck.text = "You need x" + PlayerPrefsHelper.GetInt("FR_ScoresMode_ComboToActiveCheckpoint") + " combos";
            textNeedComboForCheckTweenAlpha.enabled = true;
            textNeedComboForCheckTweenAlpha.ResetToBeginning();
        }
        // Runs for both outcomes, so a miss penalty can end the time at once.
        UpdateTimer();
        if_TimeisUp();
    }

    private void ViewTimeBonus(bool plus, int _timeChange)
    {
        // Shows a green "+N" for a gain or a red "-N" for a penalty, then restarts the fade.
        if (plus)
        {
            textTimeBonus.text = "+" + _timeChange;
            textTimeBonus.color = Color.green;
        }
        else
        {
            textTimeBonus.text = "-" + _timeChange;
            textTimeBonus.color = Color.red;
        }
        textTimeBonus.gameObject.SetActive(true);
        textTimeBonusTweenAlpha.enabled = true;
        textTimeBonusTweenAlpha.ResetToBeginning();
    }

    private void ActiveWin()
    {
        // Win waits one second; the countdown stops now so no tick runs during the delay.
        Invoke("Win", 1);
        StopTimer();
    }

    private void Win()
    {
        // When RateUs is not 1 and the device is online, RateUsCheck is raised instead of
        // WinCheck.
        if (PlayerPrefsHelper.GetInt("RateUs") != 1)
        {
            if(Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork || Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
            {
                RateUsCheck();
            }
            else
            {
                WinCheck();
            }
        }
        else
        {
            WinCheck();
        }

        SoundPlayer.Instance.Play("vozglas3");

        // Reports the seconds left at the win.
        CustomeAnality.freerun_checkpoints_for_combo_win(currentTime);
        
        GlobalControllerFR.Instance.OnWon();
        scoreTextWin.text = PlayerPrefsHelper.GetFloat("FR_ScoreGlobal").ToString();
    }

    private void ViewCheckpoint()
    {
        // Pads the count to two digits: 0 gives "( 00/5 )", 7 gives "( 07/5 )", 12 gives "( 12/5
        // )".
        if (PlayerPrefsHelper.GetInt("FR_CheckpointCurrent") == 0)
        {
            checkpointText.text = "( 00/" + PlayerPrefsHelper.GetInt("FR_CheckpointMax").ToString() + " )";
        }
        else if (PlayerPrefsHelper.GetInt("FR_CheckpointCurrent") < 10)
        {
            checkpointText.text = "( 0" + PlayerPrefsHelper.GetInt("FR_CheckpointCurrent").ToString() + "/" + PlayerPrefsHelper.GetInt("FR_CheckpointMax").ToString() + " )";
        }
        else
        {
            checkpointText.text = "( " + PlayerPrefsHelper.GetInt("FR_CheckpointCurrent").ToString() + "/" + PlayerPrefsHelper.GetInt("FR_CheckpointMax").ToString() + " )";
        }
    }

    private void ViewScore()
    {
        // The popup rounds the scaled points, so 10 × 1.27 shows "+13"; the score label is
        // refreshed from the stored total. Nothing is shown when factor is zero or below.
        if (scoreTempText.color != Color.green)
        {
            scoreTempText.color = Color.green;
        }
        if (factor > 0)
        {
            scoreTempText.text = "+" + (int)Mathf.Round(scoreTemp * factor);
            scoreTempAlpha.enabled = true;
            scoreTempAlpha.ResetToBeginning();


            scoreText.text = PlayerPrefsHelper.GetFloat("FR_ScoreGlobal").ToString();
        }
    }

    public void Resurrect()
    {
        // If time had run out, the countdown is set to timeUpForReward + 1 and ticks once at once,
        // so a value of 15 shows 15. The interval is then reset and the next tick scheduled.
        isDead = false;
        
        ResurrectCheck();
        if (currentTime <= 0)
        {
            currentTime = timeUpForReward + 1;
            DecrementTimer();
        }

        deltaDecrementTimer = 1;

        ScaleTimer();
        Invoke("DecrementTimer", 1);
    }

    public void PlayReward()
    {
        // Analytics only: isDead chooses between the death reward and the time-out reward.
        if (isDead)
        {
            CustomeAnality.Freerun_Death_Reward("Checkpoints_for_combo_mode");
        }
        else
        {
            CustomeAnality.Freerun_EndedResource_Reward("Checkpoints_for_combo_mode");
        }
    }

    private void SuccessReward(int temp)
    {
        
        // The parameter is not read. Logs the finished reward, resurrects, then calls the global
        // pause button handler.
        if (isDead)
        {
            CustomeAnality.Freerun_Death_RewardFinish("Checkpoints_for_combo_mode");
        }
        else
        {
            CustomeAnality.Freerun_EndedResource_RewardFinish("Checkpoints_for_combo_mode");
        }
        Resurrect();

        GlobalControllerFR.Instance.OnPauseButton_Click();
    }

    private void DecrementTimer()
    {
        // At ten or fewer seconds each interval is 8% longer than the last (1, 1.08, 1.1664 …), so
        // the final seconds last longer in real time.
        if (currentTime <= 10)
        {
            deltaDecrementTimer = deltaDecrementTimer * 1.08f;
        }
        currentTime--;
        UpdateTimer();
        if_TimeisUp();
        // The chain stops when time is out or State is not InMenu; Resurrect schedules it again.
        if (currentTime > 0 && GlobalControllerFR.Instance.State == GameState.InMenu)
        {
            Invoke("DecrementTimer", deltaDecrementTimer);
        }
    }

    private void if_TimeisUp()
    {
        // Acts only while State is InMenu. The first expiry offers a reward, and every later one
        // loses.
        if (currentTime <= 0 && GlobalControllerFR.Instance.State == GameState.InMenu)
        {
            if (!isUseReward)
            {
                isUseReward = true;
                TestReward();
            }
            else
                Lose();
        }
    }

    private void UpdateTimer()
    {
        string minutsValue;
        string secondsValue;

        // Formats the time as mm:ss: 125 gives "02:05", 45 gives "00:45" and 7 gives "00:07".
        if (currentTime >= 60)
        {
            int minut = currentTime / 60;
            int second = currentTime - minut * 60;

            if (minut < 10)
            {
                minutsValue = "0";
            }
            else
            {
                minutsValue = string.Empty;
            }
            if (second < 10)
            {
                secondsValue = "0";
            }
            else
            {
                secondsValue = string.Empty;
            }
            timerLabel.text = string.Empty + minutsValue + minut + ":" + secondsValue + second;
        }
        else if (currentTime < 10)
        {
            timerLabel.text = "00:0" + currentTime;
        }
        else
            timerLabel.text = "00:" + currentTime;
        ColorTimer();

        // At ten or fewer seconds the label pulses and the background shows; above that the
        // background is hidden.
        if (currentTime <= 10)
        {
            ScaleTimer();
        }
        else
        {
            timerLabelBackTweenAlpha.enabled = false;
            timerLabelBack.enabled = false;
        }


    }

    private void ColorTimer()
    {
    }

    private void ScaleTimer()
    {
        // Above five seconds, one half-second pulse from 1.2 scale. At five or fewer, a looping
        // pulse lasts 0.8 / deltaDecrementTimer (about 0.74 s at 1.08), and its start scale grows
        // 3% on each call, compounding.
        if (currentTime > 5)
        {
            timerLabelTweenScale.style = UITweener.Style.Once;
            timerLabelTweenScale.from = Vector3.one * 1.2f;
            timerLabelTweenScale.duration = 0.5f;
            timerLabelTweenScale.ResetToBeginning();

            timerLabelBackTweenAlpha.style = UITweener.Style.Once;
            timerLabelBackTweenAlpha.ResetToBeginning();
        }
        else
        {
            timerLabelTweenScale.duration = 1 / deltaDecrementTimer * 0.8f;
            timerLabelTweenScale.from = timerLabelTweenScale.from * 1.03f;
            timerLabelTweenScale.style = UITweener.Style.Loop;

            timerLabelBackTweenAlpha.duration = 1 / deltaDecrementTimer * 0.8f;
            timerLabelBackTweenAlpha.style = UITweener.Style.Loop;
        }

        timerLabelBackTweenAlpha.enabled = true;
        timerLabelBack.enabled = true;

        timerLabelTweenScale.enabled = true;
    }

    private void StopTimer()
    {
        // The IsInvoking check lets CheckWin and ActiveWin both call this in a row.
        if (IsInvoking("DecrementTimer"))
        {
            CancelInvoke("DecrementTimer");
        }
        UITimerPanel.SetActive(false);
    }

    public void OnMenuButton_Click()
    {
        // Reports the exit with the current checkpoint count before the global controller leaves
        // for the menu.
        CustomeAnality.OnFreerunChecpointsForComboExit(PlayerPrefsHelper.GetInt("FR_CheckpointCurrent"), PlayerPrefsHelper.GetInt("FR_CheckpointCurrent"));
        GlobalControllerFR.Instance.OnMenuButton_Click();
    }

    public void OnRestartButton_Click()
    {

        // Logs the restart, then the global controller reloads.
        CustomeAnality.OnFreerunCheckpointsForComboRestart();
        GlobalControllerFR.Instance.OnRestartButton_Click();
    }
}
