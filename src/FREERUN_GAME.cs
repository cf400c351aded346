using UnityEngine;
using System.Collections;
using System.Xml.Serialization;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using Luminosity.IO;
using static Character;

/// <summary>
/// Drives one session: picks the mode from the stored "ChosenMode", spawns the player, scores
/// tricks, runs the countdown and settles win, loss and revive. Most session state lives in
/// PlayerPrefsHelper keys, not fields, so other scripts and later scenes read the same values.
/// </summary>
public class FREERUN_GAME : MonoBehaviour {
	public static FREERUN_GAME instance;//Синглтон, для оригенального объекта

	public enum FRGameMode{//Текущий режим игры
		FindCheckPoints, //обычный режим, когода игра прирастанием очков установленых чек поинтов, чек поинты по очереди, каждый одну очку
		ForScores, //режим когда надо набрать денедь очков за установленное время, с прибавлением результата и увеличением времени
		CheckpointsForCombos, //установить все чекпоинты (одна комбинация за всю игру)
		CheckpointsForOneCombo,//установить несколько комбинаций трюков, по нжному кол-ву
		//Note: в массиве чекпоинтов надо последовательно записать чекпоинты каждого раунда.
		RunWithBot,//Игра с ботом
		Tutor,
	}

	[Header("Checkpoints panel")]
	[SerializeField] GameObject UICheckpointsPanel;
	[SerializeField] GameObject UICheckpointsBotPanel;

	[Header("Timer panel")]
	[SerializeField] GameObject UITimerPanel;
	[SerializeField] Text timerLabel;
	[SerializeField] Image timerLabelBack;
	[SerializeField] GameObject TimerLogo;

	[SerializeField] float currentTime = 0;
	[SerializeField] GameObject LifeLogo;

	[Header("ToContinue/ToFinal Win Buttons")]

	[Header("Start Windows")]
	[SerializeField] GameObject[] startWindows;//Окна перед стартом игры
	[SerializeField] GameObject startWindowsTutor;//Окна перед стартом игры

	[Header("Characters")]
	[SerializeField] Transform[] Characters;//Доступные персонажи
	Transform startPoint;//Точка с которой стартует игрок
	[HideInInspector]public Transform endPoint;//Точка завершения игры

	[Header("Params Ignor Tricks")]
	public bool isNeedCheckingRecurringTrick;//Надо ли проверить повторение трюка
	public float distToIgnorTrick;//Дистанция в метрах, в течении которой повторение трюка не будет записано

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
	/// The order matters. The balance must load before InitFreerunMode copies its values into
	/// stored keys. The mode must be set before PlayerFirstSpawn, because CheckpointsForCombos
	/// replaces startPoint there. The spawn must happen before ViewCheckpoint and before the
	/// "Player" tag lookup that finds m_Animator.
	/// </summary>
	void Awake() {
		// StartGame listeners run before instance is assigned, so they must not read
		// FREERUN_GAME.instance.
		if(StartGame != null) StartGame();//Игра началась
		instance = this;//Синглтон, для оригенального объекта
		InitBalance();//Баланс, по реворду
		InitExperience();//повышение уровня
		InitFreerunMode();//UI для разных режимов
		if(endPoint == null)endPoint = GameObject.Find("EndPoint").transform;
		PlayerFirstSpawn();//спавн игрока
		ViewCheckpoint();//UI чек поинта
		m_Animator =GameObject.FindGameObjectWithTag("Player").GetComponent<Animator>() ;
		// InitExperience has just written 1.2 to this key, so this always reads 1.2 here.
		coefficientLevelUp = PlayerPrefsHelper.GetFloat("CoefficientLevelUp");
	}

	/// <summary>
	/// Start runs after every Awake, so listeners of NewComboCheck and TrickCheck are already
	/// subscribed when these fire.
	/// </summary>
	void Start() {
		if(gameMode == FRGameMode.CheckpointsForCombos){//Если режим чекпоинт (один комбо за всю игру)
			if(NewComboCheck != null) NewComboCheck(comboToActiveCheckpoint);//запуск таймера
		}else if(gameMode == FRGameMode.CheckpointsForOneCombo){//режим чекпоинта с авто сменой раундов
			if(TrickCheck != null) TrickCheck();//начало отсчета чекпоинтов
		}
		Freerun_StartTimer();
	}

	private void OnEnable() {
		Subscribe();
	}

	private void OnDisable() {
		UnSubscribe();
	}

	/// <summary>
	/// Every += here has a matching -= in UnSubscribe. A handler added in one must be removed in
	/// the other, or a disabled or destroyed instance keeps receiving static events.
	/// </summary>
	void Subscribe(){
		CustomeIAP.SuccessPurchase += UnityIAPShopSecond_BuyInapp;
		AdsManager.CrossEvent += BuyAds;
		CustomeInterstitial.ReadyRewardCheck += ViewReward;	//Проверка включения реворда        

		PointForWin.CheckPoint += Checkpoint_FindCheckPoints;
		PointForWin_ModeCombo.CheckPoint += Checkpoint_CheckpointsForCombos;	
		PointForWin_ModeCheckpointsForCombo.CheckPoint += Checkpoint_CheckpointsForOneCombo;
		BonusControllerFR.factorCheck += NewFactor;

		ActionEvents.ScoringChecking += TrickChange;		//Когда трюк
		ThirdPersonCharacter.DeadOrAlive += ActiveLose;		//подпись на проигрыш
		GlobalControllerFR.CloseRewardWindowCheck += Lose;	//повторная проверка проигрыша
		WinPanel.OnMenuButton_Check += OnMenuButton_Click;	//нажало на кнопку выйти в меню (окно проигрыша)
		WinPanel.OnToContinue_Check += OnToContinue_Click;	//нажато на кнопку проиграть (окно проигрыша)
		WinPanel.OnToFinal_Check += OnToFinal_Click;		//нажато на кнопку выйти в конец (окно проигрыша)
		WinPanel.OnRestart_Check += OnRestartButton_Click;	//нажато на кнопку рестат (окно проигрыша)
	}
	void UnSubscribe(){
		CustomeIAP.SuccessPurchase -= UnityIAPShopSecond_BuyInapp;
		AdsManager.CrossEvent -= BuyAds;        
		CustomeInterstitial.ReadyRewardCheck -= ViewReward;	//Проверка включения реворда   		

		PointForWin.CheckPoint -= Checkpoint_FindCheckPoints;
		PointForWin_ModeCombo.CheckPoint -= Checkpoint_CheckpointsForCombos;	
		PointForWin_ModeCheckpointsForCombo.CheckPoint -= Checkpoint_CheckpointsForOneCombo;	
		BonusControllerFR.factorCheck -= NewFactor;

		ActionEvents.ScoringChecking -= TrickChange;		//Когда трюк
		ThirdPersonCharacter.DeadOrAlive -= ActiveLose;		//подпись на проигрыш
		GlobalControllerFR.CloseRewardWindowCheck -= Lose;	//повторная проверка проигрыша
		WinPanel.OnMenuButton_Check -= OnMenuButton_Click;	//нажало на кнопку выйти в меню (окно проигрыша)
		WinPanel.OnToContinue_Check -= OnToContinue_Click;	//нажато на кнопку проиграть (окно проигрыша)
		WinPanel.OnToFinal_Check -= OnToFinal_Click;		//нажато на кнопку выйти в конец (окно проигрыша)
		WinPanel.OnRestart_Check -= OnRestartButton_Click;	//нажато на кнопку рестат (окно проигрыша)
	}

	void OnApplicationQuit(){
		ResetParametersOnExit();
	}

	void ActivateTestEvent(){
		if(Test != null)Test(0);
	}

	public void TestInvoke(){
		Invoke("ActivateTestEvent", 5);
	}

	void BuyAds(){
		InternetManager.instance.InternetRequest(CallPurchase, CallNoInternet);
	}

	void CallPurchase(){
		CustomeIAP.instance.BuyRequest(8, false, "Cross");
	}

	void CallNoInternet(){
		PanelManager.instance.OpenCooperativePanel(PanelID.NoInternetScreen);
	}

	void UnityIAPShopSecond_BuyInapp(int id, bool isConsumable){
		if(!isConsumable && id == 0){
			BuyINAPPAds();
		}
	}

	public void BuyINAPPAds(){
		SoundPlayer.Instance.Play("menu_buy", 1);
	}

	public void BuyFail(){

	}

	void CustomePause(){
		if(GlobalControllerFR.Instance.State == GlobalControllerFR.GlobalControllerFRState.Normal){

		}
	}
	/// <summary>
	/// The experience table is rewritten on every session start, so values stored under these keys
	/// by earlier runs are always replaced. Only the two in-app factors survive, because they are
	/// set only when missing.
	/// </summary>
	void InitExperience(){//Установка начальных параметров повышения уровня

		PlayerPrefsHelper.SetInt("ExperienceForWinCommon", 0);//Опыт за победу, после подсчета будет запесан сюда
		PlayerPrefsHelper.SetInt("ExperienceForWin_ForEasyBot", 100);//Опыт за победу в режиме бота (легкий) (100 по умолчанию)
		PlayerPrefsHelper.SetInt("ExperienceForWin_ForMediumBot", 200);//Опыт за победу в режиме бота (средний) (200 по умолчанию)
		PlayerPrefsHelper.SetInt("ExperienceForWin_ForHardBot", 300);//Опыт за победу в режиме бота (сложный) (300 по умолчанию)
		PlayerPrefsHelper.SetInt("ExperienceForWin_ForVeryHardBot", 400);//Опыт за победу в режиме бота (очень сложный) (400 по умолчанию)
		PlayerPrefsHelper.SetInt("ExperienceForWin_ForFindCheckpointsMode", 500);//Опыт за победу в режиме розыска чек поинтов  (500 по умолчанию)
		PlayerPrefsHelper.SetInt("ExperienceForWin_ForScoresMode", 100);//Опыт за победу в режиме когда надо набрать денедь очков за установленное время  (100 по умолчанию)
		PlayerPrefsHelper.SetInt("ExperienceForWin_ForCheckpointsForCombosMode", 500);//Опыт за победу в режиме установить все чекпоинты (500 по умолчанию)
		PlayerPrefsHelper.SetInt("ExperienceForWin_ForCheckpointsForOneComboMode", 500);//Опыт за победу в режиме установить один комбо               (500 по умолчанию)

		PlayerPrefsHelper.SetInt("ExperienceForNextLevel", 1000);//Опыт, для следующего уровня
		PlayerPrefsHelper.SetInt("MaxLevel", 15);//Максимальный уровень, после подсчета будет записан сюда
		PlayerPrefsHelper.SetInt("ExperienceForLevel", 0);//Перехраниение уровня, после подсчета будет записан сюда
		PlayerPrefsHelper.SetFloat("CoefficientLevelUp", 1.2f);//Коэфициент прирастания опыта

		if(!PlayerPrefsHelper.HasKey("factorMoneyInapp"))PlayerPrefsHelper.SetInt("factorMoneyInapp", 1);//Коэфициент очков
		if(!PlayerPrefsHelper.HasKey("factorExperienceInapp"))PlayerPrefsHelper.SetInt("factorExperienceInapp", 1);//Коэфициент опыта
	}

