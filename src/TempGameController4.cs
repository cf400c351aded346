using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

public class TempGameController4 : MonoBehaviour
{

    [Header("Timer Mode")]
    [SerializeField]
    private GameObject UITimerPanel;
    [SerializeField]
    private Text timerLabel;
    [SerializeField]
    private GameObject TimerLogo;
    [SerializeField]
    private GameObject LifeLogo;
    [SerializeField]
    private int currentTime;

    [Header("Premium/Normal Lose Buttons")]
    [SerializeField]
    private GameObject loseButtonsPremium;
    [SerializeField]
    private GameObject loseButtonsNormal;

    private bool premium;

    [Header("Characters")]
    [SerializeField]
    private Transform[] Characters;

    [Header("First spawn point of character")]
    [SerializeField]
    private Transform startPoint;

    [Header("Params Ignor Tricks")]
    public bool isNeedCheckingRecurringTrick;
    public float distToIgnorTrick;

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
    
    public Text checkpointText;
    public Text textBeginRound1;
    public Text textNextRound;
    public Text textTimeBonus;

    public Text scoreTextWin;
    public Text scoreTextLose;

    public GameObject whiteScreen;

    [Header("Terms of Victory")]
    public int checkpointsForWin;

    [Header("Tracks")]
    public GameObject[] tracks;

    private TweenAlphaCanvas whiteScreenTweenAlpha;
    private TweenAlphaCanvas textTimeBonusTweenAlpha;
    private TweenAlphaCanvas textNextRoundTweenAlpha;
    private TweenAlphaCanvas scoreTempAlpha;

    private TweenScale timerLabelTweenScale;

    private Transform playerTransform;
    private Vector3 playerOldPosition;

    private enum FreerunMode
    {
        Normal = 0,
        Timer = 1
    }

    private Vector3 tempVector3 = new Vector3(1000, 1000, 1000);

    private ActionEvents.Actions trickOld;

    private bool isTrickNew = true;
    private bool isSuccessReward;
    private bool isDead;

    private float scoreTemp = 0f;
    private float factor = 0f;
    private float deltaDecrementTimer = 1;

    private DateTime dt;
    private DateTime dt2;
    private int seconds;
    private int wait = 60;

    private List<GameObject> pointsSecond2 = new List<GameObject>();
    private List<GameObject> pointsFirst2 = new List<GameObject>();

    private Animator m_Animator;
    private FreerunMode CurrentMode;

    public static event TestRewardtEvent TestRewardtCheck = delegate { };
    public delegate void TestRewardtEvent();

    public static event RestartPlayerEvent RestartPlayerCheck = delegate { };
    public delegate void RestartPlayerEvent();

    public static event ZeroComboEvent ZeroComboCheck = delegate { };
    public delegate void ZeroComboEvent();

    public static event CheckpointEvent CheckpointCheck = delegate { };
    public delegate void CheckpointEvent();

    public static event RateUsEvent RateUsCheck = delegate { };
    public delegate void RateUsEvent();

    public static event WinEvent WinCheck = delegate { };
    public delegate void WinEvent();

    public static event LoseEvent LoseCheck = delegate { };
    public delegate void LoseEvent();

    public static event ResurrectEvent ResurrectCheck = delegate { };
    public delegate void ResurrectEvent();

    public static event ScoretEvent ScoreCheck = delegate { };
    public delegate void ScoretEvent(float scoreCheck);

    public static event TrickEvent TrickCheck = delegate { };
    public delegate void TrickEvent();

    void OnApplicationQuit()
    {
        PlayerPrefsHelper.SetInt("FR_ModeCheckpointForOneCombo_Round", 0);
        CustomeAnality.OnFreerunChecpointsForOneComboExit(PlayerPrefsHelper.GetInt("FR_CheckpointCurrent", 0));
    }

    void OnEnable()
    {
        Subscribe();
    }

    void OnDisable()
    {
        UnSubscribe();
    }

