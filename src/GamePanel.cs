using Homemade;
using Luminosity.IO;
using StupidTemplate.CatalystTween;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine;
using UnityEngine.UI;
#if UNITY_EDITOR
using UnityEditor;
#endif

public class GamePanel : BasePanel
{
    public Animator roundAnimator;
    public Text roundText;
    public Animator checkPointAnimator;

    public AudioClip go;
    public AudioClip lastCheckPoint;

    public GameObject checkPointRunHint;
    public GameObject comboRaceHint;
    public GameObject rivalRunHint;

    public List<GameObject> mobileControllers = new List<GameObject>();
    public List<GameObject> desktopControllers = new List<GameObject>();
    [SerializeField]
    private GameObject movementJoystick1;
    [SerializeField]
    private GameObject movementJoystick2;
    public List<GameMusicGenerator> gameMusic = new List<GameMusicGenerator>();

    public TimerPanelInfo timerPanelInfo = new TimerPanelInfo();
    public ScorePanelInfo scorePanelInfo = new ScorePanelInfo();
    public CheckPointPanelInfo checkPointPanelInfo = new CheckPointPanelInfo();
    public CheckPointPanelInfo enemyPanelInfo = new CheckPointPanelInfo();
    public MiniMapPanelInfo miniMapPanelInfo = new MiniMapPanelInfo();
    public HintPanelInfo hintPanelInfoForAction = new HintPanelInfo();
    public HintPanelInfo hintPanelInfoForRun = new HintPanelInfo();

    private ModeSettings currentModeSettings = new ModeSettings();

    private TimerSettings currentTimerSettings = new TimerSettings();
    private ScoreSettings currentScoreSettings = new ScoreSettings();
    private PointSettings currentCheckPointSettings = new PointSettings();
    private EnemySettings currentEnemySettings = new EnemySettings();

    private MiniMapGenerator enemyPoint = new MiniMapGenerator();
    private List<MiniMapGenerator> checkPoints = new List<MiniMapGenerator>();

    private bool ready;
    private bool timerReady;
    private float currentTime;

    private float currentScore;

    private float currentMultiplyTime;
    private float currentMultiplySpeed;

    private float currentCheckPoint;

    private float currentEnemyCheckPoint;

    public Text allCheckPoint;

    protected int currentMusicID;

    private GameObject comboObject;
    private GameObject scoreObject;

    private bool usedAddTime;

    private float tricksBonus;
    private float timeBonus;

    private bool selectedTutorial;

    private bool endStart;

    public GamePanel()
    { }

    public override void OnShow()
    {
        base.OnShow();
        for (int i = 0; i < mobileControllers.Count; i++)
        {
            if (mobileControllers[i] != null)
            {
                mobileControllers[i].SetActive(true);
            }
        }

        for (int i = 0; i < desktopControllers.Count; i++)
        {
            if (desktopControllers[i] != null)
            {
                desktopControllers[i].SetActive(false);
            }
        }

        selectedTutorial = GameStats.GetSelectedTutorial();

        GenerateMode();
        if (movementJoystick1)
            movementJoystick1.SetActive(GenericSingletonClass<BalancerManager>.Instance.controllerParametrs.leftJoystick);
        if (movementJoystick2)
            movementJoystick2.SetActive(!GenericSingletonClass<BalancerManager>.Instance.controllerParametrs.leftJoystick);

        endStart = false;
        OnReview();
        Subscribe();
        usedAddTime = false;
        if (AudioManager.Instance && gameMusicGen(currentModeSettings.locationName).Count > 0)
        {
            currentMusicID = UnityEngine.Random.Range(0, gameMusicGen(currentModeSettings.locationName).Count);
            AudioManager.Instance.ApplySnapShot(gameMusicGen(currentModeSettings.locationName)[currentMusicID].musicID);
        }
        if (!GameStats.GetFreeRunMode())
        {
            if (selectedTutorial)
            {
                ModelManager.CallControlEvent(true);
                ModelManager.CallStartGameEvent();
            }
            else
            {
                CallRoundName();

                StartCoroutine(CallAction(CallGo, 1.5f));
            }
        }
        else
        {
            ModelManager.CallControlEvent(true);
            ModelManager.CallStartGameEvent();
        }
    }

    #region Actions
    private void CallRoundName()
    {
        if (ModelManager.instance.EnemyTransform())
        {
            ModelManager.CallLookAtPointEvent(ModelManager.instance.EnemyTransform().position);
        }
        roundText.text = Localizator.Localize("[Level]") + " " + (GameStats.GetLevel(GameStats.GetLocation()) + 1);
        roundAnimator.SetTrigger("Active");
    }

