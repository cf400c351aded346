using UnityEngine;
using UnityEngine.UI;
public class UpgradePanel : MonoBehaviour {
#region Instance
  public static UpgradePanel instance;
#endregion
#region Variables
  public enum StateUpgradePanel{
    View,
    Upgrade
  };
  public enum StateScene{
    Menu,
    Game
  };

#region Buttons
    [Header("Butttons")]
    public GameObject buttonClose;
    public GameObject buttonUpgrade;
    public GameObject buttonCancel;
    public GameObject buttonApply;
#endregion

#region Sliders
  [Header ("Slider")]
  public Image slider;
#endregion

#region Text
  [Header ("Labels")]
  public Text labelLevel;
  public Text labelExperiencePoint;
  public Text labelExperience;
#endregion

#region Colors
  [Header ("Colors points")]
  public Color green;
  public Color greenAlpha;
#endregion
#region Maximum cost of a point
  [Header ("Max points in upgrade panel")]
  public int maxPoints;
#endregion
#region States
  StateUpgradePanel state;
  StateScene stateScene;
#endregion

#region Gameobjects
  GameObject player;
#endregion

#region Numbers link data base
  int persIndex;
  int currentLevel;
  int currentExperiencePoint;
  int experiencePointForInapp;
  int spentExperiencePointForInapp;
#endregion

#region Points
  public int currentPoint_SpeedRun;
  public int currentPoint_SpeedRotation;
  public int currentPoint_FallHeight;
  public int currentPoint_Score;
  public int currentPoint_Tricks;
#endregion

#region Upgrade experience for level up
  float coefficientLevelUp;
#endregion
  private UITweener tweenScalePanel;
public Image imageForTweenAlphaPoints;
#endregion
#region Event
  public static event CloseUpgradePanelEvent CloseUpgradePanelCheck = delegate {};
  public delegate void CloseUpgradePanelEvent ();

  public static event ViewPointsEvent ViewPointsCheck = delegate {};
  public delegate void ViewPointsEvent();
#endregion

#region Awake, OnEnable, OnDisable
  void Awake () {
    // Seeding runs before OnEnable reads any skill values.
    InitstartSkills ();
    instance = this;
    CloseButtons (0);
    tweenScalePanel = GetComponent<UITweener> ();
  }

