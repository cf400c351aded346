/*
 * Runs the timed score mode of free run. Awake works out this round's target score and time limit
 * from the stored round number, spawns the chosen character and starts a self-rescheduling
 * countdown. Trick events from the player's animator add base score times the current factor to
 * FR_ScoreGlobal in PlayerPrefs, and a repeat of the same trick near the last counted spot scores
 * zero. Reaching the target stops the clock, advances the stored round and shows the win flow a
 * second later. Death, or the clock reaching zero, opens a reward window: a watched video revives
 * the player, while an unready video or a closed window leads to the lose screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class TempGameController2 : MonoBehaviour
{
    /// <summary>
    /// Every static event starts with an empty handler, so raising it needs no null check even when
    /// nothing is subscribed.
    /// </summary>
    public static event TestRewardtEvent TestRewardtCheck = () => { };
    public delegate void TestRewardtEvent(); 

    public static event RateUsEvent RateUsCheck = () => { };
    public delegate void RateUsEvent();

    public static event WinEvent WinCheck = () => { };
    public delegate void WinEvent();

    public static event LoseEvent LoseCheck = () => { };
    public delegate void LoseEvent();

    public static event ResurrectEvent ResurrectCheck = () => { };
    public delegate void ResurrectEvent();

    /// <summary>
    /// ScoreCheck carries the trick's base score, before the factor is applied.
    /// </summary>
    public static event ScoretEvent ScoreCheck = (float a) => { };
    public delegate void ScoretEvent(float scoreCheck);

    /// <summary>
    /// Raised only from CheckingRecurringTrick when a trick counts, so it never fires while
    /// isNeedCheckingRecurringTrick is off.
    /// </summary>
    public static event TrickEvent TrickCheck = () => { };
    public delegate void TrickEvent();

    #region FREERUN_MODE --------------------------------------

    private FreerunMode CurrentMode;

    private enum FreerunMode
    {
        Normal = 0,
        Timer = 1
    }


    #endregion


    #region TIMER_MODE ----------------------------------------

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
        /// Seconds left on the round clock: loaded from FR_ScoresMode_TimeLevel in Awake, counted
        /// down by DecrementTimer and topped up by Resurrect.
        /// </summary>
        [SerializeField]
        private int currentTime;


    #endregion


    #region BUTTONS_MENU_MODE ---------------------------------
    [Header("Premium/Normal Lose Buttons")]
        [SerializeField]
        private GameObject loseButtonsPremium;
        [SerializeField]
        private GameObject loseButtonsNormal;


    #endregion


    #region CHARACTERS ----------------------------------------
    [Header("Characters")]
        [SerializeField]
        private Transform[] Characters;
        [Header("First spawn point of character")]
        [SerializeField]
        private Transform startPoint;



    #endregion


    #region PARAMS_IGNOR_TRICKS -------------------------------
    [Header("Params Ignor Tricks")]
        public bool isNeedCheckingRecurringTrick;
        public float distToIgnorTrick;

    #endregion


    #region SCORE_MODE ----------------------------------------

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

    [Header("Interface")]

        public Text scoreText;

        public Text scoreTempText;

        public Text newPointsText;

        public Text scoreTextLose;

        public Text scoreTextWin;

    /// <summary>
    /// These are round 0 values; InitScoreMode adds scoresForWinUp and timeLevelUp once for each
    /// round stored in FR_ScoresMode_Round.
    /// </summary>
    [Header("Terms of Victory")]

    public int scoresForWin;
    public int timeLevel;

    public int scoresForWinUp;
    public int timeLevelUp;

    [Header("Text Begin Round")]
    public Text textBeginRound1;    
    public Text textBeginRound2;

    /// <summary>
    /// Seconds the clock shows after a reward revives a player whose time had run out.
    /// </summary>
    [Header("Reward")]
    public int timeUpForReward;

    /// <summary>
    /// Base score of the most recently matched trick; an action the switch does not match leaves it
    /// unchanged.
    /// </summary>
    private float scoreTemp;
    /// <summary>
    /// Set by BonusControllerFR.factorCheck; it is 0 until the first call, so tricks scored before
    /// then add nothing.
    /// </summary>
    private float factor;
    private int wait = 60;
    private int seconds;
    private int currentPointSeconds;

    private bool premium;

    /// <summary>
    /// Delay between countdown ticks: it starts at 1 second and grows by 8% per tick once ten
    /// seconds or fewer remain.
    /// </summary>
    private float deltaDecrementTimer = 1f;
    /// <summary>
    /// Result of the last repeat check. It starts true, so tricks still score when the check is
    /// switched off.
    /// </summary>
    private bool isTrickNew = true;
    /// <summary>
    /// Set when the clock first reaches zero, so a second time-out goes straight to Lose.
    /// </summary>
    private bool isUseReward;
    private bool isDead;
    /// <summary>
    /// Keeps CheckWin from starting the win and advancing the round more than once.
    /// </summary>
    private bool isWon;

    DateTime dt;
    DateTime dt2;
    /// <summary>
    /// Far-off starting value for playerOldPosition, so the distance test for the first trick sees
    /// a large gap.
    /// </summary>
    private Vector3 tempVector3 = new Vector3(1000f, 1000f, 1000f);

    List<GameObject> pointsSecond2 = new List<GameObject>();
    List<GameObject> pointsFirst2 = new List<GameObject>();

    /// <summary>
    /// Set from the spawned instance, then replaced in Start by the object tagged Player.
    /// </summary>
    private Transform playerTransform;
    private Vector3 playerOldPosition;
    /// <summary>
    /// Last trick that passed the repeat check; it and playerOldPosition change only when a trick
    /// counts.
    /// </summary>
    private ActionEvents.Actions trickOld;

    private TweenAlphaCanvas scoreTempAlpha;    

    private TweenAlphaCanvas timerLabelBackTweenAlpha;    
    private TweenScale timerLabelTweenScale;    

    #endregion

    /// <summary>
    /// The player's animator, used to drop trick events that come from any other animator.
    /// </summary>
    private Animator m_Animator;

    

    /// <summary>
    /// Quitting mid-round sends the same exit report as the menu button, with the 1-based round
    /// number.
    /// </summary>
    void OnApplicationQuit()
    {
        CustomeAnality.OnFreerunGameOfGlassesExit(PlayerPrefsHelper.GetInt("FR_ScoresMode_Round", 0) + 1);
    }

    /// <summary>
    /// Handlers are attached on enable and removed on disable, so a disabled controller ignores
    /// deaths, tricks, ads and purchases.
    /// </summary>
    void OnEnable()
    {        
        Subscribe();
    }

   void OnDisable()
   {
       UnSubscribe();

   }

   private void Subscribe()
   {
       ThirdPersonCharacter.DeadOrAlive += ActiveLose;
       ActionEvents.ScoringChecking += TrickChange;
       AMEvents.Ad.RewardedVideo.Success += SuccessReward;
       AMEvents.Ad.CrossClicked += BuyAds;
       // An interstitial shown during play pauses the game through the same path as the pause
       // button.
       AMEvents.Ad.Interstitial.Impression += CustomePause;
       BonusControllerFR.factorCheck += NewFactor;
       CustomeInterstitial.ReadyRewardCheck += ViewReward;
       GlobalControllerFR.PlayRewardCheck += PlayReward;
       // Closing the reward window without a video ends the round as a loss.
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
       CustomeInterstitial.ReadyRewardCheck -= ViewReward;
       GlobalControllerFR.PlayRewardCheck -= PlayReward;
       GlobalControllerFR.CloseRewardWindowCheck -= Lose;
       UnityIAPShop.BuyInapp -= UnityIAPShopSecond_BuyInapp;
   }

   private void NewFactor(float _factor)
   {
       factor = _factor;
   }

    /// <summary>
    /// Starts the purchase of product 0 only when a carrier or LAN connection is reported; with no
    /// connection the click does nothing.
    /// </summary>
    private void BuyAds()
    {
        if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork || Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            UnityIAPShop.Instance.BuyNonConsumable(0);
            CustomeAnality.inapp_start(0);
        }
    }

    /// <summary>
    /// Only product 0, the one BuyAds requests, is handled here.
    /// </summary>
    private void UnityIAPShopSecond_BuyInapp(int id)
    {
        if (id == 0)
        {
            BuyINAPPAds();
        }        
    }

    /// <summary>
    /// Completes the ad-removal purchase: hides the banner, plays a sound and stores NoAds = 1.
    /// </summary>
    public void BuyINAPPAds()
    {
        AMEvents.Ad.Banner.DisableAd();
        SoundPlayer.Instance.Play("menu_buy", 1f);
        PlayerPrefsHelper.SetInt("NoAds", 1);
        CustomeAnality.inapp_success(0);
    }

    public void BuyFail(PELLATORItemBase temp)
    {      
        CustomeInterstitial.instance.Show();
        CustomeAnality.inapp_fail(0);
    }

    private void CustomePause()
    {
        if (GlobalControllerFR.Instance.State == GlobalControllerFR.GameState.Play)
        {
            GlobalControllerFR.Instance.OnPauseButton_Click();
        }
    }

    #region FREERUN_MODE ------------------------------

    private void InitFreerunMode()
    {
        CurrentMode = FreerunMode.Timer;    
    }

    #endregion

    
    #region TIMER_MODE --------------------------------

    /// <summary>
    /// In Timer mode this shows the panel, draws the starting time and schedules the first tick one
    /// interval later.
    /// </summary>
    private void InitActualUI()
    {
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
        // Invoke by method name; DecrementTimer schedules itself again, so this starts a chain of
        // one tick per interval.
        Invoke("DecrementTimer", deltaDecrementTimer);
    }

    #endregion



    #region BUTTONS_MENU_MODE -------------------------

    

    #endregion
  


    #region GENERAL ---------------------------------
    
    private void PlayerFirstSpawn()
    {
        // ChosenCharacter must be a valid index into Characters, or the array access throws here.
        playerTransform = (Transform) Instantiate(Characters[PlayerPrefsHelper.GetInt("ChosenCharacter", 0)], startPoint.position, startPoint.rotation);

        // premium is true whenever the chosen character's Bought flag is not 1; Lose uses it to
        // choose between the two sets of lose buttons.
        premium = PlayerPrefsHelper.GetInt("Character" + PlayerPrefsHelper.GetInt("ChosenCharacter", 0) + "Bought", 0) == 1 ? false : true ; 
    }

    /// <summary>
    /// Order matters: InitScoreMode writes the round's target and time, InitOtherSettings reads
    /// them and caches the tweens, and InitActualUI needs both to draw and start the clock.
    /// </summary>
    void Awake()
    {        
        InitScoreMode();        
        InitOtherSettings();
        InitActualUI();        

        PlayerFirstSpawn();

        m_Animator = GameObject.FindGameObjectWithTag("Player").GetComponent<Animator>();
    }

    /// <summary>
    /// Example: scoresForWin 1000, scoresForWinUp 200 and stored round 2 give a target of 1000 + 2
    /// × 200 = 1400; the time limit is worked out the same way.
    /// </summary>
    private void InitScoreMode()
    {
        CurrentMode = FreerunMode.Timer;   

        PlayerPrefsHelper.SetInt("FR_ScoresMode_ScoresForWin", scoresForWin + PlayerPrefsHelper.GetInt("FR_ScoresMode_Round", 0) * scoresForWinUp);
        PlayerPrefsHelper.SetInt("FR_ScoresMode_TimeLevel", timeLevel + PlayerPrefsHelper.GetInt("FR_ScoresMode_Round", 0) * timeLevelUp);
    }

    private void InitOtherSettings()
    {  
		// Rounds are stored from 0 and shown from 1, so stored round 2 reads ROUND 3.
		textBeginRound1.text = "ROUND "+(PlayerPrefsHelper.GetInt("FR_ScoresMode_Round", 0)+1).ToString();
		textBeginRound1.color = new Color(1f, 1f, 1f, 0f);
		textBeginRound1.gameObject.SetActive(true);

        currentTime = PlayerPrefsHelper.GetInt("FR_ScoresMode_TimeLevel", 0);

        // The running total is reset to 0 on every load, so scores never carry over between
        // rounds; only the target persists.
        PlayerPrefsHelper.SetFloat("FR_ScoreGlobal", 0);
        scoreText.text = PlayerPrefsHelper.GetFloat("FR_ScoreGlobal", 0) + "/" + PlayerPrefsHelper.GetInt("FR_ScoresMode_ScoresForWin", 0);
		scoreTempText.text = string.Empty;
        scoreTempAlpha = scoreTempText.GetComponent<TweenAlphaCanvas>();
		
        timerLabelTweenScale = timerLabel.GetComponent<TweenScale>();
        timerLabelBackTweenAlpha = timerLabelBack.GetComponent<TweenAlphaCanvas>();
        // The timer background stays hidden until ten or fewer seconds remain (see UpdateTimer).
        timerLabelBack.enabled = false;
        timerLabelBackTweenAlpha.enabled = false;

        playerOldPosition = tempVector3;
        
        
    }
    
    #endregion

    

    #region EVENT --------------------------------------

    /// <summary>
    /// Runs after every Awake and looks the player up by tag again, overwriting the transform kept
    /// from PlayerFirstSpawn.
    /// </summary>
    void Start()
    {
        playerTransform = GameObject.FindWithTag("Player").transform;
    }

    /// <summary>
    /// Only the player's death counts; the reward window opens 2 seconds after it.
    /// </summary>
    public void ActiveLose(Character.Identification ident, bool isDeath, Transform trans)
    {        
        if (ident == Character.Identification.Player)
        {
            isDead = true;
            Invoke("TestReward", 2f);
        }
    }

    private void InitActualRewardWindow()
    {
        if (currentTime > 0)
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

    /// <summary>
    /// Shared by death and time-out. GlobalControllerFR receives currentTime, which is above 0
    /// after a death and 0 or less after a time-out.
    /// </summary>
    private void TestReward()
    {
        GlobalControllerFR.Instance.InitActualRewardWindow(currentTime);    

        TestRewardtCheck();
    }

    /// <summary>
    /// CustomeInterstitial reports whether a rewarded video is available; if so the reward flow
    /// goes on, and if not the round is lost at once.
    /// </summary>
    private void ViewReward(bool isReady)
    {
        if (isReady)
        {
            GlobalControllerFR.Instance.OnReward();
        }
        else
        {
            Lose();
        }
    }

    private void InitActualLoseButtons()
    {
        if(premium)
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

    /// <summary>
    /// Reached from a second time-out, an unready video or a closed reward window; it shows the
    /// buttons, raises LoseCheck, writes the final total and hands over to GlobalControllerFR.
    /// </summary>
    private void Lose()
    {
        InitActualLoseButtons();

        LoseCheck();

        scoreTextLose.text = PlayerPrefsHelper.GetFloat("FR_ScoreGlobal", 0).ToString();

        CustomeAnality.freerun_game_of_glasses_end(currentTime);
        GlobalControllerFR.Instance.OnLost();        
    }

    void TrickChange(Animator _animator, ActionEvents.Actions action)
    {
        // Trick events arrive for every animator, so any that are not from the player are dropped
        // here.
        if(_animator.GetInstanceID() != m_Animator.GetInstanceID())
        {
            return;
        }

        // Each case loads a base score and, when checking is on, lets CheckingRecurringTrick set
        // isTrickNew. An action no case lists keeps the previous scoreTemp and isTrickNew.
        switch(action)
        {
            case ActionEvents.Actions.Dive:
            {
                scoreTemp = scoreForDive;

                if (isNeedCheckingRecurringTrick)
                {
                    CheckingRecurringTrick(action, distToIgnorTrick);
                }

                break;
            }
            case ActionEvents.Actions.JumpTrick0:
            {
                scoreTemp = scoreForJump0;

                if (isNeedCheckingRecurringTrick)
                {
                    CheckingRecurringTrick(action, distToIgnorTrick);
                }

                break;
            }
            case ActionEvents.Actions.JumpTrick1:
            {
                scoreTemp = scoreForJump1;

                if (isNeedCheckingRecurringTrick)
                {
                    CheckingRecurringTrick(action, distToIgnorTrick);
                }

                break;
            }
            case ActionEvents.Actions.JumpTrick2:
            {
                scoreTemp = scoreForJump2;

                if (isNeedCheckingRecurringTrick)
                {
                    CheckingRecurringTrick(action, distToIgnorTrick);
                }
                break;
            }
            case ActionEvents.Actions.Slide:
            {
                scoreTemp = scoreForSlide;

                if (isNeedCheckingRecurringTrick)
                {
                    CheckingRecurringTrick(action, distToIgnorTrick);
                }

                break;
            }
            case ActionEvents.Actions.Flip:
            {
                scoreTemp = scoreForFlip;

                if (isNeedCheckingRecurringTrick)
                {
                    CheckingRecurringTrick(action, distToIgnorTrick);
                }

                break;
            }
            case ActionEvents.Actions.Cling:
            {
                scoreTemp = scoreForCling;

                if(isNeedCheckingRecurringTrick)
                {
                    // Cling uses half the radius, so a repeated cling counts again after a shorter
                    // move.
                    CheckingRecurringTrick(action, distToIgnorTrick / 2);
                }

                break;
            }
            case ActionEvents.Actions.JumpDown:
            {
                scoreTemp = scoreForJumpDown;

                if (isNeedCheckingRecurringTrick)
                {
                    CheckingRecurringTrick(action, distToIgnorTrick);
                }

                break;
            }
            case ActionEvents.Actions.JumpOnTheSpot:
            {
                scoreTemp = scoreForJumpOnTheSpot;

                if (isNeedCheckingRecurringTrick)
                {
                    // JumpOnTheSpot uses a hundred times the radius; with distToIgnorTrick 5 a
                    // repeat must be 500 units away from the last one to score.
                    CheckingRecurringTrick(action, distToIgnorTrick*100);
                }

                break;
            }
        }

        // A repeat stops here and leaves the red + 0 that CheckingRecurringTrick shows.
        if (!isTrickNew)
            return;
        

        if(action != ActionEvents.Actions.None)
        {
            // With ScoreAnimation present, ScoreCheck is raised and the +N label waits 1 second;
            // without it, the label updates almost at once.
            if(ScoreAnimation.instance)
            {
                ScoreCheck(scoreTemp);
                Invoke("ViewScore", 1f);
            }
            else
            {
                Invoke("ViewScore", 0.01f);
            }

            // Adds base × factor cut to an int: 50 × 1.5 adds 75, while 12.9 would add 12. The
            // total lives only in PlayerPrefs.
            PlayerPrefsHelper.SetFloat("FR_ScoreGlobal", PlayerPrefsHelper.GetFloat("FR_ScoreGlobal", 0) + (int)(scoreTemp * factor));

            CheckWin();
        }
    }

    /// <summary>
    /// Runs after every counted trick. The first time the total reaches the target it starts the
    /// win and raises the stored round, so the next Awake sets a larger target and a longer time.
    /// </summary>
    private void CheckWin()
    {
        if(!isWon && PlayerPrefsHelper.GetFloat("FR_ScoreGlobal", 0) >= PlayerPrefsHelper.GetInt("FR_ScoresMode_ScoresForWin", 0))
        {
            isWon = true;
            ActiveWin();
            PlayerPrefsHelper.SetInt("FR_ScoresMode_Round", PlayerPrefsHelper.GetInt("FR_ScoresMode_Round", 0) + 1);
        }
    }

    /// <summary>
    /// A trick is a repeat when it equals the last counted action and the player is within the
    /// radius of where that one was counted. The reference point moves only on counted tricks, so a
    /// chain of the same trick stays ignored until the player leaves that radius.
    /// </summary>
    private void CheckingRecurringTrick(ActionEvents.Actions trickNew, float _distToIgnorTrick)
    {        
        float distPlayersPos = Vector3.Distance(playerTransform.position, playerOldPosition);


        if (trickNew == trickOld && distPlayersPos < _distToIgnorTrick)
        {
            isTrickNew = false;            
            
            scoreTempAlpha.enabled = true;
            scoreTempAlpha.ResetToBeginning();
			if(scoreTempText.color != Color.red)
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

    /// <summary>
    /// Stops the clock at once so no time-out tick runs after the win; the win screen follows 1
    /// second later.
    /// </summary>
    private void ActiveWin()
    {
        Invoke("Win", 1f);
        StopTimer();
    }

    /// <summary>
    /// A player who has not rated yet and is online gets RateUsCheck instead of WinCheck; offline
    /// or already-rated players get WinCheck.
    /// </summary>
    private void Win()
    {        
        if(PlayerPrefsHelper.GetInt("RateUs", 0) == 1)
        {
            WinCheck();
        }
        else if(Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork || Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            RateUsCheck();
        }
        else
        {
            WinCheck();
        }

        SoundPlayer.Instance.Play("vozglas3", 1);

        CustomeAnality.freerun_game_of_glasses_win(PlayerPrefsHelper.GetInt("FR_ScoresMode_Round", 0) + 1, currentTime);
        GlobalControllerFR.Instance.OnWon();
		
		scoreTextWin.text = PlayerPrefsHelper.GetFloat("FR_ScoreGlobal", 0).ToString();
    }

    /// <summary>
    /// Runs through Invoke after TrickChange and reads scoreTemp and factor at that moment; it also
    /// refreshes the total/target header.
    /// </summary>
    void ViewScore()
    {       
		if (scoreTempText.color != Color.green)
		{
			scoreTempText.color = Color.green;
		}
        scoreTempText.text = "+" + ((int)Mathf.Round(scoreTemp * factor)).ToString();
        scoreTempAlpha.enabled = true;
    	scoreTempAlpha.ResetToBeginning();

		scoreText.text = PlayerPrefsHelper.GetFloat("FR_ScoreGlobal", 0) + "/" + PlayerPrefsHelper.GetInt("FR_ScoresMode_ScoresForWin", 0);
    }
    
    /// <summary>
    /// Shared revive path: it clears the death flag and, if time had run out, gives timeUpForReward
    /// + 1 seconds because the tick below takes one away. For example, 15 becomes 16 and shows
    /// 00:15. Time left after a death is kept as it was.
    /// </summary>
    public void Resurrect()
    {
        isDead = false;

        ResurrectCheck();

        if(currentTime <= 0)
        {
            currentTime = timeUpForReward + 1;
        }

        // Brings the tick interval, slowed in the last ten seconds, back to 1 second.
        deltaDecrementTimer = 1f;
        ScaleTimer();
       // Runs one tick at once; the reward window holds the game out of Play, so that tick does
       // not reschedule and the Invoke below restarts the one chain.
       DecrementTimer();
        Invoke("DecrementTimer", 1f);

    }

    public void PlayReward()
    {
        if(isDead)
        {
            CustomeAnality.Freerun_Death_Reward("Scores_mode");
        }
        else
        {
            CustomeAnality.Freerun_EndedResource_Reward("Scores_mode");
        }
        
    }

    /// <summary>
    /// After a watched video it logs completion by cause, revives the player and then calls
    /// GlobalControllerFR's pause button handler.
    /// </summary>
    private void SuccessReward(int temp)
    {        
        if(isDead)
        {
            CustomeAnality.Freerun_Death_RewardFinish("Scores_mode");
        }
        else
        {
            CustomeAnality.Freerun_EndedResource_RewardFinish("Scores_mode");
        }
        Resurrect();
        GlobalControllerFR.Instance.OnPauseButton_Click();
    }

    #endregion

    #region Buttons --------------------------------------

    /// <summary>
    /// One tick: slow the interval, count down, redraw, check for a time-out, then reschedule only
    /// while time is left and the state is Play, since any other state ends the chain. The tick at
    /// 10 sets the interval to 1.08 s and the tick at 9 to 1.1664 s, compounding by 8% each time.
    /// </summary>
    private void DecrementTimer()
    {
        if(currentTime <= 10)
        {
            deltaDecrementTimer = deltaDecrementTimer * 1.08f;
        }

        --currentTime;

        UpdateTimer();

        if_TimeisUp();

        if(currentTime > 0 && GlobalControllerFR.Instance.State == GlobalControllerFR.GameState.Play)
        {
            Invoke("DecrementTimer", deltaDecrementTimer);
        }
    }

    private void if_TimeisUp()
    {
        // The first time-out opens the reward window; a later one, after that reward, ends the
        // round. Deaths do not use up this flag.
        if(currentTime <= 0)
        {
            if(isUseReward == false)
            {
                isUseReward = true;
                TestReward();
                
            }
            else
            {
                Lose();
            }
        }
    }

    /// <summary>
    /// Formats mm:ss: 125 gives 2 minutes and 5 seconds, shown as 02:05; 45 shows 00:45 and 7 shows
    /// 00:07.
    /// </summary>
    private void UpdateTimer()
    {
        if(currentTime >= 60)
        {
            int minValue = currentTime / 60;
            int secValue = currentTime - (minValue * 60);
            string minStr = string.Empty;
            string secStr = string.Empty;               
            
            if(minValue < 10)
            {
                minStr = "0";
            }
            else
            {
                minStr = string.Empty;
            }
            
            
            if(secValue < 10)
            {
                secStr = "0";
            }
            else
            {
                secStr = string.Empty;
            }

            timerLabel.text = string.Empty + minStr + minValue + ":" +  secStr + secValue;
        }
        else if(currentTime < 10)
        {
            timerLabel.text = "00:0" + currentTime;
        }
        else
        {
            timerLabel.text = "00:" + currentTime;
        }

        ColorTimer();

        // At ten seconds or fewer the label pulses with its background shown; above that the
        // background is hidden.
        if(currentTime <= 10)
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

    /// <summary>
    /// Above 5 seconds this plays a single 0.5 s pop from 1.2× scale. At 5 or fewer it switches to
    /// looping tweens lasting 0.8 / interval: at 5 seconds the interval is 1.08^5 ≈ 1.469 s, giving
    /// about 0.54 s. In that range the start scale also grows by 3% per call, compounding on its
    /// last value.
    /// </summary>
    void ScaleTimer()
    {
        if(currentTime > 5)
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
            timerLabelTweenScale.duration = 1/deltaDecrementTimer * 0.8f;
            timerLabelTweenScale.from = timerLabelTweenScale.from * 1.03f;
            timerLabelTweenScale.style = UITweener.Style.Loop;            

            timerLabelBackTweenAlpha.duration = 1/deltaDecrementTimer * 0.8f;            
            timerLabelBackTweenAlpha.style = UITweener.Style.Loop;            
        }

        timerLabelBackTweenAlpha.enabled = true;
        timerLabelBack.enabled = true;
        timerLabelTweenScale.enabled = true;
    }

    /// <summary>
    /// Cancels the pending tick chain and hides the timer panel; ActiveWin is its only caller.
    /// </summary>
    private void StopTimer()
    {
        if(IsInvoking("DecrementTimer"))
        {
            CancelInvoke("DecrementTimer");
        }

        UITimerPanel.SetActive(false);
    }

    #endregion


    #region BUTTONS ---------------------------------

        /// <summary>
        /// Sends the exit report with the 1-based round before leaving to the menu.
        /// </summary>
        public void OnMenuButton_Click()
        {
            CustomeAnality.OnFreerunGameOfGlassesExit(PlayerPrefsHelper.GetInt("FR_ScoresMode_Round", 0) + 1);
            GlobalControllerFR.Instance.OnMenuButton_Click();
        }

        /// <summary>
        /// Next and Restart make the same GlobalControllerFR call and differ only in the report
        /// sent; the stored round, raised by CheckWin on a win, decides what the next Awake sets
        /// up.
        /// </summary>
        public void OnNextButton_Click()
        {
            GlobalControllerFR.Instance.OnRestartButton_Click();
            CustomeAnality.OnFreerunGameOfGlassesNext();
        }

        public void OnRestartButton_Click()
        {
            GlobalControllerFR.Instance.OnRestartButton_Click();
            CustomeAnality.OnFreerunGameOfGlassesRestart();
        }

    #endregion

}