    private void CallGo()
    {
        checkPointRunHint.SetActive(currentModeSettings.locationName == GameMode.CheckpointRun);
        comboRaceHint.SetActive(currentModeSettings.locationName == GameMode.ComboRace);
        if (currentModeSettings.locationName == GameMode.CheckpointRun)
        {
            roundText.text = Localizator.Localize("[HintCheckPoint]");
        }
        else if (currentModeSettings.locationName == GameMode.ComboRace)
        {
            roundText.text = Localizator.Localize("[HintScore]");
        }
        else
        {
            roundText.text = Localizator.Localize("[Go]");
        }
        if (AudioManager.Instance)
        {
            AudioManager.Instance.Play(go);
        }
        roundAnimator.SetTrigger("Active");
        ModelManager.CallControlEvent(true);
        ModelManager.CallStartGameEvent();
    }

    private IEnumerator CallAction(System.Action action, float delay)
    {
        yield return new WaitForSecondsRealtime(delay);
        action?.Invoke();
    }
    #endregion

    public override void OnReview()
    {
        base.OnReview();
        tricksBonus = GameInfoParser.instance.GetCharacteristicInfoData((Characters)GameStats.GetCharacter(), CharacterData.Tricks);
        timeBonus = GameInfoParser.instance.GetCharacteristicInfoData((Characters)GameStats.GetCharacter(), CharacterData.Mastery);
    }

    public override void OnHide()
    {
        base.OnHide();
        Unsubscribe();
    }

    private void OnDestroy()
    {
        // A scene change destroys the panel without calling OnHide.
        Unsubscribe();
    }

    public override void Back()
    {
        base.Back();
        OpenPauseScreen();
    }

    private void GenerateMode()
    {
        ModeReview();
        TimerReview();
        ScoreReview();
        CheckPointReview();
        EnemyReview();

        Begin();

        StartGenerateLevel();

        if (selectedTutorial)
        {
            Analytics.TutorialStart();
        }
        else
        {
            if (GameStats.GetFreeRunMode())
            {
                Analytics.FreeRun_Start();
                GameStats.SetTutorialComplete(true);
            }
            else
            {
                Analytics.Level_Start();
                GameStats.SetTutorialComplete(true);
            }
        }
    }

    #region EventListener
    private void Subscribe()
    {
        Unsubscribe();
        ModelManager.AddCheckPointEvent += AddCheckPoint;
        ModelManager.AddCheckPointTimeEvent += AddCheckPointTime;
        ModelManager.AddAddTimePanelEvent += AddAddPanelTime;
        ModelManager.AddEnemyCheckPointEvent += AddEnemyCheckPoint;
        ModelManager.AddScoreEvent += AddScore;
        ModelManager.AddTricksTimeEvent += AddTricksTime;
        ModelManager.WinEvent += Win;
        ModelManager.LoseEvent += Lose;
        ModelManager.RemoveCheckPointTranformEvent += RemoveCheckPointTranform;
        ModelManager.AddCheckPointTranformEvent += AddCheckPointTranform;
        PlayerController.onChangeAnimation += TrickChange;
        ModelManager.GenerateEvent += GenerateMode;
        ModelManager.EndStartGameEvent += EndStartGame;
    }

    private void Unsubscribe()
    {
        ModelManager.AddCheckPointEvent -= AddCheckPoint;
        ModelManager.AddCheckPointTimeEvent -= AddCheckPointTime;
        ModelManager.AddAddTimePanelEvent -= AddAddPanelTime;
        ModelManager.AddEnemyCheckPointEvent -= AddEnemyCheckPoint;
        ModelManager.AddScoreEvent -= AddScore;
        ModelManager.AddTricksTimeEvent -= AddTricksTime;
        ModelManager.WinEvent -= Win;
        ModelManager.LoseEvent -= Lose;
        ModelManager.RemoveCheckPointTranformEvent -= RemoveCheckPointTranform;
        ModelManager.AddCheckPointTranformEvent -= AddCheckPointTranform;
        PlayerController.onChangeAnimation -= TrickChange;
        ModelManager.GenerateEvent -= GenerateMode;
        ModelManager.EndStartGameEvent -= EndStartGame;
    }

    private void EndStartGame() 
    {
        endStart = true;
    }

    private void TrickChange(string player, string prevTrick, string newTrick)
    {
        if (player != "Enemy")
        {
            if (prevTrick != newTrick)
            {
                ModelManager.CallScoreEvent(true);
                ModelManager.CallTricksTimeEvent(true);
            }
            else
            {
                ModelManager.CallScoreEvent(false);
                ModelManager.CallTricksTimeEvent(false);
            }
        }
    }
    #endregion