  void InitstartSkills () {

    // Character 0 gets its default skills seeded only when the build parameter payment is "pro".
    // Defaults are written only for missing keys, so saved progress is never overwritten.
    if (AMConfigsParser.AMBuildParamsInside.payment == "pro") {
      if (!PlayerPrefsHelper.HasKey ("tempCurrentSpeedRun_Character0")) {
        PlayerPrefsHelper.SetInt ("tempCurrentSpeedRun_Character0", 2);
      }
      if (!PlayerPrefsHelper.HasKey ("tempCurrentSpeedRotation_Character0")) {
        PlayerPrefsHelper.SetInt ("tempCurrentSpeedRotation_Character0", 0);
      }
      if (!PlayerPrefsHelper.HasKey ("tempCurrentFallHeight_Character0")) {
        PlayerPrefsHelper.SetInt ("tempCurrentFallHeight_Character0", 2);
      }
      if (!PlayerPrefsHelper.HasKey ("tempCurrentScorePoints_Character0")) {
        PlayerPrefsHelper.SetInt ("tempCurrentScorePoints_Character0", 2);
      }
      if (!PlayerPrefsHelper.HasKey ("tempCurrentTricks_Character0")) {
        PlayerPrefsHelper.SetInt ("tempCurrentTricks_Character0", 2);
      }
    }


    if (!PlayerPrefsHelper.HasKey ("tempCurrentSpeedRun_Character1")) {
      PlayerPrefsHelper.SetInt ("tempCurrentSpeedRun_Character1", 2);
    }
    if (!PlayerPrefsHelper.HasKey ("tempCurrentSpeedRotation_Character1")) {
      PlayerPrefsHelper.SetInt ("tempCurrentSpeedRotation_Character1", 0);
    }
    if (!PlayerPrefsHelper.HasKey ("tempCurrentFallHeight_Character1")) {
      PlayerPrefsHelper.SetInt ("tempCurrentFallHeight_Character1", 0);
    }
    if (!PlayerPrefsHelper.HasKey ("tempCurrentScorePoints_Character1")) {
      PlayerPrefsHelper.SetInt ("tempCurrentScorePoints_Character1", 3);
    }
    if (!PlayerPrefsHelper.HasKey ("tempCurrentTricks_Character1")) {
      PlayerPrefsHelper.SetInt ("tempCurrentTricks_Character1", 2);
    }
    if (!PlayerPrefsHelper.HasKey ("tempCurrentSpeedRun_Character2")) {
      PlayerPrefsHelper.SetInt ("tempCurrentSpeedRun_Character2", 3);
    }
    if (!PlayerPrefsHelper.HasKey ("tempCurrentSpeedRotation_Character2")) {
      PlayerPrefsHelper.SetInt ("tempCurrentSpeedRotation_Character2", 0);
    }
    if (!PlayerPrefsHelper.HasKey ("tempCurrentFallHeight_Character2")) {
      PlayerPrefsHelper.SetInt ("tempCurrentFallHeight_Character2", 2);
    }
    if (!PlayerPrefsHelper.HasKey ("tempCurrentScorePoints_Character2")) {
      PlayerPrefsHelper.SetInt ("tempCurrentScorePoints_Character2", 1);
    }
    if (!PlayerPrefsHelper.HasKey ("tempCurrentTricks_Character2")) {
      PlayerPrefsHelper.SetInt ("tempCurrentTricks_Character2", 1);
    }
    if (!PlayerPrefsHelper.HasKey ("tempCurrentSpeedRun_Character3")) {
      PlayerPrefsHelper.SetInt ("tempCurrentSpeedRun_Character3", 1);
    }
    if (!PlayerPrefsHelper.HasKey ("tempCurrentSpeedRotation_Character3")) {
      PlayerPrefsHelper.SetInt ("tempCurrentSpeedRotation_Character3", 0);
    }
    if (!PlayerPrefsHelper.HasKey ("tempCurrentFallHeight_Character3")) {
      PlayerPrefsHelper.SetInt ("tempCurrentFallHeight_Character3", 2);
    }
    if (!PlayerPrefsHelper.HasKey ("tempCurrentScorePoints_Character3")) {
      PlayerPrefsHelper.SetInt ("tempCurrentScorePoints_Character3", 0);
    }
    if (!PlayerPrefsHelper.HasKey ("tempCurrentTricks_Character3")) {
      PlayerPrefsHelper.SetInt ("tempCurrentTricks_Character3", 4);
    }
    if (!PlayerPrefsHelper.HasKey ("tempCurrentSpeedRun_Character4")) {
      PlayerPrefsHelper.SetInt ("tempCurrentSpeedRun_Character4", 2);
    }
    if (!PlayerPrefsHelper.HasKey ("tempCurrentSpeedRotation_Character4")) {
      PlayerPrefsHelper.SetInt ("tempCurrentSpeedRotation_Character4", 0);
    }
    if (!PlayerPrefsHelper.HasKey ("tempCurrentFallHeight_Character4")) {
      PlayerPrefsHelper.SetInt ("tempCurrentFallHeight_Character4", 3);
    }
    if (!PlayerPrefsHelper.HasKey ("tempCurrentScorePoints_Character4")) {
      PlayerPrefsHelper.SetInt ("tempCurrentScorePoints_Character4", 3);
    }
    if (!PlayerPrefsHelper.HasKey ("tempCurrentTricks_Character4")) {
      PlayerPrefsHelper.SetInt ("tempCurrentTricks_Character4", 2);
    }
  }

  void OnEnable () {
    Subscribe ();
    InitStateScene ();
    InitState ();
    CloseButtons (0);
    // Order matters: scene type must be known before state and buttons, because both depend on
    // whether the scene is Menu or Game.
    AllInit (PlayerPrefsHelper.GetInt ("ChosenCharacter", 0));
  }

  void AllInit (int _currentPlayer) {
    Init (_currentPlayer);
    ViewAllLabels ();
    InitButtons ();
  }

  /// <summary>
  /// Static events hold references to this object, so every handler added in Subscribe must be
  /// removed here.
  /// </summary>
  void OnDisable () {
    UnSubscribe ();
  }
  void ActiveTweenScale (int empty) {
    tweenScalePanel.enabled = true;
    tweenScalePanel.ResetToBeginning ();
  }

  void Subscribe () {
    PointsExperience.UpgradePanelClick += CheckClickUpgradePanel;

    WinPanel.LevelUpCheck += Init;
    WinPanel.LevelUpCheck += ViewAllLabels;

    // On character change the handlers run in subscription order: pending points are refunded for
    // the old character before Init loads the new one's balances, and the panel ends in View
    // state.
    CharacterChange.NewCharacterCheck += ButtonCancelClick;
    CharacterChange.NewCharacterCheck += CloseButtons;
    CharacterChange.NewCharacterCheck += AllInit;
    CharacterChange.NewCharacterCheck += ActiveTweenScale;
    CharacterChange.NewCharacterCheck += OnViewState;

    ButtonInapp.BuyExperiencePointCheck += ViewExperiencePointForInapp;

    CharacterChooseExp.OpenCharacter += InitButtons;
  }

