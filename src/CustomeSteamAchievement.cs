using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Tracks player actions, deaths, purchases, unlocks and mini-game wins and turns them into store
/// achievements; counters carry over between sessions through PlayerPrefsHelper.
/// </summary>
public class CustomeSteamAchievement : MonoBehaviour
{
    /// <summary>
    /// Found in Start on this same GameObject; every unlock below goes through it, so the component
    /// must sit next to this one.
    /// </summary>
    private SteamAchievement MySteamAchievement;

    [Header("Achievement values:")]
    public int Achievement_JumpCount;
    public int Achievement_SlideCount;
    public int Achievement_DeathCount;
    public int Achievement_UsableCharacterCount;

    [Header("ID")]
    public string[] AchieveID;

    private Animator m_Animator;
    private float deathVelocity;
    private int LastSceneIndex;

    private int JumpCount;
    private int SlideCount;
    private int DeathCount;
    private int UsableCharacterCount;
    private int UsableCharacterIndex;

    /// <summary>
    /// These hold how many more actions are needed this session: the inspector target minus the
    /// saved total. Example: target 1000 jumps with 700 saved gives 300.
    /// </summary>
    private int JumpCountLast;
    private int SlideCountLast;
    private int DeathCountLast;
    private int UsableCharacterCountLast;

    private int WinModesCount;
    private int unlockedCharactersCount;

    private int WinModesCountMax = 3;
    private int jumpStep = 300;
    private int slideStep = 100;
    private int CharacterCountMax = 5;
    private int ModesCountMax = 4;

    #region Subscribe | UnSubscribe
    /// <summary>
    /// Lives for the whole object lifetime; the game and menu groups are added and removed on scene
    /// changes instead.
    /// </summary>
    private void Subscribe() //подписка
    {
        UnityEngine.SceneManagement.SceneManager.activeSceneChanged += SceneManager_activeSceneChanged; //смена сцены
        CustomeIAP.SuccessPurchase += CheckPurchase; //покупка
        CustomeIAP.Restore += CheckPurchase; //восстановление покупок
        Debug.Log("SteamAchievement: Subscribe");
    }

    private void SubscribeGame() //подписка в игре
    {
        FREERUN_GAME.FinishTutor += FREERUN_GAME_FinishTutor; //прохождение туториала
        ThirdPersonCharacter.DeadOrAlive += Dead; //смерть героя
        ThirdPersonCharacter.LeapOfFaith += ThirdPersonCharacter_LeapOfFaith; //спопроыгивание со смертью
        ActionEvents.PlayerAction += ActionsChecker; //выполнение действия игроком
        FREERUN_GAME.WinModes += CheckWinModes; //победа в мини играх
        Debug.Log("SteamAchievement: SubscribeGame");
    }

    private void SubscribeMenu() //подписка в меню
    {
        ChooseFRMode.PurchaseModeCheck += ChooseFRMode_PurchaseModeCheck; //покупка режима
        CharacterChoose.OpenCharacter += CharacterChoose_OpenCharacter; //открытие поля для героев
        MenuModeElement.UnlockMode += UnlockPioneer; //открытие режима
        MenuModeElement.UnlockCharacter += UnlockBestFriend; //открытие героя
        MenuModeElement.ChosenCharacter += FREERUN_GAME_ChosenCharacter; //выбор героя
        // UnlockPioneer and ChooseFRMode_PurchaseModeCheck both listen to PurchaseModeCheck, so
        // one mode purchase runs both handlers.
        ChooseFRMode.PurchaseModeCheck += UnlockPioneer; //покупка режима красный
        Debug.Log("SteamAchievement: SubscribeMenu");
    }

    private void UnSubscribe() //отписка 
    {
        UnityEngine.SceneManagement.SceneManager.activeSceneChanged -= SceneManager_activeSceneChanged; //смена сцены
        CustomeIAP.SuccessPurchase -= CheckPurchase; //покупка
        CustomeIAP.Restore -= CheckPurchase; //восстановление покупок
        Debug.Log("SteamAchievement: UnSubscribeGame");
    }

    private void UnSubscribeGame() //отписка в игре
    {
        FREERUN_GAME.FinishTutor -= FREERUN_GAME_FinishTutor; //прохождение туториала
        ThirdPersonCharacter.DeadOrAlive -= Dead; //смерть героя
        ThirdPersonCharacter.LeapOfFaith -= ThirdPersonCharacter_LeapOfFaith; //спопроыгивание со смертью
        ActionEvents.PlayerAction -= ActionsChecker; //выполнение действия игроком
        FREERUN_GAME.WinModes -= CheckWinModes; //победа в мини играх
        Debug.Log("SteamAchievement: UnSubscribeGame");
    }