    #region MiniMapUpdate
    private void StartGenerateLevel()
    {
        checkPoints.Clear();

        for (int i = 0; i < ModelManager.instance.activeCheckPoints().Count; i++)
        {
            MiniMapGenerator miniMapGenerator = new MiniMapGenerator();
            miniMapGenerator.globalPoint = ModelManager.instance.activeCheckPoints()[i];
            miniMapGenerator.localPoint = LocalCheckPoint();

            checkPoints.Add(miniMapGenerator);
        }
        if (ModelManager.instance.EnemyTransform() != null)
        {
            enemyPoint.globalPoint = ModelManager.instance.EnemyTransform();
            enemyPoint.localPoint = LocalEnemyPoint();
        }
    }

    private void RemoveCheckPointTranform(Transform trans)
    {
        for (int i = 0; i < checkPoints.Count; i++)
        {
            if (checkPoints[i].globalPoint == trans)
            {
                miniMapPanelInfo.miniMapPool.DestroyBar(checkPoints[i].localPoint.gameObject);
                checkPoints.RemoveAt(i);
                break;
            }
        }
    }

    private void AddCheckPointTranform(Transform trans)
    {
        MiniMapGenerator miniMapGenerator = new MiniMapGenerator();
        miniMapGenerator.globalPoint = trans;
        miniMapGenerator.localPoint = LocalCheckPoint();
        checkPoints.Add(miniMapGenerator);
    }

    private RectTransform LocalCheckPoint()
    {
        GameObject obj = miniMapPanelInfo.miniMapPool.GetPoolElement(miniMapPanelInfo.targetPointPrefab, 0);
        obj.transform.localScale = Vector3.one;
        return obj.GetComponent<RectTransform>();
    }
    private RectTransform LocalEnemyPoint()
    {
        GameObject obj = miniMapPanelInfo.miniMapPool.GetPoolElement(miniMapPanelInfo.enemyPointPrefab, 1);
        obj.transform.localScale = Vector3.one;
        return obj.GetComponent<RectTransform>();
    }

    private void MiniMapUpdate()
    {
        for (int i = 0; i < checkPoints.Count; i++)
        {
            Vector2 localpoint = RectTransformUtility.WorldToScreenPoint(ModelManager.instance.GetMiniMapCam(), checkPoints[i].globalPoint.position);
            localpoint *= miniMapPanelInfo.coef;
            localpoint += new Vector2(miniMapPanelInfo.character.localPosition.x, miniMapPanelInfo.character.localPosition.y);

            if ((checkPoints[i].globalPoint.position.y - ModelManager.instance.CharacterTransform().position.y) > miniMapPanelInfo.changeHeight)
            {
                checkPoints[i].localPoint.gameObject.GetComponent<Image>().sprite = miniMapPanelInfo.upCheckPoint;
            }
            else if ((checkPoints[i].globalPoint.position.y - ModelManager.instance.CharacterTransform().position.y) < -miniMapPanelInfo.changeHeight)
            {
                checkPoints[i].localPoint.gameObject.GetComponent<Image>().sprite = miniMapPanelInfo.bottomCheckPoint;
            }
            else
            {
                checkPoints[i].localPoint.gameObject.GetComponent<Image>().sprite = miniMapPanelInfo.checkPoint;
            }
            checkPoints[i].localPoint.gameObject.GetComponent<Image>().SetNativeSize();
            if (Vector3.Distance(ModelManager.instance.NearestActiveCheckPoints(ModelManager.instance.CharacterTransform().position), checkPoints[i].globalPoint.position) > 0.1f)
            {
                checkPoints[i].localPoint.gameObject.GetComponent<RectTransform>().sizeDelta = checkPoints[i].localPoint.gameObject.GetComponent<RectTransform>().sizeDelta / 2;
            }
            

            localpoint = new Vector2(Mathf.Clamp(localpoint.x, -miniMapPanelInfo.rect.x, miniMapPanelInfo.rect.x), Mathf.Clamp(localpoint.y, -miniMapPanelInfo.rect.y, miniMapPanelInfo.rect.y));

            checkPoints[i].localPoint.localPosition = localpoint;
        }

        miniMapPanelInfo.minDistance.text = Mathf.RoundToInt(distanceFromNearestCheckpoint()) + "m";

        if (enemyPoint.globalPoint != null)
        {
            Vector2 localpoint = RectTransformUtility.WorldToScreenPoint(ModelManager.instance.GetMiniMapCam(), enemyPoint.globalPoint.position);
            localpoint *= miniMapPanelInfo.coef;
            localpoint += new Vector2(miniMapPanelInfo.character.localPosition.x, miniMapPanelInfo.character.localPosition.y);

            localpoint = new Vector2(Mathf.Clamp(localpoint.x, -miniMapPanelInfo.rect.x, miniMapPanelInfo.rect.x), Mathf.Clamp(localpoint.y, -miniMapPanelInfo.rect.y, miniMapPanelInfo.rect.y));

            enemyPoint.localPoint.localPosition = localpoint;
            enemyPoint.localPoint.localRotation = Quaternion.Euler(0, 0, ModelManager.instance.CharacterTransform().eulerAngles.y - enemyPoint.globalPoint.eulerAngles.y);
        }
    }