  void UnSubscribe () {
    PointsExperience.UpgradePanelClick -= CheckClickUpgradePanel;

    WinPanel.LevelUpCheck -= Init;
    WinPanel.LevelUpCheck -= ViewAllLabels;

    CharacterChange.NewCharacterCheck -= ButtonCancelClick;
    CharacterChange.NewCharacterCheck -= CloseButtons;
    CharacterChange.NewCharacterCheck -= AllInit;
    CharacterChange.NewCharacterCheck -= ActiveTweenScale;
    CharacterChange.NewCharacterCheck -= OnViewState;

    ButtonInapp.BuyExperiencePointCheck -= ViewExperiencePointForInapp;

    CharacterChooseExp.OpenCharacter -= InitButtons;
  }
#endregion


#region View State
  void OnViewState (int empty) {
    state = StateUpgradePanel.View;
  }
#endregion
#region Initialization
  /// <summary>
  /// Loads balances for character _current; also assigned to the level-up event, which reloads the
  /// chosen character through the overload below.
  /// </summary>
  void Init (int _current) { // Инициализация из CharacterChange/новый персонаж
    if (stateScene == StateScene.Game) {
      // The player object is looked up only in the game scene; in the menu it keeps its previous
      // value.
      player = GameObject.FindWithTag ("Player");
    }
// Цвета цыфр очков в полоске
    imageForTweenAlphaPoints.GetComponent<TweenColorCanvas> ().@from = green;
    imageForTweenAlphaPoints.GetComponent<TweenColorCanvas> ().to = greenAlpha;
    persIndex = _current;
    currentLevel = PlayerPrefsHelper.GetInt ("tempCurrentLevel_Character" + persIndex, 0);
    currentExperiencePoint = PlayerPrefsHelper.GetInt ("PointsExperience_Character" + persIndex, 0);
    experiencePointForInapp = PlayerPrefsHelper.GetInt ("ExperiencePointForInapp", 0);
    coefficientLevelUp = PlayerPrefsHelper.GetFloat ("CoefficientLevelUp");
  }

  void Init () {
    if (stateScene == StateScene.Game) {
      player = GameObject.FindWithTag ("Player");
    }
    imageForTweenAlphaPoints.GetComponent<TweenColorCanvas> ().@from = green;
    imageForTweenAlphaPoints.GetComponent<TweenColorCanvas> ().to = greenAlpha;
    persIndex = PlayerPrefsHelper.GetInt ("ChosenCharacter", 0);
    currentLevel = PlayerPrefsHelper.GetInt ("tempCurrentLevel_Character" + persIndex, 0);
    currentExperiencePoint = PlayerPrefsHelper.GetInt ("PointsExperience_Character" + persIndex, 0);
    experiencePointForInapp = PlayerPrefsHelper.GetInt ("ExperiencePointForInapp",0);
    coefficientLevelUp = PlayerPrefsHelper.GetFloat ("CoefficientLevelUp");
  }

  void InitStateScene () {
    // If both singletons exist, the Menu check runs last and wins.
    if (FREERUN_GAME.instance) {
      stateScene = StateScene.Game;
    }
    if (CanvasController.instance) {
      stateScene = StateScene.Menu;
    }
  }

  void CloseButtons (int empty) {
    buttonClose.SetActive (false);
    buttonUpgrade.SetActive (false);
    buttonCancel.SetActive (false);
    buttonApply.SetActive (false);
  }

  void InitState () {
    if (stateScene == StateScene.Game) {
      // In play the panel opens straight into Upgrade; in the menu the Upgrade button must be
      // pressed first.
      state = StateUpgradePanel.Upgrade;
    }
    if (stateScene == StateScene.Menu) {
      state = StateUpgradePanel.View;
    }
  }

  void InitButtons () {
    if (stateScene == StateScene.Game) {
      ViewButtons (buttonClose);
    }
    if (stateScene == StateScene.Menu) {
      // In the menu Upgrade shows only when the character is bought and at least one free or
      // purchased point exists.
      if (currentExperiencePoint+experiencePointForInapp > 0 && PlayerPrefsHelper.GetInt ("Character" + persIndex + "Bought", 0) > 0) { // Если очков>0  и куплен перс, то показываем кнопку Upgrade
        ViewButtons (buttonUpgrade);
      }
    }
  }

  void ViewExperiencePointForInapp () {
    experiencePointForInapp = PlayerPrefsHelper.GetInt ("ExperiencePointForInapp", 0);
    labelExperiencePoint.text = Localizator.Localize ("[parkour_skillpts] ") + currentExperiencePoint + " + " + experiencePointForInapp;
    InitButtons ();
  }