    private void UnSubscribeMenu() //отписка в меню
    {
        ChooseFRMode.PurchaseModeCheck -= ChooseFRMode_PurchaseModeCheck; //покупка режима
        CharacterChoose.OpenCharacter -= CharacterChoose_OpenCharacter; //открытие поля для героев
        MenuModeElement.UnlockMode -= UnlockPioneer; //открытие режима
        MenuModeElement.UnlockCharacter -= UnlockBestFriend; //открытие героя
        MenuModeElement.ChosenCharacter -= FREERUN_GAME_ChosenCharacter; //выбор героя
        ChooseFRMode.PurchaseModeCheck -= UnlockPioneer; //покупка режима красный
        Debug.Log("SteamAchievement: UnSubscribeMenu");
    }
    #endregion

    // Use this for initialization
    private void Awake()
    {
    }

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }
   
    /// <summary>
    /// Subscribe runs before LoadPreferences, so a scene change in the same frame could fire before
    /// the session targets are read.
    /// </summary>
    private void Start()
    {
        Subscribe();
        GetSteamAchievement();          //полцчаем компонент SteamAchievement
        LoadPreferences();              //загружаем данные
    }

    private void OnDestroy()            //запускается при уничтожении объекта
    {
        //если уничтожается объект, то отписываемся
        UnSubscribe();                  //отписывание от событий
    }

    /// <summary>
    /// Counters are only written on quit; a session that ends any other way adds nothing to the
    /// saved totals.
    /// </summary>
    private void OnApplicationQuit() //запускается когда выходим из игры
    {
        SavePreferences();              //сохраняем данные
    }

    /// <summary>       
    /// Получаем компонент для ачивок
    /// </summary>
    private void GetSteamAchievement()
    {
        MySteamAchievement = GetComponent<SteamAchievement>();

        // The "pro" build gets both character achievements straight away, with no purchase needed.
        if (AMConfigsParser.AMBuildParamsInside.payment == "pro")
        {
            MySteamAchievement.UnlockAchievement("best_friend"); //победу друга
            MySteamAchievement.UnlockAchievement("street_gang"); //банда с улиц (открыты все приятели "best_friend" и "Street_Gang")
        }
    }

    /// <summary>
    /// Подключаем объект игрока для проверки события смерти
    /// </summary>
    private void InitPlayerAnimator()
    {

        // Needs an object tagged "Player" with an Animator and a ThirdPersonCharacter already in
        // the new scene, or this throws.
        m_Animator = GameObject.FindGameObjectWithTag("Player").GetComponent<Animator>();
        deathVelocity = m_Animator.GetComponent<ThirdPersonCharacter>().DeathVelocity;
    }

    /// <summary>
    /// Сохранение ачивок
    /// </summary>
    private void SavePreferences()
    {
        // Adds this session's counts to the saved totals. WinModesCount is overwritten, not added.
        PlayerPrefsHelper.SetInt("Achievement_JumpCount", PlayerPrefsHelper.GetInt("Achievement_JumpCount", 0) + JumpCount);
        PlayerPrefsHelper.SetInt("Achievement_SlideCount", PlayerPrefsHelper.GetInt("Achievement_SlideCount", 0) + SlideCount);
        PlayerPrefsHelper.SetInt("Achievement_DeathCount", PlayerPrefsHelper.GetInt("Achievement_DeathCount", 0) + DeathCount);
        PlayerPrefsHelper.SetInt("Achievement_UsableCharacterCount", PlayerPrefsHelper.GetInt("Achievement_UsableCharacterCount", 0) + UsableCharacterCount);
        PlayerPrefsHelper.SetInt("WinModesCount", WinModesCount);

        Debug.Log("SteamAchievement: SavePreferences");
    }

    /// <summary>
    /// Получаем значения для сессии
    /// </summary>
    private void LoadPreferences()
    {
        // A negative result means the saved total is already past the target, so the first
        // matching action unlocks the achievement.
        JumpCountLast = Achievement_JumpCount - PlayerPrefsHelper.GetInt("Achievement_JumpCount", 0);
        SlideCountLast = Achievement_SlideCount - PlayerPrefsHelper.GetInt("Achievement_SlideCount", 0);
        DeathCountLast = Achievement_DeathCount - PlayerPrefsHelper.GetInt("Achievement_DeathCount", 0);
        UsableCharacterCountLast = Achievement_UsableCharacterCount - PlayerPrefsHelper.GetInt("Achievement_UsableCharacterCount", 0);
        UsableCharacterIndex = PlayerPrefsHelper.GetInt("UsableCharacterIndex", 0);
        WinModesCount = PlayerPrefsHelper.GetInt("WinModesCount", 0);

        Debug.Log("SteamAchievement: LoadPreferences");
    }

    /// <summary>
    /// при смени сцены
    /// </summary>
    /// <param name="arg0">из какой сцены выходим</param>
    /// <param name="arg1">в какую сцену зашли</param>
    private void SceneManager_activeSceneChanged(UnityEngine.SceneManagement.Scene arg0, UnityEngine.SceneManagement.Scene arg1)
    {
        // The street_gang count of menu unlocks starts over on every scene change, so four unlocks
        // have to happen within one menu visit.
        unlockedCharactersCount = 0;

        Debug.Log("SteamAchievement: SceneManager_activeSceneChanged: " + arg0.buildIndex + " -> " + arg1.buildIndex);

        // GetSceneByName finds only loaded scenes, so the scenes left behind are looked up by their
        // build index, which the unloaded previous scene keeps.
        int loading = UnityEngine.SceneManagement.SceneManager.GetSceneByName("loading").buildIndex; //индекс сцены загрузки
        int FreRun = UnityEngine.SceneManagement.SceneUtility.GetBuildIndexByScenePath("FREERUN_GAME_UI"); //индекс сцены фрирана
        int HangarLoc = UnityEngine.SceneManagement.SceneUtility.GetBuildIndexByScenePath("hangar_location_UI"); //индекс сцены ангара
        int Depot = UnityEngine.SceneManagement.SceneUtility.GetBuildIndexByScenePath("depot_UI"); //индекс сцены склада
        int menu = UnityEngine.SceneManagement.SceneUtility.GetBuildIndexByScenePath("menu"); //индекс сцены главного меню

        if (arg1.buildIndex != loading)
        {
            //если вход в одну из 3-х сцен
            if (arg1.buildIndex == FreRun || arg1.buildIndex == HangarLoc || arg1.buildIndex == Depot)
            {
                SubscribeGame(); //подписываемся на события
                InitPlayerAnimator();
            }
            else if (arg1.buildIndex == menu)
            {
                SubscribeMenu(); //подписываемся на события
                CheckMillion(); //проверка миллионера
                CheckWinModes(FREERUN_GAME.FRGameMode.FindCheckPoints);
            }
        }
        else
        {
            Debug.Log("SteamAchievement: Scene Loading");

            //отписываемся
            if (LastSceneIndex == FreRun || LastSceneIndex == HangarLoc || LastSceneIndex == Depot)
            {
                UnSubscribeGame();
            }

            if (LastSceneIndex == menu)
            {
                UnSubscribeMenu();
            }
        }

        // Remembered so the next switch into loading knows which subscriptions to remove.
        LastSceneIndex = arg1.buildIndex;
    }

    #region Achievement...
    //проходит туториал
    private void FREERUN_GAME_FinishTutor()
    {
        MySteamAchievement.UnlockAchievement("rookie");
    }

    //покупает 1 мод
    private void UnlockPioneer()
    {
        MySteamAchievement.UnlockAchievement("pioneer"); //первопроходец
    }

    //открытие приятеля
    private void UnlockBestFriend()
    {
        MySteamAchievement.UnlockAchievement("best_friend"); //победу друга
        unlockedCharactersCount++;
        // Counts unlocks in this menu visit only; the count is cleared on each scene change.
        if (unlockedCharactersCount >= 4)
        {
            MySteamAchievement.UnlockAchievement("street_gang"); //банда с улиц
        }
    }

    //открытие приятеля через покупки
    /// <summary>
    /// //открытие приятеля через покупки
    /// </summary>
    /// <param name="id">какой предмет куплен</param>
    /// <param name="isConsumable">купленный предмет - расходник, или нет</param>
    private void UnlockBestFriend(int id, bool isConsumable)
    {
        // Non-consumable ids 3 to 7 are single characters and id 8 is the bundle of all of them;
        // any other id does nothing here.
        if (isConsumable == false && id >= 3 && id <= 7) //если id метаприятели
        {
            MySteamAchievement.UnlockAchievement("best_friend"); //победу друга
            UnlockStreetGang(id, isConsumable);
        }
        if (isConsumable == false && id == 8) //если покупается сразу все метаприятели
        {
            MySteamAchievement.UnlockAchievement("best_friend"); //победу друга
            MySteamAchievement.UnlockAchievement("street_gang"); //банда с улиц
        }
    }

    /// <summary>
    /// //открытие приятеля через покупки
    /// </summary>
    /// <param name="id">какой предмет куплен</param>
    /// <param name="isConsumable">купленный предмет - расходник, или нет</param>
    private void UnlockStreetGang(int id, bool isConsumable)
    {
        int activeCountCharacters = 0;
        // Looks at the saved "Character1Bought" to "Character5Bought" flags; the id and
        // isConsumable arguments are not read.
        for (int i = 1; i < 6; i++)
        {
            if (PlayerPrefsHelper.GetInt("Character" + i + "Bought", 0) == 1)
            {
                activeCountCharacters++;
            }
        }

        if (activeCountCharacters >= 1) //если куплен 1 метаприятель
        {
            MySteamAchievement.UnlockAchievement("best_friend"); //победу друга
        }
        if (activeCountCharacters >= 4) //если куплено 4 метаприятеля
        {
            MySteamAchievement.UnlockAchievement("street_gang"); //банда с улиц
        }
    }

    //миллионер
    private void CheckMillion()
    {
        if (PlayerPrefsHelper.GetInt("PayScores", 0) >= 1000000)
        {
            MySteamAchievement.UnlockAchievement("millionaire"); //миллионер
        }
    }

    /// <summary>
    /// Проверка чемпиона победить во всех мини играх
    /// </summary>
    /// <param name="gameMode"></param>
    private void CheckWinModes(FREERUN_GAME.FRGameMode gameMode)
    {
        int activeCount = 0;
        if (PlayerPrefsHelper.GetInt("Win_FindCheckPoints", 0) == 1)
        {
            activeCount++;
        }
        if (PlayerPrefsHelper.GetInt("Win_ForScores", 0) == 1)
        {
            activeCount++;
        }
        if (PlayerPrefsHelper.GetInt("Win_CheckpointsForCombos", 0) == 1)
        {
            activeCount++;
        }
        if (PlayerPrefsHelper.GetInt("Win_CheckpointsForOneCombo", 0) == 1)
        {
            activeCount++;
        }

        if (activeCount >= 3)
        {
            MySteamAchievement.UnlockAchievement("champion"); //чемпион
        }
    }

    private void ChooseFRMode_PurchaseModeCheck()
    {
        CheckOpenAllModes("BossConstruction", 0, 5); //ремодернист открыть все режимы для 1-ой локации
        CheckOpenAllModes("BossTrainingBase", 1, 5); //тренировочный лагерь открыть все режимы для 2-ой локации
    }

    /// <summary>
    /// Метод проверки достижений график смерти
    /// </summary>
    private void Dead(Character.Identification ident, bool dead, Transform hips)
    {        
        if (ident == Character.Identification.Player)
        {
            if (dead)
            {
                MySteamAchievement.UnlockAchievement("until_you_are_blue_in_the_face"); //разрисованный синий/открываем сразу при схватке с роботом

                //делаем проверку открытия ачивки билет в конец
                DeathCount++;
                Debug.Log("DeathCount = " + DeathCount + " / DeathCountLast = " + DeathCountLast);
                // DeathCountLast is how many deaths were still needed when the session began, so
                // this compares session deaths with what was left.
                if (DeathCount >= DeathCountLast) //сравниваем счетчик меток и достижение
                {
                    //открываем достижение, отправляем посылку
                    MySteamAchievement.UnlockAchievement("cemetery_ticket"); //билет в конец
                }
            }
        }
    }
    private void ThirdPersonCharacter_LeapOfFaith()
    {
        MySteamAchievement.UnlockAchievement("leap_of_faith");
    }

    //проверка действий пользователя
    private void ActionsChecker(Animator animator, ActionEvents.Actions action)
    {
        // Actions from other animators, such as bots, are ignored. m_Animator is set only when a
        // game scene is entered.
        if (animator.GetInstanceID() != m_Animator.GetInstanceID()) //если анимации разные
        {
            return;
        }

        if (action == ActionEvents.Actions.JumpDown) //при приземлении
        {
            Debug.Log("SteamAchievement: SpeedY = " + animator.GetFloat("SpeedY"));
            //если скорость падения (-SpeedY) больше чем дедспид минус 20 процентов от дедспида (например дедспид = 2000, минус = 1600), то открываем ачивку
            if (animator.GetFloat("SpeedY") < -(deathVelocity - deathVelocity * 0.2f))
            {
                MySteamAchievement.UnlockAchievement("almost_died"); //открываем ачивку почти умер
            }
        }

        if (action == ActionEvents.Actions.JumpOnTheSpot || action == ActionEvents.Actions.Dive || action == ActionEvents.Actions.JumpTrick0 || action == ActionEvents.Actions.JumpTrick1) //если прыжки
        {
            JumpCount++;
            // Besides the target check below, every 300th jump of the session reports the
            // progress toward the target.
            if (JumpCount % jumpStep == 0)
            {
                MySteamAchievement.SetAchievementProgress("kangaroo", PlayerPrefsHelper.GetInt("Achievement_JumpCount", 0) + JumpCount, Achievement_JumpCount); //кенгуру
            }
            //делаем проверку открытия ачивки кенгуру
            if (JumpCount >= JumpCountLast) //сравниваем счетчик прыжков и достижение
            {
                //открываем достижение, отправляем посылку
                MySteamAchievement.UnlockAchievement("kangaroo"); //кенгуру
            }
        }

        if (action == ActionEvents.Actions.Slide) //если слайды
        {
            SlideCount++;
            // Besides the target check below, every 100th slide of the session reports the
            // progress toward the target.
            if (SlideCount % slideStep == 0)
            {
                MySteamAchievement.SetAchievementProgress("torn_pants", PlayerPrefsHelper.GetInt("Achievement_SlideCount", 0) + SlideCount, Achievement_SlideCount); //порваные штанины
            }
            //делаем проверку открытия ачивки порваные штанины
            if (SlideCount >= SlideCountLast) //сравниваем счетчик прыжков и достижение
            {
                //открываем достижение, отправляем посылку
                MySteamAchievement.UnlockAchievement("torn_pants"); //порваные штанины
            }
        }
    }
    
    //проверка выбора метаприятеля для входа в игру
    private void FREERUN_GAME_ChosenCharacter(int characterIndex)
    {
        // Counts entries in a row with the same character; picking another one starts the streak
        // again at 1.
        if (characterIndex == UsableCharacterIndex) //если приятель выбран, тот же что и прошлый
        {
            UsableCharacterCount++;
            //сравниваем полученное значение
            if (UsableCharacterCount >= UsableCharacterCountLast)
            {
                MySteamAchievement.UnlockAchievement("loyalty"); //верность
            }
        }
        else //если вход с другим приятелем, то сбрасываем
        {
            ResetAchieve(characterIndex);
        }
        Debug.Log("UsableCharacterCount: " + UsableCharacterCount + " / UsableCharacterCountLast: " + UsableCharacterCountLast);
    }

    private void ResetAchieve(int newIndex)
    {
        UsableCharacterCountLast = Achievement_UsableCharacterCount;
        UsableCharacterIndex = newIndex;
        PlayerPrefsHelper.SetInt("UsableCharacterIndex", newIndex); //сохраняем id нового метаприятеля
        UsableCharacterCount = 1;
        // The saved streak becomes 1 now, but on quit the whole session count is added to it
        // again.
        PlayerPrefsHelper.SetInt("Achievement_UsableCharacterCount", 1); //сбрасываем счетчик                
    }

    /// <summary>
    /// https://partner.steamgames.com/doc/features/achievements/cre8te/cre8te_advanced/cre8te_advanced_progress
    /// проверочка открытия всех миссий
    /// </summary>
    /// <param name="locaIndex">индекс локации</param>
    private void CheckOpenAllModes(string SteamID, int locaIndex, int modeIndex)
    {
        int activeCount = 0;

        // Only the location now saved as chosen is counted; for any other the progress sent is 0.
        if (locaIndex == PlayerPrefsHelper.GetInt("ChosenLocation", 0)) //если проверяется указанная локация
        {
            for (int i = 0; i <= modeIndex; i++)
            {
                if (PlayerPrefsHelper.GetBool("ChosenLocation_" + locaIndex + "_ChosenMode_" + i + "_UnLocked") == true)
                {
                    activeCount++;
                }
            }
        }
        // Progress uses ModesCountMax, which is 4, as its maximum, while the unlock needs
        // modeIndex.
        MySteamAchievement.SetAchievementProgress(SteamID, activeCount, ModesCountMax);

        if (activeCount >= modeIndex) //если все открыте, то
        {
            MySteamAchievement.UnlockAchievement(SteamID);
        }
    }

    private void CharacterChoose_OpenCharacter()
    {
    }

    /// <summary>
    /// Runs for both new purchases and restored ones, so restoring on a new device gives the
    /// achievements back.
    /// </summary>
    private void CheckPurchase(int id, bool isConsumable)
    {
        UnlockBestFriend(id, isConsumable);
        UnlockStreetGang(id, isConsumable);

        CheckMillion();
    }
    #endregion
}