	/// <summary>
	/// The location index picks a balance column. Location 2 takes a fixed 1000000 score target and
	/// 100000 seconds with location 1's increments, so its ForScores round is effectively
	/// unbounded. Any other index leaves the inspector values unchanged.
	/// </summary>
	void InitBalance(){
		if(CustomeBalance.instance){
			switch(PlayerPrefsHelper.GetInt("ChosenLocation")){
				case 0:
					scoresForWin = CustomeBalance.ScoresForWin;//только первый раунд
					timeLevel_ForScores = CustomeBalance.TimeLevel_ForScores;					
					scoresForWinUp = CustomeBalance.ScoresForWinUp;//прибавление следующего раунда
					timeLevelUp_ForScores = CustomeBalance.TimeLevelUp_ForScores;
					timeUpForReward_ForScores = CustomeBalance.TimeUpForReward_ForScores;

					comboToActiveCheckpoint = CustomeBalance.ComboToActiveCheckpoint;
					timeLevel_CheckpointsForCombos = CustomeBalance.TimeLevel_CheckpointsForCombos;
					incrementCombo = CustomeBalance.IncrementCombo;
					timeUp_CheckpointsForCombos = CustomeBalance.TimeUp;
					timeDown_CheckpointsForCombos = CustomeBalance.TimeDown;
					timeUpForReward_CheckpointsForCombos = CustomeBalance.TimeUpForReward_CheckpointsForCombos;
				break;
				case 1:
					scoresForWin = CustomeBalance.ScoresForWin1;//только первый раунд
					timeLevel_ForScores = CustomeBalance.TimeLevel_ForScores1;					
					scoresForWinUp = CustomeBalance.ScoresForWinUp1;//прибавление следующего раунда
					timeLevelUp_ForScores = CustomeBalance.TimeLevelUp_ForScores1;
					timeUpForReward_ForScores = CustomeBalance.TimeUpForReward_ForScores1;

					comboToActiveCheckpoint = CustomeBalance.ComboToActiveCheckpoint1;
					timeLevel_CheckpointsForCombos = CustomeBalance.TimeLevel_CheckpointsForCombos1;
					incrementCombo = CustomeBalance.IncrementCombo1;
					timeUp_CheckpointsForCombos = CustomeBalance.TimeUp1;
					timeDown_CheckpointsForCombos = CustomeBalance.TimeDown1;
					timeUpForReward_CheckpointsForCombos = CustomeBalance.TimeUpForReward_CheckpointsForCombos1;
				break;
				case 2:
					scoresForWin = 1000000;//только первый раунд
					timeLevel_ForScores = 100000;					
					scoresForWinUp = CustomeBalance.ScoresForWinUp1;//прибавление следующего раунда
					timeLevelUp_ForScores = CustomeBalance.TimeLevelUp_ForScores1;
					timeUpForReward_ForScores = CustomeBalance.TimeUpForReward_ForScores1;

					comboToActiveCheckpoint = CustomeBalance.ComboToActiveCheckpoint1;
					timeLevel_CheckpointsForCombos = CustomeBalance.TimeLevel_CheckpointsForCombos1;
					incrementCombo = CustomeBalance.IncrementCombo1;
					timeUp_CheckpointsForCombos = CustomeBalance.TimeUp1;
					timeDown_CheckpointsForCombos = CustomeBalance.TimeDown1;
					timeUpForReward_CheckpointsForCombos = CustomeBalance.TimeUpForReward_CheckpointsForCombos1;
				break;
			}

		}

	}

	void SetBotUIActive(bool active){
		interfaceBotScore.SetActive(active);
		UICheckpointsBotPanel.SetActive(active);
	}

	/// <summary>
	/// The four Check_ helpers find their object by tag only when the field is empty, so an
	/// inspector reference wins. A missing tag leaves the state unchanged instead of throwing.
	/// </summary>
	void Check_CheckpointsForRespawn(bool active){
		if(!checkpointsForRespawn)checkpointsForRespawn = GameObject.FindWithTag("checkpointsForRespawn");
		if(checkpointsForRespawn)checkpointsForRespawn.SetActive(active);
	}
	
	void Check_Checkpoints_CheckpointsForCombos(bool active){
		if(!Checkpoints_CheckpointsForCombos)Checkpoints_CheckpointsForCombos = GameObject.FindWithTag("Checkpoints_CheckpointsForCombos");
		if(Checkpoints_CheckpointsForCombos)Checkpoints_CheckpointsForCombos.SetActive(active);
	}
	
	void Check_Checkpoints_CheckpointsForOneCombo(bool active){
		if(!Checkpoints_CheckpointsForOneCombo)Checkpoints_CheckpointsForOneCombo = GameObject.FindWithTag("Checkpoints_CheckpointsForOneCombo");
		if(Checkpoints_CheckpointsForOneCombo)Checkpoints_CheckpointsForOneCombo.SetActive(active);
	}
	
	void Check_PointsForWin_FindCheckPointsMode(bool active){
		if(!PointsForWin_FindCheckPointsMode)PointsForWin_FindCheckPointsMode = GameObject.FindWithTag("Checkpoints_FindCheckPointsMode");
		if(PointsForWin_FindCheckPointsMode)PointsForWin_FindCheckPointsMode.SetActive(active);
	}

	/// <summary>
	/// botObjects is optional, but BotController is used without a check and must be assigned.
	/// </summary>
	void BotMode_Checkpoints(bool active){
		if(!botObjects)botObjects = GameObject.FindWithTag("NavMesh");
		if(botObjects)botObjects.SetActive(active);
		BotController.SetActive(active);
	}

	void TimerChange(){
		StartCoroutine(ChangeColor());
	}

	IEnumerator ChangeColor(){
		timerLabel.color = Color.blue;
		yield return new WaitForSeconds(0.5f);
		timerLabel.color = Color.black;
	}