  void ViewAllLabels () {
    labelLevel.text = Localizator.Localize ("[Level] ") + " " + (currentLevel+1).ToString ();
    if (experiencePointForInapp == 0) {
      labelExperiencePoint.text = Localizator.Localize ("[parkour_skillpts] ") + currentExperiencePoint;
    }
    else {
      labelExperiencePoint.text = Localizator.Localize ("[parkour_skillpts] ") + currentExperiencePoint + " + " + experiencePointForInapp;
    }
    // At or above the saved max level the bar is full. Below it, the target is
    // ExperienceForNextLevel times the coefficient times the next level number; example 100, 1.5,
    // level index 1 gives target 300, and 150 experience fills half.
    if (currentLevel >= PlayerPrefsHelper.GetInt ("MaxLevel", 0)) {
      labelExperience.text = Localizator.Localize ("[max_lvl]");
      slider.fillAmount = 1;
    }
    else {
      // The division is float because coefficientLevelUp is a float; a zero target makes the
      // result non-finite.
      slider.fillAmount = PlayerPrefsHelper.GetInt ("tempCurrentExperience_Character" + persIndex, 0)/(PlayerPrefsHelper.GetInt ("ExperienceForNextLevel", 0) * coefficientLevelUp * (currentLevel+1));
      labelExperience.text = PlayerPrefsHelper.GetInt ("tempCurrentExperience_Character" + persIndex, 0).ToString () + "/" + ((int)(PlayerPrefsHelper.GetInt ("ExperienceForNextLevel", 0) * coefficientLevelUp * (currentLevel+1))).ToString ();
    }
  }
#endregion
#region Button Click
  /// <summary>
  /// The int parameter lets this be subscribed to the character change event; the value is ignored.
  /// </summary>
  public void ButtonCancelClick(int empty) {   // button - CancelClick (CharacterCahange.cs)
    if (SoundPlayer.Instance != null) {
      SoundPlayer.Instance.PlayClick ();
    }
    ClearUpgradePoints (); // Сброс текущих поинтов
    // In the menu Cancel does not touch the buttons here; the character change handlers that
    // follow do.
    if (stateScene == StateScene.Game) {
      ViewButtons (buttonClose); // Показ кнопки закрыть по прогрессу
      HideButtons (buttonApply);// Скрытие кнопки Apply
      HideButtons (buttonCancel); // Скрытие кнопки Cancel
    }
    ViewPointsCheck ();
  }

  void ClearUpgradePoints () {     // Обнуление поинтов при отмене во время апгрейда
    // Refund on cancel: every pending skill point goes back to free points minus the ones paid
    // from the purchased pool, which return to the purchased pool next. Example: free 1, pending 3
    // with 2 purchased spent gives free 2 and purchased +2.
    currentExperiencePoint = currentExperiencePoint + currentPoint_SpeedRun + currentPoint_SpeedRotation + currentPoint_FallHeight + currentPoint_Score + currentPoint_Tricks - spentExperiencePointForInapp; // Возврат очков с ветвления поинтов/пока нет прокачки вращения + spentExperiencePointForInapp в список очередной опыт
    experiencePointForInapp = experiencePointForInapp + spentExperiencePointForInapp; // Возврат очков инаппа со ветвления поинтов в список очередной инапп
    spentExperiencePointForInapp = 0; // Обнуление потраченных на прокачку очков инаппа
    currentPoint_SpeedRun = 0; // Объявдение нулем 
    currentPoint_SpeedRotation = 0; // очков в ветвленнии 
    currentPoint_FallHeight = 0;    // для дальнешигю пользования
    currentPoint_Score = 0;         // после логики с очками, при переходе по скилам 
    currentPoint_Tricks = 0;        // и смены скина
    // The purchased count is shown after a plus only when non-zero.
    if (experiencePointForInapp == 0) {
      labelExperiencePoint.text = Localizator.Localize ("[parkour_skillpts] ") + currentExperiencePoint;  // Показать лэйбл отмена
    } else {
      labelExperiencePoint.text = Localizator.Localize ("[parkour_skillpts] ") + currentExperiencePoint + " + " + experiencePointForInapp;  // Показать лэйбл отмена
    }
  }


