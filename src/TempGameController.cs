/*
 * Runs a freerun level: it spawns the chosen character, scores tricks reported for the player's
 * animator, counts checkpoints over two rounds and, in timer mode, ticks a countdown that each
 * checkpoint extends. Score, checkpoint count, checkpoint target and the round-two flag are kept
 * in PlayerPrefsHelper keys, and both the game logic and the labels read them from there. Awake
 * builds the level in a fixed order, so that the round-two setup can overwrite the defaults. Death
 * or running out of time leads to a reward offer through GlobalControllerFR. A successful rewarded
 * video resurrects the player; otherwise Lose shows the lose screen. Static events tell other
 * listeners about checkpoints, tricks, scores, win, loss and resurrection.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public class TempGameController : MonoBehaviour {

    //*******************************Timer mode
    [Header("Timer Mode")]

    [SerializeField]
    private GameObject UITimerPanel;

    /// <summary>
    /// Each event starts with an empty delegate, so invoking it with no subscribers does nothing
    /// instead of throwing. This one is raised by TestReward after the reward window is prepared.
    /// </summary>
    public static event TestRewardtEvent TestRewardtCheck = delegate {
    };
    public delegate void TestRewardtEvent();

    [SerializeField]
    private Text timerLabel;
    [SerializeField]
    private GameObject TimerLogo;
    [SerializeField]
    private GameObject LifeLogo;

    /// <summary>
    /// Seconds left in timer mode. InitOtherSettings overwrites the serialized value with 30 when
    /// the round-two flag is set, or with 15 otherwise.
    /// </summary>
    [SerializeField]
    private int currentTime; //Default time after launching the game 

    /// <summary>
    /// Seconds per minute, used by UpdateTimer to split currentTime into minutes and seconds.
    /// </summary>
    private int wait = 60;
    [Header("Premium/Normal Lose Buttons")]
    [SerializeField]
    private GameObject loseButtonsPremium;
    [SerializeField]
    private GameObject loseButtonsNormal;

    //Character
    [Header("Characters")]
    [SerializeField]
    private Transform[] Characters;
    /// <summary>
    /// True when the chosen character's "Bought" key is not 1. It picks which set of lose buttons
    /// is shown.
    /// </summary>
    private bool premium;

    [Header("First spawn point of character")]
    [SerializeField]
    private Transform startPoint;

    //Cling ignoring
    [Header("Params Ignor Tricks")]
    public bool isNeedCheckingRecurringTrick;
    public float distToIgnorTrick;

    //Individual scores for each trick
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

    //UI values
    [Header("Interface")]
    public Text scoreText;
    public Text scoreTempText;
    public Text checkpointText;
    public Text newPointsText;
    //
    public Text scoreTextLose;
    public Text scoreTextWin;
    public GameObject textBeginRound;
    public GameObject round2Text;

    //Conditions of game win
    [Header("Conditions Of Victory")]
    public int checkpointMax; //Max checkpoint  
    public int checkpointSecond;
    /// <summary>
    /// Red checkpoints needed to finish round one. The level is won at checkpointStart +
    /// checkpointSecond, or at checkpointSecond when the level started in round two.
    /// </summary>
    public int checkpointStart; //Max checkpoint in the first Round

    //Events
    public static event CheckpointEvent CheckpointCheck = delegate {
    };
    public delegate void CheckpointEvent();

    public static event RateUsEvent RateUsCheck = delegate {
    };
    public delegate void RateUsEvent();

    public static event RestartEvent RestartChanged = delegate {
    };
    public delegate void RestartEvent();

    public static event WinEvent WinCheck = delegate {
    };
    public delegate void WinEvent();

    public static event LoseEvent LoseCheck = delegate {
    };
    public delegate void LoseEvent();

    public static event ResurrectEvent ResurrectCheck = delegate {
    };
    public delegate void ResurrectEvent();

    /// <summary>
    /// Carries the trick's base score, before the factor is applied. It is raised only when a
    /// ScoreAnimation instance exists.
    /// </summary>
    public static event ScoretEvent ScoreCheck = delegate {
    };
    public delegate void ScoretEvent(float scoreCheck);

    public static event TrickEvent TrickCheck = delegate {
    };
    public delegate void TrickEvent();

    //Time values
    private DateTime dt;
    private DateTime dt2;
    private int seconds;
    /// <summary>
    /// Index of the next blue point that ActivateSecondPoints reveals. Nothing here resets it, so
    /// each blue point is revealed once.
    /// </summary>
    private int currentPointSeconds = 0;

    //Tween For Score Temp
    private TweenAlphaCanvas scoreTempAlpha;

    //General player    
    private Transform playerTransform;
    /// <summary>
    /// Where the last counted trick happened. It starts at tempVector3 as a far-off sentinel.
    /// </summary>
    private Vector3 playerOldPosition;
    private ActionEvents.Actions trickOld;

    private List<GameObject> pointsSecond2 = new List<GameObject>();
    private List<GameObject> pointsFirst2 = new List<GameObject>();

    private Vector3 tempVector3 = new Vector3(1000, 1000, 1000);

    /// <summary>
    /// Only CheckingRecurringTrick changes this. With recurring checks off it keeps its starting
    /// true, so every trick scores.
    /// </summary>
    private bool isTrickNew = true;
    private bool isDead;
    private bool startedInRound2;
    /// <summary>
    /// Base points of the most recent trick. ViewScore reads it later, so a delayed label shows
    /// whatever trick came last.
    /// </summary>
    float scoreTemp;
    /// <summary>
    /// Score multiplier set by BonusControllerFR.factorCheck. It is 0 until the first value
    /// arrives.
    /// </summary>
    float factor;

    Animator m_Animator; // Reference of Character Animator

    /// <summary>
    /// Delay before the next tick. Once ten or fewer seconds remain it grows by 6% per tick (1,
    /// 1.06, 1.1236…), so the last seconds last longer in real time. It stays grown afterwards.
    /// </summary>
    float deltaDecrementTimer = 1f;

    /// <summary>
    /// Reports the final score and checkpoint count to analytics when the app closes.
    /// </summary>
    private void OnApplicationQuit() {
        CustomeAnality.OnExitFreerun_Scores_Time_and_Checkpoints(PlayerPrefsHelper.GetFloat("FR_ScoreGlobal"), PlayerPrefsHelper.GetInt("FR_CheckpointCurrent"));
    }

    /// <summary>
    /// Handlers are attached while enabled and detached in OnDisable, so a disabled or destroyed
    /// controller stops receiving static events.
    /// </summary>
    private void OnEnable() {
        Subscribe();
    }

    private void OnDisable() {
        UnSubscribe();
    }

    private void Subscribe() {

        ThirdPersonCharacter.DeadOrAlive += ActiveLose; // ! - from ThirdPersonCharacter 
        ActionEvents.ScoringChecking += TrickChange;
        PointForWin.CheckPoint += PlusCheckpoint;
        AMEvents.Ad.RewardedVideo.Success += SuccessReward;
        // CheckPoint has two handlers here: PlusCheckpoint, then IncrementTimer. IncrementTimer
        // also runs in Normal mode, where the timer panel is hidden.
        PointForWin.CheckPoint += IncrementTimer;
        AMEvents.Ad.CrossClicked += BuyAds;
        // An interstitial impression pauses the game, but only if it is running.
        AMEvents.Ad.Interstitial.Impression += CustomePause;
        BonusControllerFR.factorCheck += NewFactor;
        CustomeInterstitial.ReadyRewardCheck += ViewReward;
        GlobalControllerFR.PlayRewardCheck += PlayReward;
        GlobalControllerFR.CloseRewardWindowCheck += Lose;
        UnityIAPShop.BuyInapp += UnityIAPShopSecond_BuyInapp;
    }

    private void UnSubscribe() {
        ActionEvents.ScoringChecking -= TrickChange;
        PointForWin.CheckPoint -= PlusCheckpoint;
        ThirdPersonCharacter.DeadOrAlive -= ActiveLose;
        AMEvents.Ad.RewardedVideo.Success -= SuccessReward;
        PointForWin.CheckPoint -= IncrementTimer;
        AMEvents.Ad.CrossClicked -= BuyAds;
        AMEvents.Ad.Interstitial.Impression -= CustomePause;
        BonusControllerFR.factorCheck -= NewFactor;
        CustomeInterstitial.ReadyRewardCheck -= ViewReward;
        GlobalControllerFR.PlayRewardCheck -= PlayReward;
        GlobalControllerFR.CloseRewardWindowCheck -= Lose;
        UnityIAPShop.BuyInapp -= UnityIAPShopSecond_BuyInapp;
    }

    void NewFactor(float _factor) {
        factor = _factor;
    }

    /// <summary>
    /// Starts buying product 0 only when the network is reachable by LAN or carrier; otherwise the
    /// click does nothing.
    /// </summary>
    void BuyAds() {
        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork ||
            Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork) {
            UnityIAPShop.Instance.BuyNonConsumable(0);
            CustomeAnality.inapp_start(0);
        }
    }

    /// <summary>
    /// Purchase-completed handler; only product id 0 is treated as removing ads.
    /// </summary>
    void UnityIAPShopSecond_BuyInapp(int id) {
        if (id == 0) {
            BuyINAPPAds();
        }
    }

    /// <summary>
    /// Hides the banner and stores NoAds = 1 so the flag persists.
    /// </summary>
    public void BuyINAPPAds() {
        AMEvents.Ad.Banner.DisableAd();
        SoundPlayer.Instance.Play("menu_buy"); // Play Sound For Successfull Shopping
        PlayerPrefsHelper.SetInt("NoAds", 1);
        CustomeAnality.inapp_success(0);
    }

    public void BuyFail() {
        CustomeInterstitial.instance.Show();
        CustomeAnality.inapp_fail(0);
    }

    private void CustomePause() {
        if (GlobalControllerFR.Instance.State == GameState.Running) {
            GlobalControllerFR.Instance.OnPauseButton_Click();
        }
    }

    private enum FreerunMode {
        Normal,
        Timer
    }

    private FreerunMode CurrentMode;

    /// <summary>
    /// Timer mode needs both a CustomeBalance instance and its FreerunTimeMode flag; otherwise the
    /// mode is Normal.
    /// </summary>
    private void InitFreerunMode() {
        if (CustomeBalance.instance) {
            CurrentMode = ( CustomeBalance.FreerunTimeMode ? FreerunMode.Timer : FreerunMode.Normal );
        }
        else {
            CurrentMode = FreerunMode.Normal;
        }
    }

    /// <summary>
    /// In timer mode this draws the label and schedules the first tick one second later.
    /// </summary>
    private void InitActualUI() {
        if (CurrentMode == FreerunMode.Normal) {
            UITimerPanel.SetActive(false);
        }
        else {
            UITimerPanel.SetActive(true);
            UpdateTimer();
            ActivateTimer();
        }
    }

    /// <summary>
    /// This Invoke call starts the chain that DecrementTimer continues for itself. Pending ticks
    /// are cancelled by name in one CancelInvoke("DecrementTimer"), which is how
    /// StopTimer and if_TimeisUp stop every pending tick at once.
    /// </summary>
    private void ActivateTimer() {
        Invoke("DecrementTimer", 1f);
    }

    /// <summary>
    /// Instantiates the Characters prefab at the stored ChosenCharacter index, at startPoint. The
    /// index must be inside the array.
    /// </summary>
    private void PlayerFirstSpawn() {
        playerTransform = Instantiate(Characters[PlayerPrefsHelper.GetInt("ChosenCharacter")], startPoint.position, startPoint.rotation);
        premium = ( PlayerPrefsHelper.GetInt("Character" + PlayerPrefsHelper.GetInt("ChosenCharacter") + "Bought") == 1 ? false : true );
    }


    // Use this for initialization
    void Awake() {
        // The mode must be known before InitActualUI decides whether to show the timer.
        InitFreerunMode();
        InitActualUI();
        PlayerFirstSpawn();

        // InitOtherSettings resets the stored keys before CheckRoundsCompletion, which may
        // overwrite FR_CheckpointMax for round two. ViewCheckpoint then draws the result.
        InitOtherSettings();
        InitCheckPoints();
        CheckRoundsCompletion();
        ViewCheckpoint();
        // TrickChange ignores every animator except this one.
        m_Animator = GameObject.FindGameObjectWithTag("Player").GetComponent<Animator>();
    }

    /// <summary>
    /// Sorts every PointForWin in the scene by isblue: blue points belong to round two and start
    /// hidden.
    /// </summary>
    private void InitCheckPoints() {
        PointForWin[] CheckPoints = FindObjectsOfType<PointForWin>();
        for (int i = 0; i < CheckPoints.Length; i++) {
            if (CheckPoints[i].isblue) {
                pointsSecond2.Add(CheckPoints[i].gameObject);
            }
            else {
                pointsFirst2.Add(CheckPoints[i].gameObject);
            }
        }
        HideBluePointsAtStart();
    }

    private void HideBluePointsAtStart() {
        // Hide Blue Points
        for (int i = 0; i < pointsSecond2.Count; i++) {
            pointsSecond2[i].SetActive(false);
        }
    }



    //Other vars
    private void InitOtherSettings() {
        // Score and checkpoint count are reset on every load, but FR_Round2 is kept, so a reload
        // continues in round two with 30 seconds.
        currentTime = ( PlayerPrefsHelper.GetInt("FR_Round2") == 1 ? 30 : 15 );
        PlayerPrefsHelper.SetFloat("FR_ScoreGlobal", 0);
        PlayerPrefsHelper.SetInt("FR_CheckpointCurrent", 0);
        PlayerPrefsHelper.SetInt("FR_CheckpointMax", checkpointMax);
        scoreText.text = "0";
        scoreTempText.text = string.Empty;
        scoreTempAlpha = scoreTempText.GetComponent<TweenAlphaCanvas>();
        playerOldPosition = tempVector3;
    }

    //Checkpoint checkup for Next Rounds
    private void CheckRoundsCompletion() {
        if (PlayerPrefsHelper.GetInt("FR_Round2") == 1) {
            startedInRound2 = true;
            PlayerPrefsHelper.SetInt("FR_CheckpointMax", checkpointSecond); //Set checkpointMax for 2nd Round
            DeactivateFirstdPoints(); //Hide all RED points
            ActivateSecondPoints(); //Show all BLUE points
        }
    }

    // Use this for initialization
    void Start() {
        // Replaces the transform kept from Instantiate with the first object tagged Player.
        playerTransform = GameObject.FindWithTag("Player").transform;
    }

    /// <summary>
    /// Reacts only to the player. The reward window opens 2 seconds after death; isDeath and trans
    /// are not read.
    /// </summary>
    public void ActiveLose(Character.Identification ident, bool isDeath, Transform trans) {
        if (ident == Character.Identification.Player) {
            isDead = true;
            Invoke("TestReward", 2f);
        }
    }

    /// <summary>
    /// Prepares the reward window with the seconds left, then raises TestRewardtCheck.
    /// </summary>
    void TestReward() {
        GlobalControllerFR.Instance.InitActualRewardWindow(currentTime);
        TestRewardtCheck.Invoke();
    }

    /// <summary>
    /// If a rewarded video is ready the reward offer is shown; otherwise the player loses at once.
    /// </summary>
    void ViewReward(bool isReady) {
        if (isReady) {
            GlobalControllerFR.Instance.OnReward();
        }
        else {
            Lose();
        }
    }

    private void InitActualLoseButtons() {
        if (premium) {
            loseButtonsPremium.SetActive(true);
            loseButtonsNormal.SetActive(false);
        }
        else {
            loseButtonsPremium.SetActive(false);
            loseButtonsNormal.SetActive(true);
        }
    }

    /// <summary>
    /// Picks the lose buttons before raising LoseCheck and showing the stored score, then hands the
    /// loss to GlobalControllerFR.
    /// </summary>
    private void Lose() {
        InitActualLoseButtons();
        LoseCheck.Invoke();
        scoreTextLose.text = PlayerPrefsHelper.GetFloat("FR_ScoreGlobal").ToString();
        CustomeAnality.freerun_end();
        GlobalControllerFR.Instance.OnLost();
    }

    /// <summary>
    /// Sets scoreTemp from the inspector value for the action and optionally checks for a repeat.
    /// If the trick counts, it adds (int)(scoreTemp * factor) to FR_ScoreGlobal, for example 50 ×
    /// 1.5 = 75.
    /// </summary>
    private void TrickChange(Animator _animator, ActionEvents.Actions action) {
        if (_animator.GetInstanceID() != m_Animator.GetInstanceID())
            return;

        switch (action) {
            // None scores nothing; the action check below also skips it.
            case ActionEvents.Actions.None:
                break;

            case ActionEvents.Actions.Dive:
                scoreTemp = scoreForDive;
                if (isNeedCheckingRecurringTrick) {
                    CheckingRecurringTrick(action, distToIgnorTrick);
                }
                break;

            case ActionEvents.Actions.JumpTrick0:
                scoreTemp = scoreForJump0;
                if (isNeedCheckingRecurringTrick) {
                    CheckingRecurringTrick(action, distToIgnorTrick);
                }
                break;

            case ActionEvents.Actions.JumpTrick1:
                scoreTemp = scoreForJump1;
                if (isNeedCheckingRecurringTrick) {
                    CheckingRecurringTrick(action, distToIgnorTrick);
                }
                break;

            case ActionEvents.Actions.JumpTrick2:
                scoreTemp = scoreForJump2;
                if (isNeedCheckingRecurringTrick) {
                    CheckingRecurringTrick(action, distToIgnorTrick);
                }
                break;

            case ActionEvents.Actions.Slide:
                scoreTemp = scoreForSlide;
                if (isNeedCheckingRecurringTrick) {
                    CheckingRecurringTrick(action, distToIgnorTrick);
                }
                break;
            case ActionEvents.Actions.Flip:
                scoreTemp = scoreForFlip;
                if (isNeedCheckingRecurringTrick) {
                    CheckingRecurringTrick(action, distToIgnorTrick);
                }
                break;

            case ActionEvents.Actions.Cling:
                scoreTemp = scoreForCling;
                if (isNeedCheckingRecurringTrick) {
                    // Cling uses half the distance, so a repeated cling counts as new after a
                    // shorter move.
                    CheckingRecurringTrick(action, distToIgnorTrick / 2f);
                }
                break;

            case ActionEvents.Actions.JumpDown:
                scoreTemp = scoreForJumpDown;
                if (isNeedCheckingRecurringTrick) {
                    CheckingRecurringTrick(action, distToIgnorTrick);
                }
                break;

            case ActionEvents.Actions.JumpOnTheSpot:
                scoreTemp = scoreForJumpOnTheSpot;
                if (isNeedCheckingRecurringTrick) {
                    // A hundred times the distance makes almost any repeat of JumpOnTheSpot count
                    // as a repeat.
                    CheckingRecurringTrick(action, distToIgnorTrick * 100f);
                }
                break;
        }

        // A repeat stops here, so no score is added and the red " + 0" from CheckingRecurringTrick
        // stays on screen.
        if (isTrickNew == false) { // if not new trick
            return;
        }

        if (action != ActionEvents.Actions.None) {
            // With a score animation present, ScoreCheck lets it play and the label updates after
            // 1 second; otherwise it updates almost at once.
            if (ScoreAnimation.instance) {
                ScoreCheck.Invoke(scoreTemp);
                Invoke("ViewScore", 1f);
            }
            else {
                Invoke("ViewScore", 0.01f);
            }

            // The stored score changes immediately, before ViewScore shows it.
            PlayerPrefsHelper.SetFloat("FR_ScoreGlobal", PlayerPrefsHelper.GetFloat("FR_ScoreGlobal") + (int)( scoreTemp * factor ));
        }
    }

    /// <summary>
    /// A trick counts as a repeat when it matches the last counted action and the player is closer
    /// than the given distance to where that action was counted. Example with distance 5: two
    /// slides 3 units apart make the second " + 0". Repeats do not move the anchor, so the player
    /// must leave the first spot.
    /// </summary>
    private void CheckingRecurringTrick(ActionEvents.Actions trickNew, float _distToIgnorTrick) {
        float curDist = Vector3.Distance(playerTransform.position, playerOldPosition);
        if (( trickNew == trickOld ) && ( curDist < _distToIgnorTrick )) {
            isTrickNew = false;
            if (scoreTempText.color != Color.red) {
                scoreTempText.color = Color.red;
            }
            scoreTempText.text = " + 0";
        }
        else {
            trickOld = trickNew;
            playerOldPosition = playerTransform.position;
            isTrickNew = true;
            TrickCheck.Invoke();
        }
    }

    //Add Checkpoint
    private void PlusCheckpoint(bool isblue) {
        PlayerPrefsHelper.SetInt("FR_CheckpointCurrent", PlayerPrefsHelper.GetInt("FR_CheckpointCurrent") + 1);
        SoundPlayer.Instance.Play("points");


        Handheld.Vibrate();
        CheckpointCheck();

        if (CheckpointAnimation.instance) {
            Invoke("ViewCheckpoint", 1f);
        }
        else {
            ViewCheckpoint();
        }

        // && binds tighter than ||. With start 5 and second 7, a fresh game is won at 12
        // checkpoints, and a level reloaded in round two is won at 7.
        if (PlayerPrefsHelper.GetInt("FR_CheckpointCurrent") == checkpointStart + checkpointSecond || startedInRound2 && PlayerPrefsHelper.GetInt("FR_CheckpointCurrent") == checkpointSecond) {
            ActiveWin();
        }

        //Check and Win 1st Round
        if (PlayerPrefsHelper.GetInt("FR_Round2") == 0 && PlayerPrefsHelper.GetInt("FR_CheckpointCurrent") == checkpointStart) {
            RoundOneWin(); //To Win Method
        }
    }

    //Winning event
    private void ActiveWin() {
        Invoke("Win", 1f);
        if (CurrentMode == FreerunMode.Timer) {
            StopTimer();
        }
        CustomeAnality.Freerun_Round2Complete();
    }

    /// <summary>
    /// Rate-us is offered only if RateUs is not 1 and the network is reachable; otherwise the
    /// normal win event fires.
    /// </summary>
    private void Win() {
        if (PlayerPrefsHelper.GetInt("RateUs") == 1) {
            WinCheck.Invoke();
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork ||
                Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork) {
            RateUsCheck.Invoke();
        }
        else {
            WinCheck.Invoke();
        }
        SoundPlayer.Instance.Play("vozglas3");
        CustomeAnality.freerun_win();
        GlobalControllerFR.Instance.OnWon();
        scoreTextWin.text = PlayerPrefsHelper.GetFloat("FR_ScoreGlobal").ToString();
    }



    /// <summary>
    /// Pads the count to two digits: 0 gives "( 00/12 )", 3 gives "( 03/12 )", 12 gives "( 12/12
    /// )".
    /// </summary>
    private void ViewCheckpoint() {
        if (PlayerPrefsHelper.GetInt("FR_CheckpointCurrent") == 0) {
            checkpointText.text = "( 00/" + PlayerPrefsHelper.GetInt("FR_CheckpointMax").ToString() + " )";
        }
        else if (PlayerPrefsHelper.GetInt("FR_CheckpointCurrent") < 10) {
            checkpointText.text = "( 0" + PlayerPrefsHelper.GetInt("FR_CheckpointCurrent").ToString() + "/" + PlayerPrefsHelper.GetInt("FR_CheckpointMax").ToString() + " )";
        }
        else {
            checkpointText.text = "( " + PlayerPrefsHelper.GetInt("FR_CheckpointCurrent") + "/" + PlayerPrefsHelper.GetInt("FR_CheckpointMax") + " )";
        }
    }

    /// <summary>
    /// Moves to round two in place: the blue points appear one by one, "+N" fades in and the target
    /// grows by checkpointSecond.
    /// </summary>
    private void RoundOneWin() {
        SoundPlayer.Instance.Play("vozglas3");

        round2Text.SetActive(true);
        ActivateSecondPoints();
        newPointsText.text = "+" + checkpointSecond;
        newPointsText.gameObject.GetComponent<TweenAlphaCanvas>().enabled = true;
        // checkpointSecond is only the fallback when the key is missing. InitOtherSettings always
        // writes it, so checkpointMax 5 with checkpointSecond 7 becomes 12.
        PlayerPrefsHelper.SetInt("FR_CheckpointMax", PlayerPrefsHelper.GetInt("FR_CheckpointMax", checkpointSecond) + checkpointSecond);
        ViewCheckpoint();
        // The flag is stored, so a later load starts in round two through CheckRoundsCompletion.
        PlayerPrefsHelper.SetInt("FR_Round2", 1);
        CustomeAnality.Freerun_Round1Complete();
    }

    private void DeactivateFirstdPoints() {
        for (int i = 0; i < pointsFirst2.Count; i++) {
            pointsFirst2[i].SetActive(false);
        }
    }

    /// <summary>
    /// Reveals one blue point per call and reschedules itself every 0.01 seconds until all are
    /// active.
    /// </summary>
    private void ActivateSecondPoints() {
        if (currentPointSeconds < pointsSecond2.Count) {
            pointsSecond2[currentPointSeconds].SetActive(true);
            currentPointSeconds++;
            Invoke("ActivateSecondPoints", 0.01f);
        }
    }

    /// <summary>
    /// The shown gain is recomputed from scoreTemp and factor when the label is drawn, rounded by
    /// Mathf.Round.
    /// </summary>
    private void ViewScore() {
        if (scoreTempText.color != Color.green) {
            scoreTempText.color = Color.green;
        }
        scoreTempText.text = "+" + ( (int)Mathf.Round(scoreTemp * factor) ).ToString();
        scoreText.text = PlayerPrefsHelper.GetFloat("FR_ScoreGlobal").ToString();
    }

    /// <summary>
    /// With time left, this only raises ResurrectCheck. With the timer at 0 it adds 31 seconds and
    /// starts ticking at once, so the first tick drops it to 30.
    /// </summary>
    public void Resurrect() {

        if (currentTime > 0) {
            ResurrectCheck();
        }
        else {
            currentTime += 31;
            Invoke("DecrementTimer", 0f);
        }
        isDead = false;
    }

    public void PlayReward() {
        if (isDead) {
            CustomeAnality.Freerun_Death_Reward("Free_run_mode");
        }
        else {
            CustomeAnality.Freerun_EndedResource_Reward("Free_run_mode");
        }
    }

    /// <summary>
    /// Logs whether the reward followed a death or running out of time, resurrects, then calls the
    /// pause-button handler. The int argument is not read.
    /// </summary>
    private void SuccessReward(int temp) {
        if (isDead) {
            CustomeAnality.Freerun_Death_RewardFinish("Free_run_mode");
        }
        else {
            CustomeAnality.Freerun_EndedResource_RewardFinish("Free_run_mode");
        }
        Resurrect();
        GlobalControllerFR.Instance.OnPauseButton_Click();
    }

    /// <summary>
    /// Example: at 10 seconds the delay becomes 1.06, the time drops to 9 and the next tick comes
    /// 1.06 seconds later.
    /// </summary>
    private void DecrementTimer() {
        if (currentTime <= 10)
            deltaDecrementTimer *= 1.06f;

        currentTime--;
        UpdateTimer();
        if_TimeisUp();
        if (currentTime > 0) {
            Invoke("DecrementTimer", deltaDecrementTimer);
        }
    }

    /// <summary>
    /// At zero this opens the reward offer, cancels pending ticks and reports the checkpoint count
    /// and round number (flag + 1).
    /// </summary>
    private void if_TimeisUp() {
        if (currentTime <= 0) {
            TestReward();
            CancelInvoke("DecrementTimer");
            CustomeAnality.Freerun_TimeIsUp(PlayerPrefsHelper.GetInt("FR_CheckpointCurrent"), ( PlayerPrefsHelper.GetInt("FR_Round2") + 1 ));
        }
    }

    private void IncrementTimer(bool isBlue) {
        // The compound assignment inside the conditional already changes currentTime, and its
        // result is assigned again. The net change is +30 for a blue checkpoint and +8 for a red
        // one.
        currentTime = isBlue ? currentTime += 30 : currentTime += 8;
        UpdateTimer();
    }

    /// <summary>
    /// Formats mm:ss: 75 gives "01:15", 65 gives "01:05", 42 gives "00:42" and 7 gives "00:07".
    /// </summary>
    private void UpdateTimer() {
        if (currentTime >= wait) {
            int minutes = currentTime / wait;
            int seconds = currentTime - ( minutes * wait );

            string min = string.Empty;
            string sec = string.Empty;

            if (minutes < 10) {
                min = "0";
            }
            else {
                min = string.Empty;
            }

            if (seconds < 10) {
                sec = "0";
            }
            else {
                sec = string.Empty;
            }

            timerLabel.text = string.Empty + min + minutes +
                                ":" + sec + seconds;
        }
        else if (currentTime < 10) {
            timerLabel.text = "00:0" + currentTime;
        }
        else {
            timerLabel.text = "00:" + currentTime;
        }
        ColorTimer();
    }

    private void ColorTimer() {
        // Turns red at 5 seconds or fewer.
        timerLabel.color = ( currentTime > 5 ? Color.black : Color.red );
    }

    /// <summary>
    /// Cancels every pending tick by name and hides the timer panel.
    /// </summary>
    private void StopTimer() {
        if (IsInvoking("DecrementTimer")) {
            CancelInvoke("DecrementTimer");
        }
        UITimerPanel.SetActive(false);
    }

    #region UI Button Callbacks

    /// <summary>
    /// Reports score and checkpoints before GlobalControllerFR leaves for the menu.
    /// </summary>
    public void OnMenuButton_Click() {
        CustomeAnality.OnExitFreerun_Scores_Time_and_Checkpoints(PlayerPrefsHelper.GetFloat("FR_ScoreGlobal"), PlayerPrefsHelper.GetInt("FR_CheckpointCurrent"));
        GlobalControllerFR.Instance.OnMenuButton_Click();
    }

    public void OnRestartButton_Click() {
        // The restart is handed to GlobalControllerFR first, and analytics then records the score
        // and checkpoints as they stand.
        GlobalControllerFR.Instance.OnRestartButton_Click();
        CustomeAnality.OnFreerunRestart(PlayerPrefsHelper.GetFloat("FR_ScoreGlobal"), PlayerPrefsHelper.GetInt("FR_CheckpointCurrent"));
    }
    #endregion

}