    public float distanceFromNearestCheckpoint()
    {
        return Vector3.Distance((ModelManager.instance.NearestActiveCheckPoints(ModelManager.instance.CharacterTransform().position)), ModelManager.instance.CharacterTransform().position);
    }
    #endregion

    #region Mode
    private void ModeReview()
    {
        currentModeSettings = GameInfoParser.instance.modeSettings(GameStats.GetFreeRunMode(), GameStats.GetLocation(), GameStats.GetStage(GameStats.GetLocation()), GameStats.GetLevel(GameStats.GetLocation()));
    }
    private List<GameMusicGenerator> gameMusicGen(GameMode gameMode)
    {
        List<GameMusicGenerator> gameMusicGenerators = new List<GameMusicGenerator>();
        for (int i = 0; i < gameMusic.Count; i++)
        {
            if (gameMusic[i].gameMode == gameMode)
            {
                gameMusicGenerators.Add(gameMusic[i]);
            }
        }
        return gameMusicGenerators;
    }
    #endregion

    #region TimerPanel
    private void TimerReview()
    {
        currentTimerSettings = currentModeSettings.timerSettings;
        timerPanelInfo.timerPanel.SetActive(currentTimerSettings.active);
        if (currentTimerSettings.active)
        {
            currentTime = currentTimerSettings.time;
            TimeSpan timespan = TimeSpan.FromSeconds(currentTime);
            if (timespan.Minutes > 0)
            {
                timerPanelInfo.timerText.text = DeleteSymbol(string.Format("{0:D2}:{1:D2}:{2:D3}", timespan.Minutes, timespan.Seconds, timespan.Milliseconds));
            }
            else
            {
                timerPanelInfo.timerText.text = DeleteSymbol(string.Format("{0:D2}:{1:D3}", timespan.Seconds, timespan.Milliseconds));
            }
        }
        else
        {
            currentTime = float.PositiveInfinity;
        }
    }

    private string DeleteSymbol(string value)
    {
        string editValue = string.Empty;
        for (int i = 0; i < value.Length - 1; i++)
        {
            editValue += value[i];
        }
        return editValue;
    }
    #endregion

    #region ScorePanel
    private void ScoreReview()
    {
        currentScoreSettings = currentModeSettings.scoreSettings;
        scorePanelInfo.scorePanel.SetActive(currentScoreSettings.active);
        if (currentScoreSettings.active)
        {
            currentMultiplyTime = currentScoreSettings.timeForMultiply;
            currentScore = 0;
            scorePanelInfo.scoreText.text = currentScore + "/" + currentScoreSettings.scoreForWin;

            scorePanelInfo.scoreProgress.fillAmount = currentScore / currentScoreSettings.scoreForWin;
        }
    }
    #endregion

    #region CheckPointPanelInfo
    private void CheckPointReview()
    {
        currentCheckPointSettings = currentModeSettings.pointSettings;
        checkPointPanelInfo.checkPointPanel.SetActive(currentCheckPointSettings.active);
        miniMapPanelInfo.miniMap.SetActive(currentCheckPointSettings.active);
        if (currentModeSettings.enemySettings.active)
        {
            checkPointPanelInfo.checkPointPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(-320, checkPointPanelInfo.checkPointPanel.GetComponent<RectTransform>().anchoredPosition.y);
        }
        else
        {
            checkPointPanelInfo.checkPointPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, checkPointPanelInfo.checkPointPanel.GetComponent<RectTransform>().anchoredPosition.y);
        }