  public void ButtonApplyClick () {   // Button - ApplyClick
    if (SoundPlayer.Instance != null) {
      SoundPlayer.Instance.PlayClick ();
    }
    if (stateScene == StateScene.Game) {
      HideButtons (buttonApply);
      HideButtons (buttonCancel);
      ViewButtons (buttonClose);
    }
    if (stateScene == StateScene.Menu) {
      HideButtons (buttonApply);
      HideButtons (buttonCancel);
      // In the menu, Upgrade reappears only while any free or purchased point is left; the panel
      // returns to View.
      if (currentExperiencePoint+experiencePointForInapp > 0) { // Если очков>0, то показываем кнопку Upgrade
        ViewButtons (buttonUpgrade);
      }
      state = StateUpgradePanel.View;
    }
// Сохранять в PP поинты при применении
    PlayerPrefsHelper.SetInt ("tempCurrentSpeedRun_Character" + persIndex, PlayerPrefsHelper.GetInt ("tempCurrentSpeedRun_Character" + persIndex, 0) + currentPoint_SpeedRun);
    PlayerPrefsHelper.SetInt ("tempCurrentSpeedRotation_Character" + persIndex, 0);
    PlayerPrefsHelper.SetInt ("tempCurrentFallHeight_Character" + persIndex, PlayerPrefsHelper.GetInt ("tempCurrentFallHeight_Character" + persIndex, 0) + currentPoint_FallHeight);
    PlayerPrefsHelper.SetInt ("tempCurrentScorePoints_Character" + persIndex, PlayerPrefsHelper.GetInt ("tempCurrentScorePoints_Character" + persIndex, 0) + currentPoint_Score);
    PlayerPrefsHelper.SetInt ("tempCurrentTricks_Character" + persIndex, PlayerPrefsHelper.GetInt ("tempCurrentTricks_Character" + persIndex, 0) + currentPoint_Tricks);
    // Pending counters and purchased spending reset after saving so a later Cancel refunds nothing
    // already applied.
    currentPoint_SpeedRun = 0;
    currentPoint_SpeedRotation = 0;
    currentPoint_FallHeight = 0;
    currentPoint_Score = 0;
    currentPoint_Tricks = 0;
    spentExperiencePointForInapp = 0;
    // Both balances persist only on Apply; until then clicks and Cancel change only fields, so
    // disabling the panel without applying drops unsaved spending on the next OnEnable reload.
    PlayerPrefsHelper.SetInt ("ExperiencePointForInapp", experiencePointForInapp);
    PlayerPrefsHelper.SetInt ("PointsExperience_Character" + persIndex, currentExperiencePoint);
  }

  public void ButtonCloseClick () {   // Button - CloseClick
    if (SoundPlayer.Instance != null) {
      SoundPlayer.Instance.PlayClick ();
    }
    CloseUpgradePanelCheck ();
  }

  public void ButtonUpgradeClick () {    // Button - UpgradeClick
    if (SoundPlayer.Instance != null) {
      SoundPlayer.Instance.PlayClick ();
    }
    state = StateUpgradePanel.Upgrade;
    // 0 is passed as the saved level so only the point balances decide whether Apply and Cancel
    // appear.
    ViewApplyAndCancel (0);
  }
#endregion
#region View Buttons
  /// <summary>
  /// The object is activated after the tween is reset so the scale animation starts from zero.
  /// </summary>
  void ViewButtons (GameObject _button) {  // Показ кнопок с анимацией
    _button.GetComponent<TweenScale> ().@from = Vector3.zero;
    _button.GetComponent<TweenScale> ().to = Vector3.one;
    _button.GetComponent<TweenScale> ().ResetToBeginning ();
    _button.GetComponent<TweenScale> ().enabled = true;
    _button.SetActive (true);
  }

