using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class TempGameControllerFirst : MonoBehaviour
{
	#region EVENTS
	public delegate void RestartEvent();

	public static event RestartEvent RestartChanged = delegate { };

	public delegate void WinEvent();

	public static event WinEvent WinCheck = delegate { };

	public delegate void RateUsEvent();

	public static event RateUsEvent RateUsCheck = delegate { };

	public delegate void LoseEvent();

	public static event LoseEvent LoseCheck = delegate { };

	public delegate void CheckpointEvent();

	public static event CheckpointEvent CheckpointCheck = delegate { };

	public delegate void ScoretEvent(float scoreCheck);

	public static event ScoretEvent ScoreCheck = delegate { };

	public delegate void ResurrectEvent();

	public static event ResurrectEvent ResurrectCheck = delegate { };

	public delegate void TrickEvent();

	public static event TrickEvent TrickCheck = delegate { };

	public delegate void TestRewardtEvent();

	public static event TestRewardtEvent TestRewardtCheck = delegate { };
	#endregion

	#region Timer Mode
	enum FreerunMode { Normal, Timer };

	FreerunMode CurrentMode;

	[Header("Timer Mode")]
	[SerializeField] GameObject UITimerPanel;
	[SerializeField] Text timerLabel;
	[SerializeField] GameObject TimerLogo;
	[SerializeField] GameObject LifeLogo;
	[SerializeField] int currentTime;
	#endregion

	#region Lose Buttons Mode
	[Header("Premium/Normal Lose Buttons")]
	[SerializeField] GameObject loseButtonsPremium;
	[SerializeField] GameObject loseButtonsNormal;
	#endregion

	#region Players Mode
	[Header("Characters")]
	[SerializeField]
	Transform[] Characters;
	bool premium;
	[Header("First spawn point of character")]
	[SerializeField]
	Transform startPoint;
	#endregion

	#region Tricks Mode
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
	#endregion

	#region Scores Mode & points
	[Header("Interface")]
	public Text scoreText;
	public Text scoreTempText;
	public Text checkpointText;
	public Text newPointsText;

	public Text scoreTextLose;
	public Text scoreTextWin;

	public GameObject textBeginRound;
	public GameObject round2Text;

	[Header("Conditions Of Victory")]
	public int checkpointMax;
	public int checkpointSecond;
	public int checkpointStart;
	#endregion

	DateTime dt;
	DateTime dt2;
	int seconds;
	int wait = 60;

	float deltaDecrementTimer = 1f;

	List<GameObject> pointsSecond2 = new List<GameObject>();
	List<GameObject> pointsFirst2 = new List<GameObject>();

	Vector3 tempVector3 = new Vector3(1000f, 1000, 1000);
	int currentPointSeconds;

	TweenAlphaCanvas scoreTempAlpha;
	Transform playerTransform;
	Vector3 playerOldPosition;
	ActionEvents.Actions trickOld;
	bool isTrickNew = true;
	bool isDead;
	float scoreTemp;
	float factor;

	Animator m_Animator;

	void OnApplicationQuit()
	{
		CustomeAnality.OnExitFreerun_Scores_Time_and_Checkpoints(
			PlayerPrefsHelper.GetFloat("FR_ScoreGlobal", 0f), 
			PlayerPrefsHelper.GetInt("FR_CheckpointCurrent", 0));
	}

	void OnEnable()
	{
		Subscribe();
	}

	void OnDisable()
	{
		UnSubscribe();
	}

	void Subscribe()
	{
		ThirdPersonCharacter.DeadOrAlive += ActiveLose;
		ActionEvents.ScoringChecking += TrickChange;
		PointForWin.CheckPoint += PlusCheckpoint;
		AMEvents.Ad.RewardedVideo.Success += SuccessReward;
		PointForWin.CheckPoint += IncrementTimer;
		AMEvents.Ad.CrossClicked += BuyAds;
		AMEvents.Ad.Interstitial.Impression += CustomePause;
		BonusControllerFR.factorCheck += NewFactor;
		CustomeInterstitial.ReadyRewardCheck += ViewReward;
		GlobalControllerFR.PlayRewardCheck += PlayReward;
		GlobalControllerFR.CloseRewardWindowCheck += Lose;

		UnityIAPShop.BuyInapp += UnityIAPShopSecond_BuyInapp;
	}

	void UnSubscribe()
	{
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

	void NewFactor(float _factor)
	{
		factor = _factor;
	}

	void BuyAds()
	{
		if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork ||
			Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
		{
			UnityIAPShop.Instance.BuyNonConsumable(0);
			CustomeAnality.inapp_start(0);
		}
	}

	void UnityIAPShopSecond_BuyInapp(int id)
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

	public void BuyFail()
	{
		CustomeInterstitial.instance.Show();
		CustomeAnality.inapp_fail(0);
	}

	void CustomePause()
	{
		if (GlobalControllerFR.Instance.State == GlobalControllerFR.StateGame.Gameplay)
		{
			GlobalControllerFR.Instance.OnPauseButton_Click();
		}
	}

	void InitFreerunMode()
	{
		if (CustomeBalance.instance)
		{
			CurrentMode = (CustomeBalance.FreerunTimeMode) ? FreerunMode.Timer : FreerunMode.Normal;
		}else
		{
			CurrentMode = FreerunMode.Normal;
		}
	}

	void InitActualUI()
	{
		if (CurrentMode == FreerunMode.Normal)
		{
			UITimerPanel.SetActive(false);
		}else
		{
			UITimerPanel.SetActive(true);
			UpdateTimer();
			ActivateTimer();
		}
	}

	void ActivateTimer()
	{
		Invoke("DecrementTimer", 1f);
	}

	void PlayerFirstSpawn()
	{
		playerTransform = Instantiate(Characters[PlayerPrefsHelper.GetInt("ChosenCharacter", 0)]
			, startPoint.position, startPoint.rotation);
		
		premium = (PlayerPrefsHelper.GetInt("Character" + PlayerPrefsHelper.GetInt("ChosenCharacter", 0) + "Bought", 0) == 1) ? false : true;
	}

	void Awake()
	{
		InitFreerunMode();

		InitActualUI();

		PlayerFirstSpawn();

		InitOtherSettings();

		CheckRoundsCompletion();

		ViewCheckpoint();

		m_Animator = GameObject.FindGameObjectWithTag("Player").GetComponent<Animator>();
	}

	void InitOtherSettings()
	{
		currentTime = PlayerPrefsHelper.GetInt("FR_Round2", 0) == 1 ? 30 : 15;

		PlayerPrefsHelper.SetFloat("FR_ScoreGlobal", 0);

		PlayerPrefsHelper.SetInt("FR_CheckpointCurrent", 0);
		PlayerPrefsHelper.SetInt("FR_CheckpointMax", checkpointMax);

		scoreText.text = "0";
		scoreTempText.text = string.Empty;
		scoreTempAlpha = scoreTempText.GetComponent<TweenAlphaCanvas>();
		playerOldPosition = tempVector3;
	}

	void CheckRoundsCompletion()
	{
		if (PlayerPrefsHelper.GetInt("FR_Round2", 0) == 1)
		{
			PlayerPrefsHelper.SetInt("FR_CheckpointMax", checkpointSecond);
			DeactivateFirstdPoints();
			ActivateSecondPoints();
		}
	}
	void Start()
	{
		playerTransform = GameObject.FindWithTag("Player").transform;   
	}

	public void ActiveLose(Character.Identification ident, bool isDeath,Transform trans)
	{
		switch (ident) {
		case Character.Identification.Player:
			isDead = true;
			Invoke ("TestReward", 2f);
			break;
		}

	}

	void TestReward()
	{
		GlobalControllerFR.Instance.InitActualRewardWindow(currentTime);
		TestRewardtCheck();
	}

	void ViewReward(bool isReady)
	{
		if (isReady)
		{
			GlobalControllerFR.Instance.OnReward();
		}else
		{
			Lose();
		}
	}

	void InitActualLoseButtons()
	{
		if (premium)
		{
			loseButtonsPremium.SetActive(true);
			loseButtonsNormal.SetActive(false);
		}else
		{
			loseButtonsPremium.SetActive(false);
			loseButtonsNormal.SetActive(true);
		}
	}

	void Lose()
	{
		InitActualLoseButtons();

		LoseCheck();
		scoreTextLose.text = PlayerPrefsHelper.GetFloat("FR_ScoreGlobal", 0f).ToString();

		CustomeAnality.freerun_end();

		GlobalControllerFR.Instance.OnLost();
	}

	void TrickChange(Animator _animator, ActionEvents.Actions action)
	{
		if (_animator.GetInstanceID() != m_Animator.GetInstanceID())
		{
			return;
		}
		switch (action)
		{
			case ActionEvents.Actions.Dive:
				scoreTemp = scoreForDive;
				if (isNeedCheckingRecurringTrick)
				{
					CheckingRecurringTrick(action, distToIgnorTrick);
				}
				break;
			case ActionEvents.Actions.JumpTrick0:
				scoreTemp = scoreForJump0;
				if (isNeedCheckingRecurringTrick)
				{
					CheckingRecurringTrick(action, distToIgnorTrick);
				}
				break;
			case ActionEvents.Actions.JumpTrick1:
				scoreTemp = scoreForJump1;
				if (isNeedCheckingRecurringTrick)
				{
					CheckingRecurringTrick(action, distToIgnorTrick);
				}
				break;
			case ActionEvents.Actions.JumpTrick2:
				scoreTemp = scoreForJump2;
				if (isNeedCheckingRecurringTrick)
				{
					CheckingRecurringTrick(action, distToIgnorTrick);
				}
				break;
			case ActionEvents.Actions.Slide:
				scoreTemp = scoreForSlide;
				if (isNeedCheckingRecurringTrick)
				{
					CheckingRecurringTrick(action, distToIgnorTrick);
				}
				break;
			case ActionEvents.Actions.Flip:
				scoreTemp = scoreForFlip;
				if (isNeedCheckingRecurringTrick)
				{
					CheckingRecurringTrick(action, distToIgnorTrick);
				}
				break;
			case ActionEvents.Actions.Cling:
				scoreTemp = scoreForCling;
				if (isNeedCheckingRecurringTrick)
				{
					CheckingRecurringTrick(action, distToIgnorTrick / 2f);
				}
				break;
			case ActionEvents.Actions.JumpDown:
				scoreTemp = scoreForJumpDown;
				if (isNeedCheckingRecurringTrick)
				{
					CheckingRecurringTrick(action, distToIgnorTrick);
				}
				break;
			case ActionEvents.Actions.JumpOnTheSpot:
				scoreTemp = scoreForJumpOnTheSpot;
				if (isNeedCheckingRecurringTrick)
				{
					CheckingRecurringTrick(action, distToIgnorTrick * 100);
				}
				break;
			default:
				break;
		}

		if (!isTrickNew)
		{
			return;
		}

		if (action != ActionEvents.Actions.None)
		{
			if (ScoreAnimation.instance)
			{
				ScoreCheck(scoreTemp);
				Invoke("ViewScore", 1f);
			}else
			{
				Invoke("ViewScore", 0.01f);
			}

			PlayerPrefsHelper.SetFloat("FR_ScoreGlobal", PlayerPrefsHelper.GetFloat("FR_ScoreGlobal", 0) + (int)(scoreTemp * factor));
		}
	}

	void CheckingRecurringTrick(ActionEvents.Actions trickNew, float _distToIgnorTrick)
	{
		float distance = Vector3.Distance(playerTransform.position, playerOldPosition);

		if (trickNew == trickOld && distance < _distToIgnorTrick)
		{
			isTrickNew = false;
			scoreTempAlpha.enabled = true;
			scoreTempAlpha.ResetToBeginning();
			if (scoreTempText.color != Color.red)
			{
				scoreTempText.color = Color.red;
			}
			scoreTempText.text = " + 0";
		}else
		{
			trickOld = trickNew;
			playerOldPosition = playerTransform.position;
			isTrickNew = true;
			TrickCheck();
		}
	}

	void PlusCheckpoint(bool isblue)
	{
		PlayerPrefsHelper.SetInt("FR_CheckpointCurrent", PlayerPrefsHelper.GetInt("FR_CheckpointCurrent", 0) + 1);

		SoundPlayer.Instance.Play("points", 1f);

		#if !UNITY_EDITOR
		Handheld.Vibrate();
		#endif
		
		CheckpointCheck();

		if (CheckpointAnimation.instance)
		{
			Invoke("ViewCheckpoint", 1f);
		}else
		{
			ViewCheckpoint();
		}

		if (PlayerPrefsHelper.GetInt("FR_Round2", 0) == 0 &&
			(PlayerPrefsHelper.GetInt("FR_CheckpointCurrent", 0)
			== checkpointStart))
		{
			ActiveWin();
		}
	}

	void ActiveWin()
	{
		Invoke("Win", 1f);

		if (CurrentMode == FreerunMode.Timer)
		{
			StopTimer();
		}

		CustomeAnality.Freerun_Round2Complete();
	}    

	void Win()
	{
		if ((PlayerPrefsHelper.GetInt("RateUs", 0) == 1))
			WinCheck();
		else if ((Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork || 
			Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork))
		{
			RateUsCheck();
		}
		else
			WinCheck();

		SoundPlayer.Instance.Play("vozglas3", 1f);

		CustomeAnality.freerun_win();
		GlobalControllerFR.Instance.OnWon();
		scoreTextWin.text = PlayerPrefsHelper.GetFloat("FR_ScoreGlobal", 0f).ToString();
	}

	void ViewCheckpoint()
	{
		if (PlayerPrefsHelper.GetInt("FR_CheckpointCurrent", 0) == 0)
		{
			checkpointText.text = "( " + "00" + "/" + PlayerPrefsHelper.GetInt("FR_CheckpointMax", 0).ToString() + " )";
		}else if (PlayerPrefsHelper.GetInt("FR_CheckpointCurrent", 0) < 10)
		{
			checkpointText.text = "( " + "0" + PlayerPrefsHelper.GetInt("FR_CheckpointCurrent", 0).ToString() + "/" + PlayerPrefsHelper.GetInt("FR_CheckpointMax", 0).ToString() + " )";
		}else
		{
			checkpointText.text = "( " + PlayerPrefsHelper.GetInt("FR_CheckpointCurrent", 0).ToString() + "/" + PlayerPrefsHelper.GetInt("FR_CheckpointMax", 0).ToString() + " )";
		}
	}
	
	void RoundOneWin()
	{
		SoundPlayer.Instance.Play("vozglas3", 1f);

	}

	void DeactivateFirstdPoints()
	{
		for (int i = 0; i < pointsFirst2.Count; i++)
		{
			pointsFirst2[i].SetActive(false);
		}
	}

	void ActivateSecondPoints()
	{
		if (currentPointSeconds < pointsSecond2.Count)
		{
			pointsSecond2[currentPointSeconds].SetActive(true);
			currentPointSeconds++;
			Invoke("ActivateSecondPoints", 0.01f);
		}
	}

	void ViewScore()
	{
		if (scoreTempText.color != Color.green)
		{
			scoreTempText.color = Color.green;
		}
	   
		scoreTempText.text = "+" + ((int)Mathf.Round(scoreTemp * factor)).ToString();

		scoreTempAlpha.enabled = true;
		scoreTempAlpha.ResetToBeginning();

		scoreText.text = PlayerPrefsHelper.GetFloat("FR_ScoreGlobal", 0f).ToString();
	}

	public void Resurrect()
	{
		if (currentTime > 0)
		{
			ResurrectCheck();
		}else
		{
			currentTime += 31;
			Invoke("DecrementTimer", 0f);
		}
		isDead = false;
	}

	public void PlayReward()
	{
		if (isDead)
		{
			CustomeAnality.Freerun_Death_Reward("Free_run_mode");
		}else
		{
			CustomeAnality.Freerun_EndedResource_Reward("Free_run_mode");
		}
	}

	void SuccessReward(int temp)
	{
		if (isDead)
		{
			CustomeAnality.Freerun_Death_RewardFinish("Free_run_mode");
		}else
		{
			CustomeAnality.Freerun_EndedResource_RewardFinish("Free_run_mode");
		}
		Resurrect();
		GlobalControllerFR.Instance.OnPauseButton_Click();
	}
	
	void DecrementTimer()
	{
		if (currentTime <= 10)
		{
			deltaDecrementTimer = deltaDecrementTimer * 1.06f;
		}

		currentTime--;
		UpdateTimer();
		if_TimeisUp();

		if (currentTime > 0)
		{
			Invoke("DecrementTimer", deltaDecrementTimer);
		}
	}

	void if_TimeisUp()
	{
		if (currentTime <= 0)
		{	
			TestReward();
			CancelInvoke("DecrementTimer");
			CustomeAnality.Freerun_TimeIsUp(PlayerPrefsHelper.GetInt("FR_CheckpointCurrent", 0), PlayerPrefsHelper.GetInt("FR_Round2", 0) + 1);
		}
	}

	void IncrementTimer(bool isBlue)
	{
		currentTime = isBlue ? currentTime + 30 : currentTime + 8;
		UpdateTimer();
	}

	void UpdateTimer()
	{
		if (currentTime >= 60)
		{
			int minuts = currentTime / 60;
			int currentSeconds = currentTime - (minuts * 60);
			string mins = string.Empty;
			string secs = string.Empty;
			if (minuts < 10)
			{
				mins = "0";
			}
			else
			{
				mins = string.Empty;
			}
			if (currentSeconds < 10)
			{
				secs = "0";
			}
			else
			{
				secs = string.Empty;
			}
			timerLabel.text = string.Empty + mins + minuts + ":" + secs + currentSeconds;
		}
		else if (currentTime < 10)
		{
			timerLabel.text = "00:0" + currentTime;
		}
		else
		{
			timerLabel.text = "00:" + currentTime;
		}
		ColorTimer();
	}

	void ColorTimer()
	{
		timerLabel.color = (currentTime > 5) ? Color.black : Color.red;
	}

	void StopTimer()
	{
		if (IsInvoking("DecrementTimer"))
		{
			CancelInvoke("DecrementTimer");
		}

		UITimerPanel.SetActive(false);
	}	

	#region BUTTONS
	public void OnMenuButton_Click()
	{
		CustomeAnality.OnExitFreerun_Scores_Time_and_Checkpoints(
			PlayerPrefsHelper.GetFloat("FR_ScoreGlobal", 0f),
			PlayerPrefsHelper.GetInt("FR_CheckpointCurrent", 0));
		GlobalControllerFR.Instance.OnMenuButton_Click();
	}

	public void OnRestartButton_Click()
	{
		GlobalControllerFR.Instance.OnRestartButton_Click();
		CustomeAnality.OnFreerunRestart(
			PlayerPrefsHelper.GetFloat("FR_ScoreGlobal", 0f),
			PlayerPrefsHelper.GetInt("FR_CheckpointCurrent", 0));
	}
	#endregion
}