	/// <summary>
	/// Tween components are cached here before any mode branch, because UpdateTimer and ScaleTimer
	/// use them in the same frame.
	/// </summary>
	void InitFreerunMode(){
		scoreTempAlpha = scoreTempText.GetComponent<TweenAlphaCanvas>();
		timerLabelTweenScale = timerLabel.GetComponent<TweenScale>();
		timerLabelBackTweenAlpha = timerLabelBack.GetComponent<TweenAlphaCanvas>();
		textTimeBonusTweenAlpha = textTimeBonus.GetComponent<TweenAlphaCanvas>();
		whiteScreenTweenAlpha = whiteScreen.GetComponent<TweenAlphaCanvas>();
		RoundLabelTweenAlpha = RoundLabel.GetComponent<TweenAlphaCanvas>();

		timerLabelBack.enabled = false;
		timerLabelBackTweenAlpha.enabled = false;

		scoreTempText.text = string.Empty;

		PlayerPrefsHelper.SetInt("ExperienceForTricks", 0);
		PlayerPrefsHelper.SetInt("FR_CheckpointCurrent", 0);
		textTimeBonus.text = string.Empty;
		
		// The combo checkpoints start off for every mode. Only mode 2 switches them back on below.
		Check_Checkpoints_CheckpointsForCombos(false);//Выключение стартовых чекпоинтов

		factorMoneyInapp = PlayerPrefsHelper.GetInt("factorMoneyInapp");
		factorExperienceInapp = PlayerPrefsHelper.GetInt("factorExperienceInapp");

		UnityEngine.Debug.Log("InitMode");
		// ChosenMode 0 to 4 maps to the enum in declaration order (0 FindCheckPoints up to 4
		// RunWithBot). Any other value leaves gameMode at its serialized value and sets up no mode
		// objects.
		if(PlayerPrefsHelper.GetInt("ChosenMode") == 0){ //FindCheckmodePointsMod
			Check_CheckpointsForRespawn(true);//Включение нового старта
			Check_Checkpoints_CheckpointsForCombos(false);//Выключение стартовых чекпоинтов
			Check_Checkpoints_CheckpointsForOneCombo(false);
			Check_PointsForWin_FindCheckPointsMode(true);//Включение дефолтных чекпоинт iwнов

			BotMode_Checkpoints(false);//Выключение чекпоинтов для бота
			
			gameMode = FRGameMode.FindCheckPoints;
			PlayerPrefsHelper.SetBool("ChosenMode_" + PlayerPrefsHelper.GetInt("ChosenMode") + "_FirstStart", true);
			PlayerPrefsHelper.SetFloat("FR_ScoreGlobal", 0);
			scoreText.text = string.Empty + PlayerPrefsHelper.GetFloat("FR_ScoreGlobal");
			startWindows[0].SetActive(true);
			// FR_CheckpointMax is shared with CheckpointsForCombos. Each mode overwrites it at
			// start, so it holds the value of the current mode only.
			PlayerPrefsHelper.SetInt("FR_CheckpointMax", checkpointForWin_FindCheckPointsMode);
			UITimerPanel.SetActive(false);
			checkpointAnimation.SetActive(true);

			SetBotUIActive(false);

			Analytics.Level_Start();

		}else if(PlayerPrefsHelper.GetInt("ChosenMode") == 1){ //ForScoresMode
			Check_CheckpointsForRespawn(false);
			Check_Checkpoints_CheckpointsForCombos(false);
			Check_Checkpoints_CheckpointsForOneCombo(false);
			Check_PointsForWin_FindCheckPointsMode(false);
			
			BotMode_Checkpoints(false);

			gameMode = FRGameMode.ForScores;
			PlayerPrefsHelper.SetBool("ChosenMode_" + PlayerPrefsHelper.GetInt("ChosenMode") + "_FirstStart", true);
			startWindows[1].SetActive(true);

			// Respawn checkpoints are switched off above and back on here. The final state for
			// this mode is on.
			Check_CheckpointsForRespawn(true);
			UICheckpointsPanel.SetActive(false);
			// The timer takes the slot of the hidden checkpoint panel.
			UITimerPanel.transform.position = UICheckpointsPanel.transform.position;
			SetBotUIActive(false);
			// The target grows with the rounds already won at this location. Example: scoresForWin
			// 500, scoresForWinUp 250, round 2 gives 500 + 2*250 = 1000. The time limit on the
			// next line grows the same way.
			PlayerPrefsHelper.SetInt("FR_ScoresMode_ScoresForWin", scoresForWin + PlayerPrefsHelper.GetInt("FR_ScoresMode_Loc_" + PlayerPrefsHelper.GetInt("ChosenLocation") + "_Round") * scoresForWinUp);
			PlayerPrefsHelper.SetInt("FR_ScoresMode_TimeLevel", timeLevel_ForScores + PlayerPrefsHelper.GetInt("FR_ScoresMode_Loc_" + PlayerPrefsHelper.GetInt("ChosenLocation") + "_Round") * timeLevelUp_ForScores);
			currentTime = PlayerPrefsHelper.GetInt("FR_ScoresMode_TimeLevel");
			PlayerPrefsHelper.SetFloat("FR_ScoreGlobal", 0);
			scoreText.text = PlayerPrefsHelper.GetFloat("FR_ScoreGlobal") + "/" + PlayerPrefsHelper.GetInt("FR_ScoresMode_ScoresForWin");
			scoreTempText.text = string.Empty;
			scoreAnimation.SetActive(true);
			UITimerPanel.SetActive(true);
			UpdateTimer();
			BeginTimer();

			if(Localizator.isInited){
				// The round shown is the stored round plus one, because the stored counter starts
				// at 0.
				RoundLabel.text = string.Format(Localizator.Localize("[parkour_4]"), (PlayerPrefsHelper.GetInt("FR_ScoresMode_Loc_" + PlayerPrefsHelper.GetInt("ChosenLocation") + "_Round") + 1));
			}
			// The label starts fully transparent. Its alpha tween fades it in later.
			RoundLabel.color = new Color(1f, 1f, 1f, 0f);
			RoundLabel.gameObject.SetActive(true);

			Analytics.Level_Start();

		}else if(PlayerPrefsHelper.GetInt("ChosenMode") == 2){ //ChecKpointsForComboMode
			Check_CheckpointsForRespawn(true);
			Check_Checkpoints_CheckpointsForCombos(true);
			Check_Checkpoints_CheckpointsForOneCombo(false);
			Check_PointsForWin_FindCheckPointsMode(false);
			
			BotMode_Checkpoints(false);

			gameMode = FRGameMode.CheckpointsForCombos;
			PlayerPrefsHelper.SetBool("ChosenMode_" + PlayerPrefsHelper.GetInt("ChosenMode") + "_FirstStart", true);
			PlayerPrefsHelper.SetFloat("FR_ScoreGlobal", 0);//скоры за всю игру
			scoreText.text = string.Empty + PlayerPrefsHelper.GetFloat("FR_ScoreGlobal");//скоры за всю игру
			startWindows[2].SetActive(true);
			currentTime = timeLevel_CheckpointsForCombos;
			UITimerPanel.SetActive(true);
			checkpointAnimation.SetActive(true);
			PlayerPrefsHelper.SetInt("FR_CheckpointMax", checkpointsForWin_CheckpointsForCombos);//Количество чекпоинтов
			PlayerPrefsHelper.SetInt("FR_CheckpointComboMode_timeUp", timeUp_CheckpointsForCombos);//Насколько прибавить время
			PlayerPrefsHelper.SetInt("FR_CheckpointComboMode_timeDown", timeDown_CheckpointsForCombos);//Насколько убавить время
			PlayerPrefsHelper.SetInt("FR_ScoresMode_ComboToActiveCheckpoint", comboToActiveCheckpoint);//Какой комбоактивировать след. чекпоинт
			// The count of successful checkpoint tricks toward the next combo step always starts
			// at 0 in a new session.
			_incrementCombo = 0;//Рисколько нужно трюков, что бы комбо выполнилось (после 1 трюка одного комбо)
			if(!startPoint_CheckpointsForCombos){
				GameObject temp = GameObject.FindWithTag("startPoint_CheckpointsForCombos");
				if(temp){
					startPoint_CheckpointsForCombos = temp.transform;
				}
			}
			// If no object carries the tag, startPoint becomes null, and PlayerFirstSpawn then
			// falls back to "StartCheckPoint".
			startPoint = startPoint_CheckpointsForCombos;

			SetBotUIActive(false);
			UpdateTimer();
			BeginTimer();

			Analytics.Level_Start();

		}else if(PlayerPrefsHelper.GetInt("ChosenMode") == 3){ //CheckpointsForOneCombo
			Check_CheckpointsForRespawn(false);
			Check_Checkpoints_CheckpointsForCombos(false);
			Check_Checkpoints_CheckpointsForOneCombo(true);
			Check_PointsForWin_FindCheckPointsMode(false);
			
			BotMode_Checkpoints(false);

			gameMode = FRGameMode.CheckpointsForOneCombo;

			// ZeroComboCheck fires before the round is chosen, so listeners start the round with
			// no combo counted.
			if(ZeroComboCheck != null)ZeroComboCheck();//Чтобы не гарантировать ни одного трюка
			
			checkpointAnimation.SetActive(true);

			// saveScores is set only by the revive path in SuccessReward, which reloads the scene.
			// The total score carries over exactly once and then the flag clears.
			if(!saveScores){
				PlayerPrefsHelper.SetFloat("FR_ScoreGlobal", 0);//скоры за всю игру
			}else{
				saveScores = false;
			}
			
			scoreText.text = string.Empty + PlayerPrefsHelper.GetFloat("FR_ScoreGlobal");//скоры за всю игру
			PlayerPrefsHelper.SetInt("FR_ModeCheckpointForOneCombo_CheckpointMax", checkpointsForWin_CheckpointsForOneCombo);//Количество чекпоинтов					
			PlayerPrefsHelper.SetInt("FR_ModeCheckpointForOneCombo_CheckpointCurrent", 0);//Количество чекпоинтов					
			scoreTempText.text = string.Empty;
			textTimeBonus.text = string.Empty;

			scoreTempAlpha = scoreTempText.GetComponent<TweenAlphaCanvas>();
			timerLabelTweenScale = timerLabel.GetComponent<TweenScale>();

			UnityEngine.Debug.Log("FirstStart = " + PlayerPrefsHelper.GetInt("FirstStart"));
			// A first launch on location 0 forces round 0, the tutorial track. It also resets
			// sound and music to half volume and enabled.
			if(PlayerPrefsHelper.GetInt("FirstStart") == 0 && PlayerPrefsHelper.GetInt("ChosenLocation")==0){//Этот режим для первого раунда первой локации
				PlayerPrefsHelper.SetInt("FR_ModeCheckpointForOneCombo_Round", 0);//первый раунд
				if(Localizator.isInited){
					RoundLabel.text = Localizator.Localize("[tutorial]");//первый раунд
				}				
				if(startWindowsTutor){
					startWindowsTutor.SetActive(true);
				}else{
					startWindows[3].SetActive(true);
				}

				//уставновка дефолтных настоек звука
				UserSettings.SetSoundVolume(0.5f);
				UserSettings.SetMusicVolume(0.5f);
				UserSettings.SetMusicEnabled(true);
				UserSettings.SetSoundEnabled(true);

			}else{
				PlayerPrefsHelper.SetBool("ChosenMode_" + PlayerPrefsHelper.GetInt("ChosenMode") + "_FirstStart", true);
				if(Localizator.isInited){
					// Outside the tutorial the stored round is shown without +1. Round 1 is the
					// first real round because round 0 is the tutorial.
					RoundLabel.text = string.Format(Localizator.Localize("[parkour_4]"), PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_Round"));//первый раунд
				}
				startWindows[3].SetActive(true);
			}

			// The tracks are filled from the children of the mode's checkpoint root only when slot
			// 0 is empty. The root needs at least tracks.Length children, in round order.
			if(!tracks[0]){//Если массив пуст — заполнить массив трассами с локации
				for(int i=0; i<tracks.Length; i++){
					tracks[i] = Checkpoints_CheckpointsForOneCombo.transform.GetChild(i).gameObject;
				}
			}
			
			for(int i=0; i<tracks.Length; i++){//Отключить все локации
				tracks[i].SetActive(false);
			}
			// The stored round indexes tracks directly, so it must stay below tracks.Length.
			tracks[PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_Round")].SetActive(true);//Включить актуальную локацию

			SetBotUIActive(false);
			
			RoundLabel.gameObject.SetActive(true);		
			RoundLabel.color = new Color(1f, 1f, 1f, 0f);

			// Rounds beyond the timeMode list run without a timer. The timer starts only on the
			// first Run or Action press (see Update).
			if(CustomeBalance.timeMode.Count > PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_Round")){
				if(CustomeBalance.timeMode[PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_Round")].timer){
					UITimerPanel.SetActive(true);
					currentTime = CustomeBalance.timeMode[PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_Round")].time;//Время таймера
					UpdateTimer();
				}else{
					UITimerPanel.SetActive(false);
				}
			}else{
				UITimerPanel.SetActive(false);
			}

			Analytics.Level_Start(PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_Round").ToString());
		}else if(PlayerPrefsHelper.GetInt("ChosenMode") == 4){ //Run with bot
			Check_CheckpointsForRespawn(false);
			Check_Checkpoints_CheckpointsForCombos(false);
			Check_Checkpoints_CheckpointsForOneCombo(false);
			Check_PointsForWin_FindCheckPointsMode(false);			
			BotMode_Checkpoints(true);

			gameMode = FRGameMode.RunWithBot;
			PlayerPrefsHelper.SetBool("ChosenMode_" + PlayerPrefsHelper.GetInt("ChosenMode") + "_FirstStart", true);
			PlayerPrefsHelper.SetFloat("FR_ScoreGlobal", 0);//скоры за всю игру
			scoreText.text = string.Empty + PlayerPrefsHelper.GetFloat("FR_ScoreGlobal");
			startWindows[4].SetActive(true);

			UITimerPanel.SetActive(false);
			checkpointAnimation.SetActive(false);

			UICheckpointsPanel.SetActive(false);
			SetBotUIActive(true);

			Analytics.Level_Start(string.Empty + PlayerPrefsHelper.GetInt("CurrentRoundForBots"));
		}
	}

	void RoundVisual(){
		if(Localizator.isInited){
			RoundLabel.text = string.Format(Localizator.Localize("[parkour_4]"), PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_Round"));//первый раунд
		}
	}


	/// <summary>
	/// ChosenCharacter indexes Characters and must be within its length. The "StartCheckPoint"
	/// object is required whenever no start point was set before.
	/// </summary>
	void PlayerFirstSpawn(){
		if(!startPoint) startPoint = GameObject.Find("StartCheckPoint").transform; //Начальная позиция, для мода CheckpointsForOneCombo
		playerTransform = Instantiate(Characters[PlayerPrefsHelper.GetInt("ChosenCharacter")], startPoint.position, startPoint.rotation); // Создание текущего игрока в указанном месте        

		if(InstantiatePlayer != null) InstantiatePlayer(playerTransform);//Проверка на создания игрока (для админа)
	}

	/// <summary>
	/// Used on both win and loss. It revives a dead player first, so the end pose plays alive. It
	/// then moves the player half a metre above endPoint, disables input and hands the camera the
	/// first child of endPoint.
	/// </summary>
	void ViewPlayer(){
		if (isDead) {
			isDead = false;
			if (ResurrectCheck != null) ResurrectCheck();
			UnityEngine.Debug.Log("Dead");                
		}

		playerTransform.position = endPoint.position + Vector3.up * 0.5f;
		playerTransform.rotation = endPoint.rotation;
		Transform CameraPosition = endPoint.GetChild(0);
		
		whiteScreenTweenAlpha.enabled = true;
		whiteScreenTweenAlpha.ResetToBeginning();
		
		playerTransform.GetComponent<ThirdPersonUserControl>().enabled = false;
		m_Animator.SetFloat("Forward", 0);
		if(RestartPlayerCheck != null)RestartPlayerCheck();
		if(ViewPlayerInTheEndCheck != null)ViewPlayerInTheEndCheck(CameraPosition, false);
	}

	void NewFactor(float _factor){
		factor = _factor;
	}

	/// <summary>
	/// The loss offer opens 2 s after death, and only if the state is still Normal then. In
	/// CheckpointsForOneCombo a death opens no offer here.
	/// </summary>
	public void ActiveLose(Character.Identification ident,  bool isDeath, Transform trans){
		if(ident == Character.Identification.Player){
			isDead = true;
			if(gameMode != FRGameMode.CheckpointsForOneCombo){
				Invoke("TestReward", 2f);
			}
		}
	}

	/// <summary>
	/// Shared by death and by the timer reaching zero. The state check keeps a second trigger from
	/// reopening the window once the state has left Normal.
	/// </summary>
	void TestReward(){
		if(GlobalControllerFR.Instance.State == GlobalControllerFR.GlobalControllerFRState.Normal){
			// The remaining time goes to the reward window.
			GlobalControllerFR.Instance.InitActualRewardWindow(currentTime);
			if (FailCheck != null) FailCheck();
		}
	}

	/// <summary>
	/// In mode 2 every reward answer ends in a loss, so that mode never offers a revive through
	/// this path.
	/// </summary>
	void ViewReward(bool isReady){
		if(PlayerPrefsHelper.GetInt("ChosenMode") != 2){
			if(isReady){//Если награда готова
				GlobalControllerFR.Instance.OnReward();
			}else{//Если награда не готова
				Lose();
				NVisualLogger.Log("Round: Lose on ViewReward");
			}
		}else{//Режим для комба (Нельзя проиграть после последнего чекпоинта – выиграть)
			Lose();
			NVisualLogger.Log("Round: Lose on ViewReward");
		}
	}

	void LoseSound(){
		// Random.Range with ints excludes the upper bound, so 0..4 picks one of the five cases.
		switch(UnityEngine.Random.Range(0, 5)){
			case 0:
			SoundPlayer.Instance.Play("i_dare_you2", 1);
			break;
			case 1:
			SoundPlayer.Instance.Play("my_grandma_could_do_better", 1);
			break;
			case 2:
			SoundPlayer.Instance.Play("is_that_all_youve_got", 1);
			break;
			case 3:
			SoundPlayer.Instance.Play("not_even_close", 1);
			break;
			case 4:
			SoundPlayer.Instance.Play("what_you_are_out_of_breath", 1);
			break;
		}
	}

	void ShowBeggar(){
		AdsManager.instance.ShowUsualBeggar();
	}

	/// <summary>
	/// Order: listeners, sound, then the ad after 0.5 s of real time. Next come per-mode analytics,
	/// then the lose pose, then the end view and the controller's loss state.
	/// </summary>
	public void Lose(){
		if(LoseCheck != null)LoseCheck();
		LoseSound();
		StartCoroutine(DelayBeggar(0.5f));

		switch(gameMode){
			case FRGameMode.FindCheckPoints:
			Analytics.Level_End(PlayerPrefsHelper.GetInt("FR_CheckpointCurrent").ToString(), "Lose");
			break;
			case FRGameMode.ForScores:
			Analytics.Level_End(PlayerPrefsHelper.GetFloat("FR_ScoreGlobal").ToString(), "Lose");
			break;
			case FRGameMode.CheckpointsForCombos:
			Analytics.Level_End(PlayerPrefsHelper.GetInt("FR_CheckpointCurrent").ToString(), "Lose");
			break;
			case FRGameMode.CheckpointsForOneCombo:
			Analytics.Level_End(PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_Round").ToString(), PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_CheckpointCurrent").ToString(), "Lose");
			// Round 0 is the tutorial, so losing it also ends the tutorial in analytics.
			if(PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_Round") == 0){
				Analytics.TutorialEnd();
			}
			// Unless restartRound is set, a loss sends the next attempt to round 1, the first
			// round after the tutorial.
			if(!CustomeBalance.restartRound)PlayerPrefsHelper.SetInt("FR_ModeCheckpointForOneCombo_Round", 1);//первый раунд
			NVisualLogger.Log("Round = 1 on Lose()");
			break;
			case FRGameMode.RunWithBot:
			Analytics.Level_End(PlayerPrefsHelper.GetInt("CurrentRoundForBots").ToString(), PlayerPrefsHelper.GetInt("PlayerCheckPoint").ToString(), "Lose");
			break;
		}

		UnityEngine.Debug.Log("LoseDance?");

		// System.Random.Next excludes the upper bound, so this picks 1..animationCountLose.
		m_Animator.SetFloat(keyLoseAnim, new System.Random().Next(1, animationCountLose + 1));
		ViewPlayer();
		GlobalControllerFR.Instance.OnLost();
	}

	/// <summary>
	/// Only events from this player's animator count. A bot's animator raises the same event.
	/// </summary>
	void TrickChange(Animator _animator, ActionEvents.Actions action){
		if(_animator.GetInstanceID() != m_Animator.GetInstanceID())return; //Если это не мой аниматор

		// Each trick sets its base score. An action with no case keeps the previous scoreTemp, but
		// Normal is still kept out of scoring by the check below.
		switch(action){
			case ActionEvents.Actions.Dive:
			scoreTemp = scoreForDive;
			if(isNeedCheckingRecurringTrick){
				CheckingRecurringTrick(action, distToIgnorTrick);
			}
			break;
			case ActionEvents.Actions.JumpTrick0:
			scoreTemp = scoreForJump0;
			if(isNeedCheckingRecurringTrick){
				CheckingRecurringTrick(action, distToIgnorTrick);
			}
			break;
			case ActionEvents.Actions.JumpTrick1:
				scoreTemp = scoreForJump1;
			if(isNeedCheckingRecurringTrick){
				CheckingRecurringTrick(action, distToIgnorTrick);
			}
				break;
			case ActionEvents.Actions.JumpTrick2:
				scoreTemp = scoreForJump2;
			if(isNeedCheckingRecurringTrick){
				CheckingRecurringTrick(action, distToIgnorTrick);
			}
				break;
			case ActionEvents.Actions.Slide:
				scoreTemp = scoreForSlide;
			if(isNeedCheckingRecurringTrick){
				CheckingRecurringTrick(action, distToIgnorTrick);
			}
				break;
			case ActionEvents.Actions.Flip:
			scoreTemp = scoreForFlip;
			if(isNeedCheckingRecurringTrick){
				CheckingRecurringTrick(action, distToIgnorTrick);
			}
				break;
			case ActionEvents.Actions.Cling:
			scoreTemp = scoreForCling;
			if(isNeedCheckingRecurringTrick){
				// Cling repeats are ignored over half the usual distance.
				CheckingRecurringTrick(action, distToIgnorTrick/2);
			}
				break;
			case ActionEvents.Actions.JumpDown:
			scoreTemp = scoreForJumpDown;
			if(isNeedCheckingRecurringTrick){
				CheckingRecurringTrick(action, distToIgnorTrick);
			}
				break;
			case ActionEvents.Actions.JumpOnTheSpot:
			scoreTemp = scoreForJumpOnTheSpot;
			if(isNeedCheckingRecurringTrick){//Для него увеличиваем дистанцию, что бы гарантировано не повторился
				// The 100x distance makes a repeated jump on the spot count as a repeat in
				// practice.
				CheckingRecurringTrick(action, distToIgnorTrick*100);
			}
				break;
			default:
				break;
		}

		// scoreLevelBonus is added to every trick, including ones that then score nothing as a
		// repeat.
		scoreTemp += scoreLevelBonus;

		// isTrickNew changes only inside CheckingRecurringTrick. With repeat checking off it keeps
		// its last value, true from the start.
		if(isTrickNew && action!=ActionEvents.Actions.Normal){
			if(ScoreAnimation.instance){//Score перед прибавлением к Score game               
				// With a score animation present, the popup waits 1 s so it shows after the
				// animation. Otherwise it shows almost at once.
				if(ScoreCheck != null)ScoreCheck(scoreTemp * factorMoneyInapp);//Проверка комбинации, для прибавления скоринга
				Invoke("ViewScore", 1);
			}else{//Score на месте                
				Invoke("ViewScore", 0.01f);
			}
			// Experience ignores factor. The global score uses factor and the money factor,
			// truncated. Example: 50 * 1.5 * 2 = 150. factor is 0 until factorCheck supplies a
			// value, so until then the global score does not grow.
			PlayerPrefsHelper.SetInt("ExperienceForTricks", PlayerPrefsHelper.GetInt("ExperienceForTricks") + (int)(scoreTemp * factorExperienceInapp));
			PlayerPrefsHelper.SetFloat("FR_ScoreGlobal", PlayerPrefsHelper.GetFloat("FR_ScoreGlobal") + (int)(scoreTemp * factor * factorMoneyInapp));
    
			// Only ForScores can be won by tricks. The other modes check for a win on checkpoint
			// events.
			if(gameMode == FRGameMode.ForScores)CheckWin();//Если режим, где нужно набрать очки - Проверка результата
		}
	}

	/// <summary>
	/// A trick is a repeat only if it is the same action as last time and the player moved less
	/// than the given distance since then. A new trick resets both references. playerOldPosition
	/// starts at infinity, so the first trick is always new.
	/// </summary>
	void CheckingRecurringTrick(ActionEvents.Actions trickNew, float _distToIgnorTrick){
		float distance = Vector3.Distance(playerTransform.position, playerOldPosition);
		if(trickNew == trickOld && distance<_distToIgnorTrick){//Повторение трюка
			isTrickNew = false;
			scoreTempAlpha.enabled = true;
			scoreTempAlpha.ResetToBeginning();
			if(scoreTempText.color != Color.red){
				scoreTempText.color = Color.red;
			}
			scoreTempText.text = " + 0";
		}else{//новый трюк
			trickOld = trickNew;
			playerOldPosition = playerTransform.position;
			isTrickNew = true;
			// TrickCheck fires only for new tricks, so repeats do not advance the
			// CheckpointsForOneCombo combo.
			if(TrickCheck != null)TrickCheck();//Проверка актуальности, комбинации (для CheckpointsForOneCombo)
		}
	}
 
	void CheckWin(){

		if(gameMode == FRGameMode.ForScores){//проверка результата
			
			// The comparison is >=, because one trick can overshoot the target.
			if(!isWon && PlayerPrefsHelper.GetFloat("FR_ScoreGlobal") >= PlayerPrefsHelper.GetInt("FR_ScoresMode_ScoresForWin")){//Проверка результата
				isWon = true;
				// ActiveWin only schedules Win one second later, so the round increment on the
				// next line happens first. Win then uses the new round number.
				ActiveWin();
				PlayerPrefsHelper.SetInt("FR_ScoresMode_Loc_" + PlayerPrefsHelper.GetInt("ChosenLocation") + "_Round", PlayerPrefsHelper.GetInt("FR_ScoresMode_Loc_" + PlayerPrefsHelper.GetInt("ChosenLocation") + "_Round") + 1);
			}
		}else if(gameMode == FRGameMode.CheckpointsForCombos){
			if(PlayerPrefsHelper.GetInt("FR_CheckpointCurrent") >= PlayerPrefsHelper.GetInt("FR_CheckpointMax")){//проверка доставил ли игрок все чекпоинты
				StopTimer();
				ActiveWin();
			}
		}else if(gameMode == FRGameMode.CheckpointsForOneCombo){//установленно нужное кол-во чекпоинтов - следующий раунд             
			// Uses ==, so the round ends only on the exact checkpoint count.
			if (PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_CheckpointCurrent") == PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_CheckpointMax")) {//проверка доставил ли игрок все чекпоинты в этом раунду
				FinishTimer();
				if(ZeroComboCheck != null)ZeroComboCheck();//Сброс комбо
				SoundPlayer.Instance.Play("Parcour Win Final", 1);				

				if(PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_Round") == 0){
					Analytics.TutorialEnd();
				}

				// The last track ends the mode with a win. Earlier tracks move on to the next
				// round after 0.5 s.
				if(PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_Round") < tracks.Length-1) {
					Invoke("NextRound_CheckpointsForOneCombo", 0.5f);
				}else{
					ActiveWin();
				}
			}
		}else if(gameMode == FRGameMode.FindCheckPoints){//Установка чекпоинтов
			if(PlayerPrefsHelper.GetInt("FR_CheckpointCurrent") == PlayerPrefsHelper.GetInt("FR_CheckpointMax")){//проверка доставил ли игрок все чекпоинты
				SoundPlayer.Instance.Play("Parcour Win Final", 1);
				ActiveWin();
			}
		}
	}

	/// <summary>
	/// On a first launch, the first round completed in mode 3, or in any mode on location 0, ends
	/// the tutorial at once. It grants 1000 * 1.2 = 1200 experience and skips the round advance.
	/// </summary>
	void NextRound_CheckpointsForOneCombo(){
		if(RestartPlayerCheck != null)RestartPlayerCheck();

		if(PlayerPrefsHelper.GetInt("FirstStart")==0){
			if(PlayerPrefsHelper.GetInt("ChosenMode") == 3 || PlayerPrefsHelper.GetInt("ChosenLocation") == 0){
				PlayerPrefsHelper.SetInt("ExperienceForWinCommon", (int)(PlayerPrefsHelper.GetInt("ExperienceForNextLevel") * coefficientLevelUp));
				if (FinishTutor != null) FinishTutor();

				m_Animator.SetFloat(keyWinAnim, new System.Random().Next(1, animationCountWin + 1));
				ViewPlayer();
				SoundPlayer.Instance.Play("Parcour Win Final", 1);
				GlobalControllerFR.Instance.OnWon();
				return;
			}
		}

		CustomeInterstitial.instance.StoryWin();
		whiteScreenTweenAlpha.enabled = true;
		whiteScreenTweenAlpha.ResetToBeginning();
		// The old track is switched off before the round counter moves. The player is then placed
		// on the "CheckPoint" object of the newly active track.
		tracks[PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_Round")].SetActive(false);

		Analytics.Level_End(PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_Round").ToString(), PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_CheckpointCurrent").ToString(), "Win");
		
		PlayerPrefsHelper.SetInt("FR_ModeCheckpointForOneCombo_Round", PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_Round") + 1);//следующий раунд

		NVisualLogger.Log("Round + 1 on NextRound_CheckpointsForOneCombo");

		tracks[PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_Round")].SetActive(true);//Включить актуальную локацию
		playerTransform.position = GameObject.FindGameObjectWithTag("CheckPoint").transform.position;
		playerTransform.rotation = GameObject.FindGameObjectWithTag("CheckPoint").transform.rotation;
		if(NormalCameraCheck != null)NormalCameraCheck();

		PlayerPrefsHelper.SetInt("FR_ModeCheckpointForOneCombo_CheckpointCurrent", 0);
		ViewCheckpoint();

		//Показ следующего раунда
		RoundLabel.text = string.Empty;
		Invoke("RoundVisual", .1f);
		UITimerPanel.SetActive(false);
		if(CustomeBalance.timeMode.Count > PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_Round")){
			if(CustomeBalance.timeMode[PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_Round")].timer){
				UITimerPanel.SetActive(true);
				currentTime = CustomeBalance.timeMode[PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_Round")].time;//Время таймера
				UpdateTimer();
			}
		}
		RoundLabel.color = new Color(1f, 1f, 1f, 0f);
		StartCoroutine(DelayBeggar(1f));
		RoundLabelTweenAlpha.enabled = true;
		RoundLabelTweenAlpha.ResetToBeginning();

		// Resetting the last trick means the first trick of the new round is never taken as a
		// repeat of the old round.
		trickOld = ActionEvents.Actions.Normal;//Что бы не было детектирования повторения трюка (важно в режиме трюковика)
		PanelManager.instance.OpenCooperativePanel(PanelID.NextRoundScreen);
		// The combo starts 0.5 s later, after the player is placed, and it turns the player again
		// to match the start checkpoint.
		Invoke("ActiveComboTimer", .5f);//Активация трюков
	}

	/// <summary>
	/// Uses real time, so the ad still shows when Time.timeScale is 0.
	/// </summary>
	IEnumerator DelayBeggar(float delay){
		yield return new WaitForSecondsRealtime(delay);
		ShowBeggar();
	}

	void ActiveComboTimer(){
		playerTransform.rotation = GameObject.FindGameObjectWithTag("CheckPoint").transform.rotation;
		 if (TrickCheck != null) TrickCheck();//Активация трюков
	}

	/// <summary>
	/// The counter goes up first. The checks below compare against the new value.
	/// </summary>
	void Checkpoint_CheckpointsForOneCombo(){
		PlayerPrefsHelper.SetInt("FR_ModeCheckpointForOneCombo_CheckpointCurrent", PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_CheckpointCurrent") + 1);

		// Rounds beyond the timeMode list have no timer and raise no CheckpointCheck here.
		if(CustomeBalance.timeMode.Count > PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_Round")){
			if(CustomeBalance.timeMode[PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_Round")].timer){
				// With a timer, the final checkpoint adds no time and raises no CheckpointCheck,
				// because CheckWin finishes the round instead. Without a timer the final one
				// raises it too.
				if(PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_CheckpointCurrent") < PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_CheckpointMax")){
					if(CheckpointCheck != null)CheckpointCheck();
					currentTime += CustomeBalance.timeMode[PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_Round")].addTime;//Время таймера
					TimerChange();
					UpdateTimer();	
				}
			}else{
				if(PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_CheckpointCurrent") <= PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_CheckpointMax")){
					if(CheckpointCheck != null)CheckpointCheck();
				}
			}
		}

		SoundPlayer.Instance.Play("points", 1);
		if(CheckpointAnimation.instance){
			Invoke("ViewCheckpoint", 1);
		}else{
			ViewCheckpoint();
		}
		CheckWin();        
	}

	void Checkpoint_FindCheckPoints(){		
		PlayerPrefsHelper.SetInt("FR_CheckpointCurrent", PlayerPrefsHelper.GetInt("FR_CheckpointCurrent") + 1);
		SoundPlayer.Instance.Play("points", 1);
		if(CheckpointCheck != null)CheckpointCheck();
		if(CheckpointAnimation.instance){
			Invoke("ViewCheckpoint", 1);
		}else{
			ViewCheckpoint();
		}
		CheckWin();
	}

	/// <summary>
	/// The win is delayed 1 s. Both timed modes stop their timer at once, so it cannot expire
	/// during that second.
	/// </summary>
	void ActiveWin(){//Подготовка к победе
		Invoke("Win", 1f);
		if(gameMode == FRGameMode.ForScores || gameMode == FRGameMode.CheckpointsForCombos){
			StopTimer();
		}
	}

	void CallRate(){//Проверка что сообщается о победе
		if(RateUsCheck != null)RateUsCheck();
	}

	void CallWin(){
		if(WinCheck_Event != null)WinCheck_Event();
	}

	/// <summary>
	/// If the player has not yet been asked to rate the game, the rating prompt is tried first.
	/// CallWin is used when there is no connection.
	/// </summary>
	public void Win(){//Победа        
		if(PlayerPrefsHelper.GetInt("RateUs") == 1){
			CallWin();
		}else{
			InternetManager.instance.InternetRequest(CallRate, CallWin);
		}
		StartCoroutine(DelayBeggar(0.5f));
		switch(gameMode){
			case FRGameMode.FindCheckPoints:
			Analytics.Level_End(PlayerPrefsHelper.GetInt("FR_CheckpointCurrent").ToString(), "Win");
			if(PlayerPrefsHelper.GetInt("Win_FindCheckPoints")==0){
				PlayerPrefsHelper.SetInt("Win_FindCheckPoints", 1);
				if (WinModes != null) WinModes(FRGameMode.FindCheckPoints);
			}
			// Experience scales with the location. Example: 500 on location 1 gives 500 * 2 =
			// 1000.
			PlayerPrefsHelper.SetInt("ExperienceForWinCommon", (PlayerPrefsHelper.GetInt("ExperienceForWin_ForFindCheckpointsMode") * (PlayerPrefsHelper.GetInt("ChosenLocation")+1)));
			break;
			case FRGameMode.ForScores:
			Analytics.Level_End(PlayerPrefsHelper.GetFloat("FR_ScoreGlobal").ToString(), "Win");
			if(PlayerPrefsHelper.GetInt("Win_ForScores")==0){
				PlayerPrefsHelper.SetInt("Win_ForScores", 1);
				if (WinModes != null) WinModes(FRGameMode.ForScores);
			}
			// ForScores also multiplies by the rounds won, already raised in CheckWin. Example:
			// the first win on location 0 gives 100 * 1 * 1 = 100.
			PlayerPrefsHelper.SetInt("ExperienceForWinCommon", (PlayerPrefsHelper.GetInt("ExperienceForWin_ForScoresMode") * (PlayerPrefsHelper.GetInt("ChosenLocation")+1)) * PlayerPrefsHelper.GetInt("FR_ScoresMode_Loc_" + PlayerPrefsHelper.GetInt("ChosenLocation") + "_Round"));
			break;
			case FRGameMode.CheckpointsForCombos:
			Analytics.Level_End(PlayerPrefsHelper.GetInt("FR_CheckpointCurrent").ToString(), "Win");
			if(PlayerPrefsHelper.GetInt("Win_CheckpointsForCombos")==0){
				PlayerPrefsHelper.SetInt("Win_CheckpointsForCombos", 1);
				if (WinModes != null) WinModes(FRGameMode.CheckpointsForCombos);
			}
			PlayerPrefsHelper.SetInt("ExperienceForWinCommon", (PlayerPrefsHelper.GetInt("ExperienceForWin_ForCheckpointsForCombosMode") * (PlayerPrefsHelper.GetInt("ChosenLocation")+1)));
			break;
			case FRGameMode.CheckpointsForOneCombo:
			Analytics.Level_End(PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_Round").ToString(), PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_CheckpointCurrent").ToString(), "Win");
			// After winning the whole mode, the next play starts at round 1 and skips the tutorial
			// round.
			PlayerPrefsHelper.SetInt("FR_ModeCheckpointForOneCombo_Round", 1);//Принудительно первый раунд
			NVisualLogger.Log("Round = 1 on Win()");
			if(PlayerPrefsHelper.GetInt("Win_CheckpointsForOneCombo")==0){
				PlayerPrefsHelper.SetInt("Win_CheckpointsForOneCombo", 1);
				if (WinModes != null) WinModes(FRGameMode.CheckpointsForOneCombo);
			}
			PlayerPrefsHelper.SetInt("ExperienceForWinCommon", (PlayerPrefsHelper.GetInt("ExperienceForWin_ForCheckpointsForOneComboMode") * (PlayerPrefsHelper.GetInt("ChosenLocation")+1)));
			break;
			case FRGameMode.RunWithBot:
			Analytics.Level_End(PlayerPrefsHelper.GetInt("CurrentRoundForBots").ToString(), PlayerPrefsHelper.GetInt("PlayerCheckPoint").ToString(), "Win");
			switch(BotGameControl.instance.botMode){
				case BotGameControl.BotMode.EazyMode:
				PlayerPrefsHelper.SetInt("ExperienceForWinCommon", (PlayerPrefsHelper.GetInt("ExperienceForWin_ForEasyBot")));
				break;
				case BotGameControl.BotMode.RandomMode:
				PlayerPrefsHelper.SetInt("ExperienceForWinCommon", (PlayerPrefsHelper.GetInt("ExperienceForWin_ForMediumBot")));
				break;
				case BotGameControl.BotMode.NextToThePlayer:
				PlayerPrefsHelper.SetInt("ExperienceForWinCommon", (PlayerPrefsHelper.GetInt("ExperienceForWin_ForHardBot")));
				break;
				case BotGameControl.BotMode.HardMode:
				PlayerPrefsHelper.SetInt("ExperienceForWinCommon", (PlayerPrefsHelper.GetInt("ExperienceForWin_ForVeryHardBot")));
				break;
				default:
				UnityEngine.Debug.LogError("В методе *public void Win()* не прописана эта сложность бота");
				break;
			}			
			break;
			default:
			UnityEngine.Debug.LogError("В методе *public void Win()* нет этого режима");
			break;
		}

		//Запись лучшего результата
		SetTopScore();

		//запись времени зарытия локации
		Freerun_PlayTime();

		m_Animator.SetFloat(keyWinAnim, new System.Random().Next(1, animationCountWin + 1));
		ViewPlayer();
		SoundPlayer.Instance.Play("Parcour Win Final", 1);
		GlobalControllerFR.Instance.OnWon();
	}

	/// <summary>
	/// Counts are padded to two digits. Example: 7 of 20 shows "( 07/20 )". From 10 up they show
	/// unpadded.
	/// </summary>
	void ViewCheckpoint(){
		if(gameMode == FRGameMode.FindCheckPoints || gameMode == FRGameMode.CheckpointsForCombos){
			if(PlayerPrefsHelper.GetInt("FR_CheckpointCurrent") == 0){
				checkpointText.text = "( 00/" + PlayerPrefsHelper.GetInt("FR_CheckpointMax") + " )";
			}else if(PlayerPrefsHelper.GetInt("FR_CheckpointCurrent") < 10){
				checkpointText.text = "( 0" + PlayerPrefsHelper.GetInt("FR_CheckpointCurrent") + "/" + PlayerPrefsHelper.GetInt("FR_CheckpointMax") + " )";
			}else{
				checkpointText.text = "( " + PlayerPrefsHelper.GetInt("FR_CheckpointCurrent") + "/" + PlayerPrefsHelper.GetInt("FR_CheckpointMax") + " )";
			}
		}else if(gameMode == FRGameMode.CheckpointsForOneCombo){
			if(PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_CheckpointCurrent") == 0){
				checkpointText.text = "( 00/" + PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_CheckpointMax") + " )";
			}else if(PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_CheckpointCurrent") < 10){
				checkpointText.text = "( 0" + PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_CheckpointCurrent") + "/" + PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_CheckpointMax") + " )";
			}else{
				checkpointText.text = "( " + PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_CheckpointCurrent") + "/" + PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_CheckpointMax") + " )";
			}
		}
	}

	void ViewScore(){
		if(scoreTempText.color != Color.green){
			scoreTempText.color = Color.green;
		}
		// The popup rounds the same product that TrickChange truncates, so the popup can read 1
		// higher than the score added.
		scoreTempText.text = "+" + (int)Mathf.Round((scoreTemp * factor * factorMoneyInapp));
		scoreTempAlpha.enabled = true;
		scoreTempAlpha.ResetToBeginning();
		if(gameMode == FRGameMode.ForScores){
			scoreText.text = PlayerPrefsHelper.GetFloat("FR_ScoreGlobal") + "/" + PlayerPrefsHelper.GetInt("FR_ScoresMode_ScoresForWin");
		}else{
			scoreText.text = PlayerPrefsHelper.GetFloat("FR_ScoreGlobal").ToString();
		}
	}
	
	/// <summary>
	/// Reset deltaDecrementTimer to normal speed. The time is refilled only if it ran out. The +1
	/// covers TimerEnum, which takes a second off before it first displays, so the player sees the
	/// full bonus.
	/// </summary>
	public void Resurrect() {
		isDead = false;
		deltaDecrementTimer = 1;
		if(ResurrectCheck != null)ResurrectCheck();//Вызов после воскрешения
		switch (gameMode){
			case FRGameMode.FindCheckPoints:
			if(currentTime <= 0){
				currentTime = timeUpForReward_FindCheckPointsMode + 1;
			}
			break;
			
			case FRGameMode.ForScores:
			if(currentTime <= 0){
				currentTime = timeUpForReward_ForScores + 1;
			}				
			ScaleTimer();
			BeginTimer();
			break;
			
			case FRGameMode.CheckpointsForCombos:
			if(currentTime <= 0){
				currentTime = timeUpForReward_CheckpointsForCombos + 1;
			}				
			ScaleTimer();
			BeginTimer();
			break;
			
			// This mode revives by reloading the scene in SuccessReward instead.
			case FRGameMode.CheckpointsForOneCombo:

			break;
		}
	}

	public void PlayReward() {
		if (GlobalControllerFR.Instance.State != GlobalControllerFR.GlobalControllerFRState.Reward)return;
	}

	void SuccessReward(int temp){
		if (GlobalControllerFR.Instance.State != GlobalControllerFR.GlobalControllerFRState.Reward)return;
		switch (gameMode){
			case FRGameMode.FindCheckPoints:
			break;
			
			case FRGameMode.ForScores:
			break;
			
			case FRGameMode.CheckpointsForCombos:
			break;
			
			case FRGameMode.CheckpointsForOneCombo:
				// The reload keeps the score, because saveScores makes InitFreerunMode skip the
				// reset.
				CustomLevelLoader.LoadLevel(Application.loadedLevelName);
				saveScores = true;
				return;
		}
		// Leaving Reward closes its panel and lets the timer that Resurrect restarts tick.
		GlobalControllerFR.Instance.OnPlayBackButton_Click();
		Resurrect();
	}

	void ContinueSuccess(){
		SuccessReward(0);
	}

	public void CallReward(){
		AdsManager.instance.ShowReward(null, ContinueSuccess, null);
	}

	#region TimerMain

	[HeaderAttribute("Interface")]
	public Text scoreText;
	public Text scoreTempText;
	public Text checkpointText;
	public Text RoundLabel;
	public Text textTimeBonus;
	public GameObject whiteScreen;
	public GameObject iconInWinWindow;

	TweenAlphaCanvas scoreTempAlpha;//Альфа для временной очка
	TweenAlphaCanvas RoundLabelTweenAlpha;//Альфа для временного очка
	TweenAlphaCanvas timerLabelBackTweenAlpha;//Альфа для таймера-секунды
	TweenAlphaCanvas whiteScreenTweenAlpha;//Альфа для окошка
	TweenScale timerLabelTweenScale;//Для мигания таймера-секунды
	TweenAlphaCanvas textTimeBonusTweenAlpha;//Для мигания таймера-секунды

	[HeaderAttribute("BotInterface")]
	[HeaderAttribute("Animation for scores and checkpoints")]
	public GameObject checkpointAnimation;//Есть ли анимация для чекпоинтов
	public GameObject scoreAnimation;//Есть ли анимация для скоринга

	[HeaderAttribute("CheckpointsForRespawn")]
	public GameObject checkpointsForRespawn;//Чекпоинты для респауна

	public FRGameMode gameMode;
	Transform playerTransform;
	ActionEvents.Actions trickOld;

	bool isUseReward = false;
	bool isDead = false;
	bool isWon = false;

	float scoreTemp = 0.0f;
	float factor = 0.0f;
	float coefficientLevelUp = 0.0f;

	public static bool saveScores;

	string keyWinAnim = "Win_Activate";
	int animationCountWin = 5;

	string keyLoseAnim = "Lose_Activate";
	int animationCountLose = 5;

	int wait = 60;

	Animator m_Animator;

	[HeaderAttribute("--------SETTINS FOR MODES--------")]

	[HeaderAttribute("FOR FindCheckPointsMode")]
	public GameObject PointsForWin_FindCheckPointsMode;//Чекпоинты для победы
	public int checkpointForWin_FindCheckPointsMode;//чекпоинты для победы
	public int timeUpForReward_FindCheckPointsMode;//Время для начисления после просмотра рекламы

	[HeaderAttribute("FOR ForScores")]
	public int scoresForWin;//Очки для победы
	public int timeLevel_ForScores;//Время до конца уровня
	public int scoresForWinUp;//очки для победы добавление за локацию
	public int timeLevelUp_ForScores;//Время добавление за локацию
	public int timeUpForReward_ForScores;//Время для начисления после просмотра рекламы

	[HeaderAttribute("FOR CheckpointsForCombos")]
	public GameObject Checkpoints_CheckpointsForCombos;//Тригер на победу
	public Transform startPoint_CheckpointsForCombos;//точка старта
	public int comboToActiveCheckpoint;
	public int timeLevel_CheckpointsForCombos;//Время таймера для этого режима
	public int checkpointsForWin_CheckpointsForCombos;//Кол-во чекпоинтов для победы
	public int incrementCombo;
	public int timeUp_CheckpointsForCombos;
	public int timeDown_CheckpointsForCombos;
	public int timeUpForReward_CheckpointsForCombos;

	[HeaderAttribute("FOR CheckpointsForOneCombo")]
	public GameObject Checkpoints_CheckpointsForOneCombo;//Чекпоинты для этого режима
	public int checkpointsForWin_CheckpointsForOneCombo;//Максимум чекпоинтов для этого режима
	public GameObject[] tracks;//Уровни для прохождения

	[HeaderAttribute("FOR First mod with bot")]
	public GameObject BotController;//Контроллер для 1 режима с ботом
	public GameObject botObjects;//Интерфейс для управления ботом ИЛИ например для анимация появления объекта с ботом
	public GameObject interfaceBotScore;

	[HeaderAttribute("Bot")]
	public List<GameObject> botPrefab = new List<GameObject>();//по ссылке с инспектора
	List<GameObject> pointsFirst2 = new List<GameObject>();

	public Transform checkPointBotPrefab;//Префаб с обычным чекпоинтом, для ретрации объекта

	DateTime dt;//Таймер обратного
	DateTime dt2;

	int seconds = 0;
	int currentPointSeconds = 0;
	int _incrementCombo=0;

	/// <summary>
	/// Starts at infinity, so the distance to the first trick is infinite and it never counts as a
	/// repeat.
	/// </summary>
	Vector3 playerOldPosition = Vector3.positiveInfinity;
	bool isTrickNew=true;

	float factorMoneyInapp = 1;
	float factorExperienceInapp = 1;

	float deltaDecrementTimer = 1;

	public delegate void NoParameterEvent();
	public static event NoParameterEvent StartGame = delegate {};

	public delegate void ViewPlayerInTheEndEvent(Transform _trasformCamera, bool _isBot);
	public static event ViewPlayerInTheEndEvent ViewPlayerInTheEndCheck = delegate {};//для камеры

	public static event NoParameterEvent NormalCameraCheck = delegate {};//Для беготни игрока

	public static event NoParameterEvent RestartPlayerCheck = delegate {};//нормализация игрока

	public static event NoParameterEvent ZeroComboCheck = delegate {};//Для комбохника (проверка что бы не было ни одного трюка)

	public delegate void NewComboEvent(int NewCombo);
	public static event NewComboEvent NewComboCheck = delegate {};//Для комбохник установка времени таймера для комбо трюков

	public static event NoParameterEvent FailCheck = delegate {};	

	public static event NoParameterEvent TestReward2xCheck = delegate {};//Вызов демонстрации удвоения очков

	public static event NoParameterEvent CheckpointCheck = delegate {};
	public static event NoParameterEvent RateUsCheck = delegate {};

	public static event NoParameterEvent WinCheck_Event = delegate {};//Проверка что не вызывался
	public static event NoParameterEvent LoseCheck = delegate {};//Проверка что не вызывался

	public static event NoParameterEvent ResurrectCheck = delegate {};//Воскрешение игрока

	public delegate void ScoretEvent(float scoreCheck);
	public static event ScoretEvent ScoreCheck = delegate {};//скорие для мультипликатора

	public static event NoParameterEvent TrickCheck = delegate {};//Трюк получен             

	public static event NoParameterEvent FinishTutor = delegate {};//Окончание обучения

	public delegate void WinModesEvent(FRGameMode mode);
	public static event WinModesEvent WinModes = delegate {};//Проверка что не вызывался

	public delegate void TEstEvent(int test);
	public static event TEstEvent Test = delegate {};//Для лога записи

	public delegate void InstantiateEvent(Transform _transform);
	public static event InstantiateEvent InstantiatePlayer = delegate {};//Создание персонажа / для админа

	/// <summary>
	/// In mode 3 the countdown of a round with a timer starts with the first Run or Action press
	/// during Game. timerProgress stops it from restarting until FinishTimer clears it.
	/// </summary>
	void Update() {
		if(PlayerPrefsHelper.GetInt("ChosenMode") == 3){//Если режим на время
			if(!timerProgress && GlobalControllerFR.Instance.State == GlobalControllerFR.GlobalControllerFRState.Normal && CustomeBalance.timeMode.Count > PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_Round") && CustomeBalance.timeMode[PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_Round")].timer){
				if(InputManager.GetButtonDown("Run", PlayerID.One) || InputManager.GetButtonDown("Action", PlayerID.One)){
					BeginTimer();
					timerProgress = true;
				}
			}
		}
	}

	void Freerun_StartTimer(){
		timeStart = DateTime.Now;
	}
	void Freerun_PlayTime(){//запись времени зарытия локации
		int currentLocationId = PlayerPrefsHelper.GetInt("ChosenLocation");
		int currentModeId = PlayerPrefsHelper.GetInt("ChosenMode");
		// Stores the seconds of the latest win under the location and mode. The value is written
		// every time, even when it is slower than the stored one.
		PlayerPrefsHelper.SetInt("BestTime_" + currentLocationId + "_" + currentModeId, (int)(DateTime.Now - timeStart).TotalSeconds);
	}

	DateTime timeStart;

	/// <summary>
	/// On quit, the one-combo mode resets to round 1, and the bot mode removes its random bot
	/// choice.
	/// </summary>
	void ResetParametersOnExit(){//Сброс параметров при выходе
		switch(gameMode){
			case FRGameMode.CheckpointsForOneCombo:
			PlayerPrefsHelper.SetInt("FR_ModeCheckpointForOneCombo_Round", 1);//Принудительно первый раунд
			NVisualLogger.Log("Round = 1 on OnApplicationQuit");
			Analytics.TutorialEndButton("menu");
			break;
			case FRGameMode.RunWithBot:
			PlayerPrefsHelper.DeleteKey("RandomBot");
			break;
		}
	}

	public int scoreLevelBonus = 0;//Боунус с прогрессбара очков

	#endregion TimerMain

	#region Timer
	//Таймер, глобальная переменная в классе 
	IEnumerator timerCorut;
	bool timerProgress = false;

	/// <summary>
	/// Each tick starts a fresh coroutine and keeps it in timerCorut, so FinishTimer stops only the
	/// latest tick.
	/// </summary>
	public void BeginTimer(){
		timerCorut = TimerEnum();
		StartCoroutine(timerCorut);
	}

	/// <summary>
	/// The time is reduced first and then waits. When the state is not Normal the chain ends without
	/// a loss check, and only BeginTimer restarts it.
	/// </summary>
	IEnumerator TimerEnum(){
		if(GlobalControllerFR.Instance.State == GlobalControllerFR.GlobalControllerFRState.Normal){
			currentTime -=1;
			UpdateTimer();
			yield return new WaitForSeconds(deltaDecrementTimer);
			if(currentTime>0){
				BeginTimer();
			}else{//Таймер закончился
				TestReward();
			}
		}
		yield return null;
	}

	void FinishTimer(){
		timerProgress = false;
		StopCoroutine(timerCorut);
	}
	//Таймер, глобальная переменная в классе END


	void if_TimeisUp(){
		if(currentTime <= 0){
			TestReward();
		}
	}
	
	/// <summary>
	/// Shows minutes and seconds of the span. Example: 75 shows "01:15". At 3 s or less the label
	/// starts pulsing.
	/// </summary>
	void UpdateTimer() {
		var timeSpan = TimeSpan.FromSeconds(currentTime);
		timerLabel.text =  string.Format("{0:D2}:{1:D2}", timeSpan.Minutes, timeSpan.Seconds);
		if(currentTime <= 3){
			ScaleTimer();
		}else{
			timerLabelBackTweenAlpha.enabled = false;
			timerLabelBack.enabled = false;
		}
	}

	void ScaleTimer(){
		if(currentTime > 3){
			timerLabelTweenScale.style = UITweener.Style.Once;
			timerLabelTweenScale.from = Vector3.one * 1.2f;
			timerLabelTweenScale.duration = 0.5f;
			timerLabelTweenScale.ResetToBeginning();
			timerLabelBackTweenAlpha.style = UITweener.Style.Once;
			timerLabelBackTweenAlpha.ResetToBeginning();
		}else{
			// Under 4 s the pulse loops at 0.8 / deltaDecrementTimer seconds, 0.8 s at normal
			// speed. Its start scale grows by 3% on every call, so the pulse widens as the time
			// runs down.
			timerLabelTweenScale.duration = (1/deltaDecrementTimer) * 0.8f;
			timerLabelTweenScale.from = timerLabelTweenScale.from * 1.03f;
			timerLabelTweenScale.style = UITweener.Style.Loop;
			timerLabelBackTweenAlpha.duration = (1/deltaDecrementTimer) * 0.8f;
			timerLabelBackTweenAlpha.style = UITweener.Style.Loop;
		}
		timerLabelBackTweenAlpha.enabled = true;
		timerLabelBack.enabled = true;
		timerLabelTweenScale.enabled = true;
	}

	void StopTimer() {
		if(timerCorut != null) {
			StopCoroutine(timerCorut);
			
		}
		UITimerPanel.SetActive(false);
	}

	#endregion Timer

	#region CheckpointsForCombos

	/// <summary>
	/// With incrementCombo 3, two successes only count up. The third resets the count and raises
	/// the required combo by one, which listeners receive through NewComboCheck.
	/// </summary>
	void Checkpoint_CheckpointsForCombos(bool _isActive) {
		if(_isActive) {//Трюк был в нужное время и в нужном направлении
			SoundPlayer.Instance.Play("points", 1);
			if (_incrementCombo < incrementCombo - 1) {//Инкремент для действий в таунтах
				_incrementCombo++;
			}else{
				_incrementCombo = 0;
				PlayerPrefsHelper.SetInt("FR_ScoresMode_ComboToActiveCheckpoint", PlayerPrefsHelper.GetInt("FR_ScoresMode_ComboToActiveCheckpoint") + 1);

				if (NewComboCheck != null) NewComboCheck(PlayerPrefsHelper.GetInt("FR_ScoresMode_ComboToActiveCheckpoint"));
			}

			//Для остановки перемотки таймера
			deltaDecrementTimer = 1;

			//Для сообщения Время прибавлено
			ViewTimeBonus(_isActive, PlayerPrefsHelper.GetInt("FR_CheckpointComboMode_timeUp"));

			//Для анимации чекпоинта или для звука чекпоинта
			if(CheckpointCheck != null)CheckpointCheck();

			//Время прибавлено
			currentTime += PlayerPrefsHelper.GetInt("FR_CheckpointComboMode_timeUp");
			PlayerPrefsHelper.SetInt("FR_CheckpointCurrent", PlayerPrefsHelper.GetInt("FR_CheckpointCurrent") + 1);
			ScaleTimer();

			//Проверка пришли ли пройти все чекпоинты для побиды
			if(CheckpointAnimation.instance){
				Invoke("ViewCheckpoint", 1);
			}else{
				ViewCheckpoint();
			}
		    CheckWin();
		}else{
			SoundPlayer.Instance.Play("menu_level_locked", 1);
			RoundLabel.gameObject.SetActive(true);
			if(Localizator.isInited){
				RoundLabel.text = string.Format(Localizator.Localize("[parkour_001]"), (PlayerPrefsHelper.GetInt("FR_ScoresMode_ComboToActiveCheckpoint")));
			}
			RoundLabelTweenAlpha.enabled = true;
			RoundLabelTweenAlpha.ResetToBeginning();

			//Проверка на прибавление или убавление времени
			if(PlayerPrefsHelper.GetInt("FR_CheckpointComboMode_timeDown") > 0){
				ViewTimeBonus(_isActive, PlayerPrefsHelper.GetInt("FR_CheckpointComboMode_timeDown"));
				currentTime -= PlayerPrefsHelper.GetInt("FR_CheckpointComboMode_timeDown");
			}
		}
		UpdateTimer();
		if_TimeisUp();
	}

	void ViewTimeBonus(bool plus, int _timeChange){
		if(plus){
			textTimeBonus.text = "+" + _timeChange;
			textTimeBonus.color = Color.green;
		}else{
			textTimeBonus.text = "-" + _timeChange;
			textTimeBonus.color = Color.red;
		}
		textTimeBonus.gameObject.SetActive(true);
		textTimeBonusTweenAlpha.enabled = true;
		textTimeBonusTweenAlpha.ResetToBeginning();
	}

	#endregion CheckpointsForCombos

	public void OnToContinue_Click() {
		switch(gameMode){
			case FRGameMode.ForScores:
			GlobalControllerFR.Instance.OnRestartButton_Click();
			break;
			case FRGameMode.CheckpointsForOneCombo:
			PlayerPrefsHelper.SetInt("FR_ModeCheckpointForOneCombo_Round", 1);//Принудительно первый раунд
			NVisualLogger.Log("Round = 1 on OnToContinue_Click");
			GlobalControllerFR.Instance.OnRestartButton_Click();
			break;
		}
		// The session's total score is added to PayScores on every exit button, truncated to int.
		PlayerPrefsHelper.SetInt("PayScores", PlayerPrefsHelper.GetInt("PayScores") + (int)PlayerPrefsHelper.GetFloat("FR_ScoreGlobal"));
	}

	public void OnToFinal_Click() {
		switch(gameMode){
			case FRGameMode.FindCheckPoints:
			GlobalControllerFR.Instance.OnRestartButton_Click();
			break;
			case FRGameMode.ForScores:
			GlobalControllerFR.Instance.OnRestartButton_Click();
			break;
			case FRGameMode.CheckpointsForCombos:
			GlobalControllerFR.Instance.OnRestartButton_Click();
			break;
			case FRGameMode.CheckpointsForOneCombo:
			GlobalControllerFR.Instance.OnRestartButton_Click();
			break;
			case FRGameMode.RunWithBot:
			GlobalControllerFR.Instance.OnRestartButton_Click();
			break;
		}
		PlayerPrefsHelper.SetInt("PayScores", PlayerPrefsHelper.GetInt("PayScores") + (int)PlayerPrefsHelper.GetFloat("FR_ScoreGlobal"));
	}

	public void OnMenuButton_Click() {
		switch(gameMode){
			case FRGameMode.FindCheckPoints:
				break;
			case FRGameMode.ForScores:
			break;
			case FRGameMode.CheckpointsForCombos://режим чекпоинт (один комбо за всю игру)
			break;
			case FRGameMode.CheckpointsForOneCombo:
			PlayerPrefsHelper.SetInt("FR_ModeCheckpointForOneCombo_Round", 1);//Принудительно первый раунд
			NVisualLogger.Log("Round = 1 on OnMenuButton_Click");
			break;
			case FRGameMode.RunWithBot:
			PlayerPrefsHelper.DeleteKey("RandomBot");
			break;
		}
		PlayerPrefsHelper.SetInt("PayScores", PlayerPrefsHelper.GetInt("PayScores") + (int)PlayerPrefsHelper.GetFloat("FR_ScoreGlobal"));
		GlobalControllerFR.Instance.OnMenuButton_Click();
	}

	public void OnRestartButton_Click() {
		switch(gameMode){
			case FRGameMode.FindCheckPoints://обычный режим, когода игра прирастанием очков установленых чек поинтов, чек поинты по очереди, каждый одну очку
				break;
			case FRGameMode.ForScores://режим когда надо набрать денедь очков за установленное время, с прибавлением результата и увеличением времени
			break;
			case FRGameMode.CheckpointsForCombos://режим чекпоинт (один комбо за всю игру)
			break;
			case FRGameMode.CheckpointsForOneCombo:
			if(!CustomeBalance.restartRound)PlayerPrefsHelper.SetInt("FR_ModeCheckpointForOneCombo_Round", 1);//Принудительно первый раунд
			NVisualLogger.Log("Round = 1 on OnRestartButton_Click");
			break;
			case FRGameMode.RunWithBot:
			break;
		}
		GlobalControllerFR.Instance.OnRestartButton_Click();
	}

	//------------------------LeaderBoard
	void SetTopScore(){
		int currentLocationId = PlayerPrefsHelper.GetInt("ChosenLocation");
		int currentModeId = PlayerPrefsHelper.GetInt("ChosenMode");
		int pointsForScore = (int)PlayerPrefsHelper.GetFloat("FR_ScoreGlobal");
		// Stores the best total score per location and mode for the local leaderboard. A missing
		// key reads as 0, so any positive score is recorded.
		if(PlayerPrefsHelper.GetInt("TopScore_" + currentLocationId + "_" + currentModeId) < pointsForScore){//записываем локальное записи, для лидерборда
			PlayerPrefsHelper.SetInt("TopScore_" + currentLocationId + "_" + currentModeId, pointsForScore);
		}
	}
}