  void HideButtons (GameObject _button) { // Исчезание кнопок с анимацией
    _button.GetComponent<TweenScale> ().@from = Vector3.one;
    _button.GetComponent<TweenScale> ().to = Vector3.zero;
    _button.GetComponent<TweenScale> ().ResetToBeginning ();
    _button.GetComponent<TweenScale> ().enabled = true;
    // The object deactivates at once, so the shrink animation does not show.
    _button.SetActive (false);
  }
#endregion

#region Полоска цыфр
  void CheckClickUpgradePanel (PointsExperience.StateParameter _state) { // Нажатие на цифру
    // Clicks on the skill strip act only in the Upgrade state; in View state only the fail sound
    // plays and no balance changes.
    if (state == StateUpgradePanel.Upgrade) {
      if (SoundPlayer.Instance != null) {
        SoundPlayer.Instance.PlayClick ();
      }
      // Spending always takes a free point first; if that drives the free count below zero while
      // purchased points remain, the free count is put back to zero and one purchased point is
      // taken instead, recorded in spentExperiencePointForInapp so Cancel can return it to the
      // purchased pool.
      if (currentExperiencePoint >= 0 && experiencePointForInapp >= 0) { // Если очки есть
        currentExperiencePoint--; // То отнимаем цену поинта через ветвления
        // Example: free 0, purchased 3. The decrement makes free -1, so free returns to 0,
        // purchased drops to 2 and spent rises to 1.
        if (currentExperiencePoint < 0 && experiencePointForInapp > 0) {                     // Если очков меньше 0 а инаппы есть
          currentExperiencePoint = 0;
          if (experiencePointForInapp > 0) {
            experiencePointForInapp--;        // То отнимаем таковой 
            spentExperiencePointForInapp++;   // И запоминаем первоначальный/вычитаем из счетчика 
          }
        }
        switch (_state) {                      // И даем очки выбранному ветвлению кроме - Очков в ветвлении
        case PointsExperience.StateParameter.SpeedRun:
          // A point is granted only while both balances are non-negative and the saved level plus
          // pending points stays below maxPoints; otherwise the refund branch runs and this
          // skill's pending points become 0.
          if (currentExperiencePoint >= 0
              && experiencePointForInapp >= 0
              && PlayerPrefsHelper.GetInt ("tempCurrentSpeedRun_Character" + persIndex, 0) + currentPoint_SpeedRun < maxPoints
              ) {
            currentPoint_SpeedRun++;  // то прибавляем 
          } // Если нет, то
          else {
            if (spentExperiencePointForInapp > 0) {                                                     // Проверяем остаток инаппа
              // Reached when the point cannot be granted, because the skill is at maxPoints or the
              // balance went negative. Pending points on this skill are refunded, purchased ones
              // first, together with the point just taken by this click.
              int inappSurplus = spentExperiencePointForInapp - currentPoint_SpeedRun;                           // Если есть и его хватит на конвертацию назад
              if (inappSurplus >= 0) {                                                                           // TO
                // With enough spent purchased points to cover the pending ones, they go back to
                // the purchased pool. The point just taken returns to free if free went negative,
                // otherwise to purchased.
                experiencePointForInapp += currentPoint_SpeedRun;                                       // Конвертируем прокачку в инапп
                spentExperiencePointForInapp -= currentPoint_SpeedRun;                                  // Отнимаем потраченный инапп
                if (currentExperiencePoint < 0) {
                  currentExperiencePoint++;
                } else {
                  experiencePointForInapp++;
                }
              } else {                                                                                  // Если не хватает то
                // With fewer spent purchased points than pending ones, all spent purchased points
                // return to the purchased pool and the shortfall plus the click's own point return
                // to free. Example: spent 1, pending 3 gives inappSurplus -2, so purchased +1 and free +3.
                experiencePointForInapp += spentExperiencePointForInapp;                                // Конвертируем весь остаток в инапп и возвращаем в базу                               
                spentExperiencePointForInapp = 0;               // Обнуляем потраченные инаппы               // То что не хватило возвращаем назад 
                currentExperiencePoint += Mathf.Abs (inappSurplus) + 1;  // За вычетам бесплатного поинта который 
              }                                                 // Отдаем в прокачку
            } else {                                            // Если прокачка полностью конверировалась из конвертацию пойнтов
              // Without any purchased spending, every pending point plus the click's own point
              // returns to free. Example: free 0 after decrement, pending 2 makes free 3 and the
              // skill's pending count 0.
              currentExperiencePoint += currentPoint_SpeedRun + 1;                 // Возвращаем  пойнты с ветвления
            }                                                                      // В базу с +1 за потраченный бесплатный пойнт 
            currentPoint_SpeedRun = 0; // Обнуляем point ветвления                  // который тратится на лишние Upgrade
          }
          ViewApplyAndCancel (PlayerPrefsHelper.GetInt ("tempCurrentSpeedRun_Character" + persIndex, 0));
          break;

        case PointsExperience.StateParameter.SpeedRotation:
          if (currentExperiencePoint >= 0
              && experiencePointForInapp >= 0
              && PlayerPrefsHelper.GetInt ("tempCurrentSpeedRotation_Character" + persIndex, 0) + currentPoint_SpeedRotation < maxPoints
              ) {
            currentPoint_SpeedRotation++;
          } else {
            if (spentExperiencePointForInapp > 0) {                                                     // Проверяем остаток инаппа
              int inappSurplus = spentExperiencePointForInapp - currentPoint_SpeedRotation;                           // Если есть и его хватит на конвертацию назад
              if (inappSurplus >= 0) {                                                                           // TO
                experiencePointForInapp += currentPoint_SpeedRotation;                                       // Конвертируем прокачку в инапп
                spentExperiencePointForInapp -= currentPoint_SpeedRotation;                                  // Отнимаем потраченный инапп
                if (currentExperiencePoint < 0) {
                  currentExperiencePoint++;
                } else {
                  experiencePointForInapp++;
                }
              } else {                                                                                  // Если не хватает то
                experiencePointForInapp += spentExperiencePointForInapp;                                // Конвертируем весь остаток в инапп и возвращаем в базу                               
                spentExperiencePointForInapp = 0;               // Обнуляем потраченные инаппы               // То что не хватило возвращаем назад 
                currentExperiencePoint += Mathf.Abs (inappSurplus) + 1;  // За вычетам бесплатного поинта который 
              }                                                 // Отдаем в прокачку
            } else {                                            // Если прокачка полностью конверировалась из конвертацию пойнтов
              currentExperiencePoint += currentPoint_SpeedRotation + 1;                 // Возвращаем  пойнты с ветвления
            }                                                                      // В базу с +1 за потраченный бесплатный пойнт 
            currentPoint_SpeedRotation = 0; // Обнуляем point ветвления                  // который тратится на лишние Upgrade
          }
          ViewApplyAndCancel (PlayerPrefsHelper.GetInt ("tempCurrentSpeedRotation_Character" + persIndex, 0));
          break;

        case PointsExperience.StateParameter.FallHeight:
          if (currentExperiencePoint >= 0
              && experiencePointForInapp >= 0
              && PlayerPrefsHelper.GetInt ("tempCurrentFallHeight_Character" + persIndex, 0) + currentPoint_FallHeight < maxPoints
              ) {
            currentPoint_FallHeight++;
          } else {
            if (spentExperiencePointForInapp > 0) {                                                     // Проверяем остаток инаппа
              int inappSurplus = spentExperiencePointForInapp - currentPoint_FallHeight;                           // Если есть и его хватит на конвертацию назад
              if (inappSurplus >= 0) {                                                                           // TO
                experiencePointForInapp += currentPoint_FallHeight;                                       // Конвертируем прокачку в инапп
                spentExperiencePointForInapp -= currentPoint_FallHeight;                                  // Отнимаем потраченный инапп
                if (currentExperiencePoint < 0) {
                  currentExperiencePoint++;
                } else {
                  experiencePointForInapp++;
                }
              } else {                                                                                  // Если не хватает то
                experiencePointForInapp += spentExperiencePointForInapp;                                // Конвертируем весь остаток в инапп и возвращаем в базу                               
                spentExperiencePointForInapp = 0;               // Обнуляем потраченные инаппы               // То что не хватило возвращаем назад 
                currentExperiencePoint += Mathf.Abs (inappSurplus) + 1;  // За вычетам бесплатного поинта который 
              }                                                 // Отдаем в прокачку
            } else {                                            // Если прокачка полностью конверировалась из конвертацию пойнтов
              currentExperiencePoint += currentPoint_FallHeight + 1;                 // Возвращаем  пойнты с ветвления
            }                                                                      // В базу с +1 за потраченный бесплатный пойнт 
            currentPoint_FallHeight = 0; // Обнуляем point ветвления                  // который тратится на лишние Upgrade
          }
          ViewApplyAndCancel (PlayerPrefsHelper.GetInt ("tempCurrentFallHeight_Character" + persIndex, 0));
          break;

        case PointsExperience.StateParameter.ScorePoints:
          if (currentExperiencePoint >= 0
              && experiencePointForInapp >= 0
              && PlayerPrefsHelper.GetInt ("tempCurrentScorePoints_Character" + persIndex, 0) + currentPoint_Score < maxPoints
              ) {
            currentPoint_Score++;
          } else {
            if (spentExperiencePointForInapp > 0) {                                                     // Проверяем остаток инаппа
              int inappSurplus = spentExperiencePointForInapp - currentPoint_Score;                           // Если есть и его хватит на конвертацию назад
              if (inappSurplus >= 0) {                                                                           // TO
                experiencePointForInapp += currentPoint_Score;                                       // Конвертируем прокачку в инапп
                spentExperiencePointForInapp -= currentPoint_Score;                                  // Отнимаем потраченный инапп
                if (currentExperiencePoint < 0) {
                  currentExperiencePoint++;
                } else {
                  experiencePointForInapp++;
                }
              } else {                                                                                  // Если не хватает то
                experiencePointForInapp += spentExperiencePointForInapp;                                // Конвертируем весь остаток в инапп и возвращаем в базу                               
                spentExperiencePointForInapp = 0;               // Обнуляем потраченные инаппы               // То что не хватило возвращаем назад 
                currentExperiencePoint += Mathf.Abs (inappSurplus) + 1;  // За вычетам бесплатного поинта который 
              }                                                 // Отдаем в прокачку
            } else {                                            // Если прокачка полностью конверировалась из конвертацию пойнтов
              currentExperiencePoint += currentPoint_Score + 1;                 // Возвращаем  пойнты с ветвления
            }                                                                      // В базу с +1 за потраченный бесплатный пойнт 
            currentPoint_Score = 0; // Обнуляем point ветвления                  // который тратится на лишние Upgrade
          }
          ViewApplyAndCancel (PlayerPrefsHelper.GetInt ("tempCurrentScorePoints_Character" + persIndex, 0));
          break;

        case PointsExperience.StateParameter.Tricks:
          if (currentExperiencePoint >= 0
              && experiencePointForInapp >= 0
              && PlayerPrefsHelper.GetInt ("tempCurrentTricks_Character" + persIndex, 0) + currentPoint_Tricks < maxPoints
              ) {
            currentPoint_Tricks++;
          } else {
            if (spentExperiencePointForInapp > 0) {                                                     // Проверяем остаток инаппа
              int inappSurplus = spentExperiencePointForInapp - currentPoint_Tricks;                           // Если есть и его хватит на конвертацию назад
              if (inappSurplus >= 0) {                                                                           // TO
                experiencePointForInapp += currentPoint_Tricks;                                       // Конвертируем прокачку в инапп
                spentExperiencePointForInapp -= currentPoint_Tricks;                                  // Отнимаем потраченный инапп
                if (currentExperiencePoint < 0) {
                  currentExperiencePoint++;
                } else {
                  experiencePointForInapp++;
                }
              } else {                                                                                  // Если не хватает то
                experiencePointForInapp += spentExperiencePointForInapp;                                // Конвертируем весь остаток в инапп и возвращаем в базу                               
                spentExperiencePointForInapp = 0;               // Обнуляем потраченные инаппы               // То что не хватило возвращаем назад 
                currentExperiencePoint += Mathf.Abs (inappSurplus) + 1;  // За вычетам бесплатного поинта который 
              }                                                 // Отдаем в прокачку
            } else {                                            // Если прокачка полностью конверировалась из конвертацию пойнтов
              currentExperiencePoint += currentPoint_Tricks + 1;                 // Возвращаем  пойнты с ветвления
            }                                                                      // В базу с +1 за потраченный бесплатный пойнт 
            currentPoint_Tricks = 0; // Обнуляем point ветвления                  // который тратится на лишние Upgrade
          }
          ViewApplyAndCancel (PlayerPrefsHelper.GetInt ("tempCurrentTricks_Character" + persIndex, 0));
          break;
        default:
          Debug.LogError ("в UpgradePanel нет такого стэйта");
          break;
        }
      }
      // Listeners are told to redraw the skill points after every click, including refunds, so
      // pending counts shown match the fields.
      ViewPointsCheck ();
      if (experiencePointForInapp == 0) {
        labelExperiencePoint.text = Localizator.Localize ("[parkour_skillpts] ") + currentExperiencePoint; // Запись отмены
      } else {
        labelExperiencePoint.text = Localizator.Localize ("[parkour_skillpts] ") + currentExperiencePoint + " + " + experiencePointForInapp; // Запись отмены
      }
    } else if (SoundPlayer.Instance != null) {
      SoundPlayer.Instance.PlayFail ();
    }
  }