    // AMEVents
    private void Subscribe()
    {
        ThirdPersonCharacter.DeadOrAlive += ActiveLose;
        ActionEvents.ScoringChecking += TrickChange;
        AMEvents.Ad.RewardedVideo.Success += SuccessReward;
        AMEvents.Ad.CrossClicked += BuyAds;
#if UNITY_ANDROID && !UNITY_EDITOR
        AMEvents.Ad.Interstitial.Impression += CustomePause;
#endif
        BonusControllerFR.factorCheck += NewFactor;
        PointForWin_ModeCheckpointsForCombo.CheckPoint += Checkpoint;
        CustomeInterstitial.ReadyRewardCheck += ViewReward;
        GlobalControllerFR.PlayRewardCheck += PlayReward;
        GlobalControllerFR.CloseRewardWindowCheck += Lose;
        UnityIAPShop.BuyInapp += UnityIAPShopSecond_BuyInapp;
    }

    // AMEVents
    private void UnSubscribe()
    {
        ActionEvents.ScoringChecking -= TrickChange;
        ThirdPersonCharacter.DeadOrAlive -= ActiveLose;
        AMEvents.Ad.RewardedVideo.Success -= SuccessReward;
        AMEvents.Ad.CrossClicked -= BuyAds;
#if UNITY_ANDROID && !UNITY_EDITOR
        AMEvents.Ad.Interstitial.Impression -= CustomePause;
#endif
        BonusControllerFR.factorCheck -= NewFactor;
        PointForWin_ModeCheckpointsForCombo.CheckPoint -= Checkpoint;
        CustomeInterstitial.ReadyRewardCheck -= ViewReward;
        GlobalControllerFR.PlayRewardCheck -= PlayReward;
        GlobalControllerFR.CloseRewardWindowCheck -= Lose;
        UnityIAPShop.BuyInapp -= UnityIAPShopSecond_BuyInapp;
    }

    // Обновление коэффициента бонуса
    private void NewFactor(float _factor)
    {
        factor = _factor;
        if (factor == 0)
        {
            TestReward();
        }
    }