        if (currentCheckPointSettings.active)
        {
            currentCheckPoint = 0;
            GameStats.SetPlayerCurrentCheckPoint(currentCheckPoint);
            checkPointPanelInfo.avatar.sprite = GameInfoParser.instance.GetSkinIcon((Characters)GameStats.GetCharacter(), (Skins)GameStats.GetSkin(GameStats.GetCharacter()));
            checkPointPanelInfo.avatar.SetNativeSize();
            checkPointPanelInfo.avatar.gameObject.GetComponent<RectTransform>().sizeDelta = checkPointPanelInfo.avatar.gameObject.GetComponent<RectTransform>().sizeDelta / 4;
            checkPointPanelInfo.checkPointText.text = currentCheckPoint + "/" + currentCheckPointSettings.pointForWin;

            checkPointPanelInfo.checkPointProgress.fillAmount = currentCheckPoint / currentCheckPointSettings.pointForWin;
        }
    }
    #endregion

    #region EnemyPanelInfo
    private void EnemyReview()
    {
        currentEnemySettings = currentModeSettings.enemySettings;
        enemyPanelInfo.checkPointPanel.SetActive(currentEnemySettings.active);
        if (currentCheckPointSettings.active)
        {
            allCheckPoint.text = (currentCheckPointSettings.pointForWin + currentEnemySettings.pointForLose + 1 - currentCheckPoint - currentEnemyCheckPoint).ToString();
            if (currentEnemySettings.active)
            {
                enemyPanelInfo.avatar.sprite = GameInfoParser.instance.GetSkinIcon(currentEnemySettings.character, currentEnemySettings.skin);
                enemyPanelInfo.avatar.SetNativeSize();
                enemyPanelInfo.avatar.gameObject.GetComponent<RectTransform>().sizeDelta = enemyPanelInfo.avatar.gameObject.GetComponent<RectTransform>().sizeDelta / 4;
                currentEnemyCheckPoint = 0;
                GameStats.SetEnemyCurrentCheckPoint(currentEnemyCheckPoint);
                enemyPanelInfo.checkPointText.text = currentEnemyCheckPoint + "/" + currentEnemySettings.pointForLose;

                enemyPanelInfo.checkPointProgress.fillAmount = currentEnemyCheckPoint / currentEnemySettings.pointForLose;
            }
        }
    }
    #endregion

    private void Begin()
    {
        ready = true;
    }

    private void Finish()
    {
        ready = false;
    }

    private void BeginTimer()
    {
        timerReady = true;
    }

    private void FinishTimer()
    {
        timerReady = false;
    }

    public override void OnFixedUpdate()
    {
        base.OnFixedUpdate();
        TimerUpdate();
        ScoreUpdate();
        CheckPointUpdate();
        EnemyUpdate();
        MiniMapUpdate();
        HintTimerUpdate();
    }

    #region UpdatePanel
    private void HintTimerUpdate()
    {
        if (ready)
        {
            hintPanelInfoForRun.currentTimeForHint = Mathf.Min(hintPanelInfoForRun.currentTimeForHint + Time.deltaTime, hintPanelInfoForRun.delay);
            hintPanelInfoForAction.currentTimeForHint = Mathf.Min(hintPanelInfoForAction.currentTimeForHint + Time.deltaTime, hintPanelInfoForAction.delay);
            if (InputManager.GetAxis("Vertical", PlayerID.One) > 0)
            {
                hintPanelInfoForRun.currentTimeForHint = 0f;
            }
            if (InputManager.GetButton("Jump", PlayerID.One) || InputManager.GetButton("Crouch", PlayerID.One))
            {
                hintPanelInfoForAction.currentTimeForHint = 0f;
            }
            if (!selectedTutorial)
            {
                TutorialSettings.instance.ChangeStage(0, !currentScoreSettings.active && hintPanelInfoForRun.currentTimeForHint >= hintPanelInfoForRun.delay, 1, 0);
                TutorialSettings.instance.ChangeStage(3, currentScoreSettings.active && hintPanelInfoForAction.currentTimeForHint >= hintPanelInfoForAction.delay, 1, 0);
            }
        }
    }

    private void TimerUpdate()
    {
        if (ready)
        {
            if (currentTimerSettings.active)
            {
                if (endStart)
                {
                    if (currentModeSettings.locationName == GameMode.ComboRace)
                    {
                        if (InputManager.GetButton("Jump", PlayerID.One) || InputManager.GetButton("Crouch", PlayerID.One))
                        {
                            BeginTimer();
                        }
                    }
                    else
                    {
                        if (InputManager.GetButton("Jump", PlayerID.One) || InputManager.GetButton("Crouch", PlayerID.One) || InputManager.GetAxis("Vertical", PlayerID.One) > 0)
                        {
                            BeginTimer();
                        }
                    }
                }
                if (timerReady)
                {
                    currentTime = Mathf.Max(currentTime - Time.deltaTime, 0);
                    TimeSpan timespan = TimeSpan.FromSeconds(currentTime);
                    if (timespan.Minutes > 0)
                    {
                        timerPanelInfo.timerText.text = DeleteSymbol(string.Format("{0:D2}:{1:D2}:{2:D3}", timespan.Minutes, timespan.Seconds, timespan.Milliseconds));
                    }
                    else
                    {
                        timerPanelInfo.timerText.text = DeleteSymbol(string.Format("{0:D2}:{1:D3}", timespan.Seconds, timespan.Milliseconds));
                    }
                    if (currentTime <= 0)
                    {
                        if (!usedAddTime && GenericSingletonClass<AdsManager>.Instance.IsRewardReady())
                        {
                            usedAddTime = true;
                            PanelManager.instance.OpenCooperativePanel(PanelID.AddTimeScreen);
                        }
                        else
                        {
                            Finish();
                            FinishTimer();
                            ModelManager.CallControlEvent(false);
                            ModelManager.CallLoseEvent();
                        }
                    }
                    timerPanelInfo.timerAnimator.SetFloat("CurrentTime", currentTime);

                    List<GameMusicGenerator> music = gameMusicGen(currentModeSettings.locationName);
                    if (AudioManager.Instance && music.Count > 0 && currentTime <= music[currentMusicID].startValueForLastMusic)
                    {
                        AudioManager.Instance.ApplySnapShot(music[currentMusicID].lastMusicID);
                    }
                }
            }
        }
    }

    private void ScoreUpdate()
    {
        if (currentScoreSettings.active)
        {
            if (ready)
            {
                currentMultiplyTime -= Time.deltaTime * currentMultiplySpeed;
                if (currentMultiplyTime <= 0)
                {
                    currentMultiplyTime = currentScoreSettings.timeForMultiply;
                    currentMultiplySpeed -= 1;
                    currentMultiplySpeed = Mathf.Max(currentMultiplySpeed, 0f);
                }
                scorePanelInfo.multiplyScoreText.text = "x" + currentMultiplySpeed;
                scorePanelInfo.scoreText.text = Mathf.Min(currentScore, currentScoreSettings.scoreForWin) + "/" + currentScoreSettings.scoreForWin;

                if (currentScore >= currentScoreSettings.scoreForWin)
                {
                    currentScore = currentScoreSettings.scoreForWin;
                    if (currentTimerSettings.active)
                    {
                        FinishTimer();
                    }
                    Finish();
                    ModelManager.CallControlEvent(false);
                    if (currentTimerSettings.active)
                    {
                        if (currentTime > GameStats.GetCurrentTimeFromLevel(GameStats.GetLocation(), GameStats.GetStage(GameStats.GetLocation()), GameStats.GetLevel(GameStats.GetLocation())))
                        {
                            GameStats.SetCurrentTimeFromLevel(GameStats.GetLocation(), GameStats.GetStage(GameStats.GetLocation()), GameStats.GetLevel(GameStats.GetLocation()), currentTime);
                        }
                        ModelManager.CallWinEvent(GameInfoParser.instance.starForWinFromTime(currentTime, currentTimerSettings.time));
                    }
                    else
                    {
                        ModelManager.CallWinEvent(GameInfoParser.instance.starForWinFromTime(currentScore, currentScoreSettings.scoreForWin));
                    }
                }
            }

            scorePanelInfo.scoreProgress.fillAmount = Mathf.Lerp(scorePanelInfo.scoreProgress.fillAmount, currentScore / currentScoreSettings.scoreForWin, Time.deltaTime);
        }
    }

    private void CheckPointUpdate()
    {
        if (currentCheckPointSettings.active)
        {
            if (ready && currentCheckPoint >= currentCheckPointSettings.pointForWin)
            {
                currentCheckPoint = currentCheckPointSettings.pointForWin;
                if (currentTimerSettings.active)
                {
                    FinishTimer();
                }
                Finish();
                ModelManager.CallControlEvent(false);
                if (currentTimerSettings.active)
                {
                    if (currentTime > GameStats.GetCurrentTimeFromLevel(GameStats.GetLocation(), GameStats.GetStage(GameStats.GetLocation()), GameStats.GetLevel(GameStats.GetLocation())))
                    {
                        GameStats.SetCurrentTimeFromLevel(GameStats.GetLocation(), GameStats.GetStage(GameStats.GetLocation()), GameStats.GetLevel(GameStats.GetLocation()), currentTime);
                    }
                    ModelManager.CallWinEvent(GameInfoParser.instance.starForWinFromTime(currentTime, currentTimerSettings.time));
                }
                else if (currentEnemySettings.active)
                {
                    if(currentCheckPoint - currentEnemyCheckPoint > GameStats.GetCurrentDifferenceFromLevel(GameStats.GetLocation(), GameStats.GetStage(GameStats.GetLocation()), GameStats.GetLevel(GameStats.GetLocation())))
                    {
                        GameStats.SetCurrentDifferenceFromLevel(GameStats.GetLocation(), GameStats.GetStage(GameStats.GetLocation()), GameStats.GetLevel(GameStats.GetLocation()), currentCheckPoint - currentEnemyCheckPoint);
                    }
                    ModelManager.CallWinEvent(GameInfoParser.instance.starForWinFromEnemy(currentCheckPoint, currentEnemyCheckPoint));
                }
                else
                {
                    ModelManager.CallWinEvent(GameInfoParser.instance.starForWinFromCheckPoint(currentCheckPoint, currentCheckPointSettings.pointForWin));
                }
            }
            checkPointPanelInfo.checkPointProgress.fillAmount = Mathf.Lerp(checkPointPanelInfo.checkPointProgress.fillAmount, currentCheckPoint / currentCheckPointSettings.pointForWin, Time.deltaTime);
        }
    }

    private void EnemyUpdate()
    {
        if (currentCheckPointSettings.active)
        {
            if (ready)
            {
                if (currentEnemySettings.active)
                {
                    if (currentEnemyCheckPoint >= currentEnemySettings.pointForLose)
                    {
                        currentEnemyCheckPoint = currentEnemySettings.pointForLose;
                        if (currentTimerSettings.active)
                        {
                            FinishTimer();
                        }
                        Finish();
                        ModelManager.CallControlEvent(false);

                        ModelManager.CallLoseEvent();
                    }
                }
            }
            enemyPanelInfo.checkPointProgress.fillAmount = Mathf.Lerp(enemyPanelInfo.checkPointProgress.fillAmount, currentEnemyCheckPoint / currentEnemySettings.pointForLose, Time.deltaTime);
        }
    }
    #endregion

    #region UpdateCurrentValue
    private void AddScore(bool successTricks)
    {
        if (currentScoreSettings.active)
        {
            if (successTricks)
            {
                currentMultiplyTime = currentScoreSettings.timeForMultiply;
                currentMultiplySpeed += 1;
            }
            currentScore += Mathf.RoundToInt(currentMultiplySpeed * currentScoreSettings.scoreForAdded * tricksBonus);
            for (int i = 0; i < scorePanelInfo.addScoreText.Length; i++)
            {
                scorePanelInfo.addScoreText[i].text = "+" + Mathf.RoundToInt(currentMultiplySpeed * currentScoreSettings.scoreForAdded * tricksBonus);
            }
            scorePanelInfo.scoreAnimator.SetTrigger("Active");

            if (successTricks)
            {
                comboObject = scorePanelInfo.comboTextInfo.comboPool.GetPoolElement(scorePanelInfo.comboTextInfo.prefab);
                comboObject.GetComponent<Animator>().SetTrigger("Active");
                comboObject.GetComponent<Text>().text = Localizator.Localize("[Combo]") + " x" + currentMultiplySpeed;
                scorePanelInfo.comboTextInfo.comboPool.DestroyBar(comboObject, scorePanelInfo.comboTextInfo.time);
            }
            scoreObject = scorePanelInfo.scoreTextInfo.comboPool.GetPoolElement(scorePanelInfo.scoreTextInfo.prefab);
            scoreObject.GetComponent<Animator>().SetTrigger("Active");
            scoreObject.GetComponent<Text>().text = "+" + Mathf.RoundToInt(currentMultiplySpeed * currentScoreSettings.scoreForAdded * tricksBonus);
            scorePanelInfo.scoreTextInfo.comboPool.DestroyBar(scoreObject, scorePanelInfo.scoreTextInfo.time);

            if (currentScore >= 100)
            {
                comboRaceHint.SetActive(false);
            }
        }
    }

    private void AddCheckPointTime()
    {
        if (currentTimerSettings.active)
        {
            if (currentTimerSettings.addTimeFromCheckpoint > 0)
            {
                currentTime += currentTimerSettings.addTimeFromCheckpoint;
                timerPanelInfo.addTimerText.text = "+" + currentTimerSettings.addTimeFromCheckpoint + " sec";
                timerPanelInfo.timerAnimator.SetTrigger("Active");
            }
        }
    }

    private void AddAddPanelTime()
    {
        if (currentTimerSettings.active)
        {
            if (currentTimerSettings.addTimeFromAddTimePanel > 0)
            {
                currentTime += currentTimerSettings.addTimeFromAddTimePanel;
                timerPanelInfo.addTimerText.text = "+" + currentTimerSettings.addTimeFromAddTimePanel + " sec";
                timerPanelInfo.timerAnimator.SetTrigger("Active");
            }
        }
    }

    private void AddTricksTime(bool tricksSuccess)
    {
        if (currentTimerSettings.active)
        {
            if (timeBonus > 0)
            {
                currentTime += timeBonus;
                timerPanelInfo.addTimerText.text = "+" + timeBonus.ToString("f2") + " sec";
                timerPanelInfo.timerAnimator.SetTrigger("Active");
            }
        }
    }

    private void AddCheckPoint()
    {
        if (currentCheckPointSettings.active)
        {
            allCheckPoint.text = (currentCheckPointSettings.pointForWin + currentEnemySettings.pointForLose + 1 - currentCheckPoint - currentEnemyCheckPoint).ToString();

            checkPointAnimator.SetTrigger("Active");
            currentCheckPoint += 1;
            GameStats.SetPlayerCurrentCheckPoint(currentCheckPoint);
            for (int i = 0; i < checkPointPanelInfo.addCheckPointText.Length; i++)
            {
                checkPointPanelInfo.addCheckPointText[i].text = "+1";
            }
            checkPointPanelInfo.checkPointText.text = currentCheckPoint + "/" + currentCheckPointSettings.pointForWin;
            checkPointPanelInfo.checkPointAnimator.SetTrigger("Active");

            if (Math.Abs(currentCheckPointSettings.pointForWin - currentCheckPoint - 1) < 0.01)
            {
                roundText.text = Localizator.Localize("[LastCheckPoint]");
                roundAnimator.SetTrigger("Active");

                if (AudioManager.Instance)
                {
                    AudioManager.Instance.Play(lastCheckPoint);
                }
            }
            checkPointRunHint.SetActive(false);
        }
    }

    private void AddEnemyCheckPoint()
    {
        if (currentEnemySettings.active)
        {
            if (currentCheckPointSettings.active)
            {
                allCheckPoint.text = (currentCheckPointSettings.pointForWin + currentEnemySettings.pointForLose + 1 - currentCheckPoint - currentEnemyCheckPoint).ToString();

                currentEnemyCheckPoint += 1;
                GameStats.SetEnemyCurrentCheckPoint(currentEnemyCheckPoint);
                for (int i = 0; i < enemyPanelInfo.addCheckPointText.Length; i++)
                {
                    enemyPanelInfo.addCheckPointText[i].text = "+1";
                }
                enemyPanelInfo.checkPointText.text = currentEnemyCheckPoint + "/" + currentEnemySettings.pointForLose;
                enemyPanelInfo.checkPointAnimator.SetTrigger("Active");
            }
        }
    }

    private void Win(int star)
    {
        if (AudioManager.Instance)
        {
            AudioManager.Instance.PlayRandom(GameInfoParser.instance.GetCharacter()[GameStats.GetCharacter()].positivePhrase);
        }
        Finish();
        FinishTimer();

        GameInfoParser.instance.SetCurrentWin(true);
        GameInfoParser.instance.SetCurrentStar(star);

        if (selectedTutorial)
        {
            if (currentCheckPointSettings.active)
            {
                Analytics.TutorialEnd("Win", star.ToString(), currentCheckPoint + "/" + currentCheckPointSettings.pointForWin);
            }
            if (currentScoreSettings.active)
            {
                Analytics.TutorialEnd("Win", star.ToString(), currentScore + "/" + currentScoreSettings.scoreForWin);
            }
            GameStats.SetTutorialComplete(true);
        }
        else
        {
            if (currentCheckPointSettings.active)
            {
                Analytics.Level_End("Win", star.ToString(), currentCheckPoint + "/" + currentCheckPointSettings.pointForWin);
            }
            if (currentScoreSettings.active)
            {
                Analytics.Level_End("Win", star.ToString(), currentScore + "/" + currentScoreSettings.scoreForWin);
            }
        }

        StartCoroutine(ActivateResultPanel(2f));
    }

    private void Lose()
    {
        if (AudioManager.Instance)
        {
            AudioManager.Instance.PlayRandom(GameInfoParser.instance.GetCharacter()[GameStats.GetCharacter()].negativePhrase);
        }
        Finish();
        FinishTimer();

        GameInfoParser.instance.SetCurrentWin(false);
        GameInfoParser.instance.SetCurrentStar(0);

        if (selectedTutorial)
        {
            if (currentCheckPointSettings.active)
            {
                Analytics.TutorialEnd("Lose", "0", currentCheckPoint + "/" + currentCheckPointSettings.pointForWin);
            }
            if (currentScoreSettings.active)
            {
                Analytics.TutorialEnd("Lose", "0", currentScore + "/" + currentScoreSettings.scoreForWin);
            }
            GameStats.SetTutorialComplete(true);
        }
        else
        {
            if (currentCheckPointSettings.active)
            {
                Analytics.Level_End("Lose", "0", currentCheckPoint + "/" + currentCheckPointSettings.pointForWin);
            }
            if (currentScoreSettings.active)
            {
                Analytics.Level_End("Lose", "0", currentScore + "/" + currentScoreSettings.scoreForWin);
            }
        }

        StartCoroutine(ActivateResultPanel(2f));
    }
    #endregion

    public void OpenPauseScreen()
    {
        PlayTap();
        Time.timeScale = 0;
        PanelManager.instance.OpenCooperativePanel(PanelID.PauseScreen);
    }

    private IEnumerator ActivateResultPanel(float delay)
    {
        yield return new WaitForSecondsRealtime(delay);
        if (PanelManager.instance != null)
        {
            PanelManager.instance.OpenCooperativePanel(PanelID.ResultScreen);
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus && ready && !PanelManager.instance.containPanelID(PanelID.ResultScreen))
        {
            OpenPauseScreen();
        }
    }
}