  void ViewApplyAndCancel (int _current) {  // Если есть какие-либо очки то выдать кнопки применить и отмена
    // Apply and Cancel appear when points remain and the saved skill level is below maxPoints, or
    // when both balances are exactly 0 but some skill still has pending points, so the last point
    // spent can still be applied or cancelled.
    if (
        (   currentExperiencePoint > 0 || // Не учитываем очки прокачки если все очки равны 0 (иначе только что увеличенный поинт будет сразу устанавливаться в базу очков)
            experiencePointForInapp > 0)  // Не учитываем инапп если все очки равны 0 (иначе только что увеличенный поинт будет сразу устанавливаться в базу)
           && _current < maxPoints        // Поинт не должен быть больше maxPoints
      ||
      (
        currentExperiencePoint == 0 && experiencePointForInapp == 0      // ВАРИАНТ С НУЛЕMи ОНЧКАМИ 
        && (
            currentPoint_SpeedRun != 0
            || currentPoint_SpeedRotation != 0
            || currentPoint_FallHeight != 0
            || currentPoint_Score != 0
            || currentPoint_Tricks != 0
          )
      )
    ) {
      // Checking activeSelf keeps repeat clicks from restarting the show animation and hiding
      // Upgrade and Close again.
      if (!buttonApply.activeSelf) {
        HideButtons (buttonUpgrade);
        HideButtons (buttonClose);
        ViewButtons (buttonApply);
        ViewButtons (buttonCancel);
      }
    }
  }
}
#endregion