    private void BuyAds()
    {
        if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork || Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            UnityIAPShop.Instance.BuyNonConsumable(0);
            CustomeAnality.inapp_start(0);
        }
    }

    private void UnityIAPShopSecond_BuyInapp(int id)
    {
        if (id == 0)
        {
            BuyINAPPAds();
        }
    }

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

    // Установка паузы
    private void CustomePause()
    {
        if (GlobalControllerFR.Instance.State == GlobalControllerFR.GameState.Normal)
        {
            GlobalControllerFR.Instance.OnPauseButton_Click();
        }
    }

    private void InitCheckpointsForOneCombo()
    {
        for (int i = 0; i < tracks.Length; i++)
        {
            tracks[i].SetActive(false);
        }
        tracks[PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_Round", 0)].SetActive(true);

        CurrentMode = FreerunMode.Normal;
    }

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
        Invoke("DecrementTimer", deltaDecrementTimer);
    }

    private void PlayerFirstSpawn()
    {

        if (startPoint == null)
        {
            startPoint = GameObject.FindGameObjectWithTag("CheckPoint").transform;
        }


        playerTransform = Instantiate(Characters[PlayerPrefsHelper.GetInt("ChosenCharacter", 0)], startPoint.position,
                                startPoint.rotation) as Transform;

        premium = (PlayerPrefsHelper.GetInt("Character" + PlayerPrefsHelper.GetInt("ChosenCharacter", 0) + "Bought", 0) == 1) ? false : true;
    }

    void Awake()
    {
        InitCheckpointsForOneCombo();
        InitOtherSettings();
        InitActualUI();

        PlayerFirstSpawn();

        ViewCheckpoint();

        m_Animator = GameObject.FindGameObjectWithTag("Player").GetComponent<Animator>();
    }

    private void InitOtherSettings()
    {
        if (PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_Round", 0) == 0)
        {

        }

        PlayerPrefsHelper.SetFloat("FR_ScoreGlobal", 0);
        PlayerPrefsHelper.SetInt("FR_ModeCheckpointForOneCombo_CheckpointMax", checkpointsForWin);

        // Начальные значения
        PlayerPrefsHelper.SetInt("FR_ModeCheckpointForOneCombo_CheckpointCurrent", 0);
        scoreText.text = "0";
        scoreTempText.text = string.Empty;
        textTimeBonus.text = string.Empty;

        scoreTempAlpha = scoreTempText.GetComponent<TweenAlphaCanvas>();
        timerLabelTweenScale = timerLabel.GetComponent<TweenScale>();
        whiteScreenTweenAlpha = whiteScreen.GetComponent<TweenAlphaCanvas>();
        textNextRoundTweenAlpha = textNextRound.GetComponent<TweenAlphaCanvas>();
        textTimeBonusTweenAlpha = textTimeBonus.GetComponent<TweenAlphaCanvas>();

        textNextRound.text = "Round " + (PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_Round", 0) + 1);
        textNextRoundTweenAlpha.enabled = true;
        textNextRoundTweenAlpha.ResetToBeginning();
        textNextRound.color = new Color(1, 1, 1, 0);


        playerOldPosition = tempVector3;
    }

    void Start()
    {
        playerTransform = GameObject.FindWithTag("Player").transform;
        TrickCheck();
    }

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

    private void TestReward()
    {
        GlobalControllerFR.Instance.InitActualRewardWindow(currentTime);
        TestRewardtCheck();
    }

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

    // В случает если нет награди, выводить окно поражения
    private void Lose()
    {
        InitActualLoseButtons();
        LoseCheck();

        scoreTextLose.text = PlayerPrefsHelper.GetFloat("FR_ScoreGlobal", 0f).ToString();
        CustomeAnality.freerun_checkpoint_for_one_combo_end(PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_Round", 0));

        GlobalControllerFR.Instance.OnLost();
    }

    private void TrickChange(Animator _animator, ActionEvents.Actions action)
    {
        if (_animator.GetInstanceID() != m_Animator.GetInstanceID()) return;

        switch (action)
        {
            case ActionEvents.Actions.Dive:
                scoreTemp = scoreForDive;
                if (isNeedCheckingRecurringTrick) CheckingRecurringTrick(action, distToIgnorTrick);
                break;
            case ActionEvents.Actions.JumpTrick0:
                scoreTemp = scoreForJump0;
                if (isNeedCheckingRecurringTrick) CheckingRecurringTrick(action, distToIgnorTrick);
                break;
            case ActionEvents.Actions.JumpTrick1:
                scoreTemp = scoreForJump1;
                if (isNeedCheckingRecurringTrick) CheckingRecurringTrick(action, distToIgnorTrick);
                break;
            case ActionEvents.Actions.JumpTrick2:
                scoreTemp = scoreForJump2;
                if (isNeedCheckingRecurringTrick) CheckingRecurringTrick(action, distToIgnorTrick);
                break;
            case ActionEvents.Actions.Slide:
                scoreTemp = scoreForSlide;
                if (isNeedCheckingRecurringTrick) CheckingRecurringTrick(action, distToIgnorTrick);
                break;
            case ActionEvents.Actions.Flip:
                scoreTemp = scoreForFlip;
                if (isNeedCheckingRecurringTrick) CheckingRecurringTrick(action, distToIgnorTrick);
                break;
            case ActionEvents.Actions.Cling:
                scoreTemp = scoreForCling;
                if (isNeedCheckingRecurringTrick) CheckingRecurringTrick(action, distToIgnorTrick / 2);
                break;

             case ActionEvents.Actions.JumpDown:
                scoreTemp = scoreForJumpDown;
                if (isNeedCheckingRecurringTrick) CheckingRecurringTrick(action, distToIgnorTrick);
                break;

           case ActionEvents.Actions.JumpOnTheSpot:
                scoreTemp = scoreForJumpOnTheSpot;
                if (isNeedCheckingRecurringTrick) CheckingRecurringTrick(action, distToIgnorTrick * 100);
                break;

            default:
                break;
        }

        if (!isTrickNew)
        {
            return;
        }

        if (action != ActionEvents.Actions.Normal)
        {
            if (ScoreAnimation.instance)
            {
                ScoreCheck(scoreTemp);
                Invoke("ViewScore", 1f);
            }
            else
            {
                Invoke("ViewScore", 0.01f);
            }
            PlayerPrefsHelper.SetFloat("FR_ScoreGlobal", (PlayerPrefsHelper.GetFloat("FR_ScoreGlobal", 0f) + (int)(scoreTemp * factor)));
        }
    }

    private void CheckWin()
    {
        // Если набрали необходимое кол-во очков, то переходим на соседний трек
        if (PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_CheckpointCurrent", 0) == PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_CheckpointMax", 0))
        {
            ZeroComboCheck();

            SoundPlayer.Instance.Play("vozglas3", 1f);

            if (PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_Round", 0) < tracks.Length - 1)
            {
                NextRound();
            }
            else
            {
                ActiveWin();
            }
        }
    }

    private void NextRound()
    {

        RestartPlayerCheck();

        whiteScreenTweenAlpha.enabled = true;
        whiteScreenTweenAlpha.ResetToBeginning();

        tracks[PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_Round", 0)].SetActive(false);

        PlayerPrefsHelper.SetInt("FR_ModeCheckpointForOneCombo_Round", PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_Round", 0) + 1);
        tracks[PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_Round", 0)].SetActive(true);

        playerTransform.position = GameObject.FindGameObjectWithTag("CheckPoint").transform.position;
        playerTransform.rotation = GameObject.FindGameObjectWithTag("CheckPoint").transform.rotation;

        PlayerPrefsHelper.SetInt("FR_ModeCheckpointForOneCombo_CheckpointCurrent", 0);
        ViewCheckpoint();

        textNextRound.text = "Round " + (PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_Round", 0) + 1);
        textNextRoundTweenAlpha.enabled = true;
        textNextRoundTweenAlpha.ResetToBeginning();

        trickOld = ActionEvents.Actions.Normal;

        Invoke("ActiveComboTimer", 0.5f);
    }

    // Активация таймера после некоторой задержки
    private void ActiveComboTimer()
    {
        TrickCheck();
    }

    // Проверка нового трюка против старого
    private void CheckingRecurringTrick(ActionEvents.Actions trickNew, float _distToIgnorTrick)
    {
        float distToPlayerPosition = Vector3.Distance(playerTransform.position, playerOldPosition);

        if ((trickNew == trickOld) && (distToPlayerPosition < _distToIgnorTrick))
        {
            isTrickNew = false;

            scoreTempAlpha.enabled = true;
            scoreTempAlpha.ResetToBeginning();

            if (scoreTempText.color != Color.red)
            {
                scoreTempText.color = Color.red;
            }
            scoreTempText.text = "+ 0";
        }
        else
        {
            trickOld = trickNew;
            playerOldPosition = playerTransform.position;
            isTrickNew = true;

            TrickCheck();
        }
    }

    private void Checkpoint()
    {

        Handheld.Vibrate();

        PlayerPrefsHelper.SetInt("FR_ModeCheckpointForOneCombo_CheckpointCurrent", PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_CheckpointCurrent", 0) + 1);

        if (PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_CheckpointCurrent", 0) < PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_CheckpointMax", 0))
        {
            CheckpointCheck();
        }

        SoundPlayer.Instance.Play("points", 1f);

        if (CheckpointAnimation.instance)
        {
            Invoke("ViewCheckpoint", 1f);
        }
        else
        {
            ViewCheckpoint();
        }

        CheckWin();
    }

    private void ViewTimeBonus(bool plus, int _timeChange)
    {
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
        Invoke("Win", 1f);
        StopTimer();
    }

    // Победа
    private void Win()
    {
        // RateUs
        if (PlayerPrefsHelper.GetInt("RateUs", 0) == 1)
        {
            WinCheck();
        }
        else
        {
            if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork || Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
            {
                RateUsCheck();
            }
            else
            {
                WinCheck();
            }
        }
        CustomeAnality.freerun_checkpoints_for_one_combo_win();

        GlobalControllerFR.Instance.OnWon();
        scoreTextWin.text = PlayerPrefsHelper.GetFloat("FR_ScoreGlobal", 0f).ToString();
    }

    private void ViewCheckpoint()
    {
        if (PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_CheckpointCurrent", 0) == 0)
        {
            checkpointText.text = "( 00/" + PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_CheckpointMax", 0).ToString() + " )";
        }
        else
        {
            if (PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_CheckpointCurrent", 0) < 10)
            {
                checkpointText.text = "( 0" + PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_CheckpointCurrent", 0).ToString() + "/" + PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_CheckpointMax", 0).ToString() + " )";
            }
            else
            {
                checkpointText.text = "( " + PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_CheckpointCurrent", 0).ToString() + "/" + PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_CheckpointMax", 0).ToString() + " )";
            }
        }
    }

    private void ViewScore()
    {
        if (scoreTempText.color != Color.green)
        {
            scoreTempText.color = Color.green;
        }
        if (factor > 0)
        {
            scoreTempText.text = "+" + ((int)Mathf.Round(scoreTemp * factor)).ToString();

            scoreTempAlpha.enabled = true;
            scoreTempAlpha.ResetToBeginning();


            scoreText.text = PlayerPrefsHelper.GetFloat("FR_ScoreGlobal", 0f).ToString();
        }
    }

    public void Resurrect()
    {
        isDead = false;
        if (currentTime > 0)
        {
            ResurrectCheck();
        }
        else
        {
            currentTime += 31;
            Invoke("DecrementTimer", deltaDecrementTimer);
        }
    }

    public void PlayReward()
    {
        if (isDead)
        {
            CustomeAnality.Freerun_Death_Reward("Checkpoints_for_one_combo_mode");
        }
        else
        {
            CustomeAnality.Freerun_EndedResource_Reward("Checkpoints_for_one_combo_mode");
        }
    }

    private void SuccessReward(int temp)
    {
        if (isDead)
        {
            CustomeAnality.Freerun_Death_RewardFinish("Checkpoints_for_one_combo_mode");
        }
        else
        {
            CustomeAnality.Freerun_EndedResource_RewardFinish("Checkpoints_for_one_combo_mode");
        }

        CustomLevelLoader.LoadLevel(Application.loadedLevelName);
    }

    // Уменьшение таймера
    private void DecrementTimer()
    {
        if (currentTime <= 10)
        {
            deltaDecrementTimer = deltaDecrementTimer * 1.06f;
        }
        else
        {
            deltaDecrementTimer = 1f;
        }

        currentTime--;
        UpdateTimer();
        if_TimeisUp();

        if (currentTime > 0)
        {
            Invoke("DecrementTimer", deltaDecrementTimer);
        }
    }

    // Время вышло
    private void if_TimeisUp()
    {
        if (currentTime <= 0)
        {
            Lose();
            CancelInvoke("DecrementTimer");
        }
    }

    // Обновление таймера
    private void UpdateTimer()
    {
        if (currentTime >= 60)
        {
            int tempMinute = currentTime / 60;
            int tempSecond = currentTime - tempMinute * 60;
            string tempString = string.Empty;
            string tempString2 = string.Empty;

            if (tempMinute < 10)
            {
                tempString = "0";
            }
            else
            {
                tempString = string.Empty;
            }

            if (tempSecond < 10)
            {
                tempString2 = "0";
            }
            else
            {
                tempString2 = string.Empty;
            }

            timerLabel.text = string.Empty + tempString + tempMinute + ":" + tempString2 + tempSecond;
        }
        else
        {
            if (currentTime < 10)
            {
                timerLabel.text = "00:0" + currentTime;
            }
            else
            {
                timerLabel.text = "00:" + currentTime;
            }

        }
        ColorTimer();
        if (currentTime <= 10)
        {
            ScaleTimer();
        }
    }
    // Цвет таймера
    private void ColorTimer()
    {
        timerLabel.color = (currentTime > 10) ? Color.black : Color.red;
    }

    private void ScaleTimer()
    {
        timerLabelTweenScale.enabled = true;
        timerLabelTweenScale.duration = deltaDecrementTimer;
        timerLabelTweenScale.ResetToBeginning();
    }

    // Остановка таймера
    private void StopTimer()
    {
        if (IsInvoking("DecrementTimer"))
        {
            CancelInvoke("DecrementTimer");
        }
        UITimerPanel.SetActive(false);
    }

    public void OnMenuButton_Click()
    {
        PlayerPrefsHelper.SetInt("FR_ModeCheckpointForOneCombo_Round", 0);
        CustomeAnality.OnFreerunChecpointsForOneComboExit(PlayerPrefsHelper.GetInt("FR_CheckpointCurrent", 0));
        GlobalControllerFR.Instance.OnMenuButton_Click();
    }

    public void OnRestartButton_Click()
    {
        PlayerPrefsHelper.SetInt("FR_ModeCheckpointForOneCombo_Round", 0);
        CustomeAnality.OnFreerunCheckpointsForOneComboRestart();

        GlobalControllerFR.Instance.OnRestartButton_Click();
    }
}
