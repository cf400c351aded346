/*
 * Loads the game's tunable balance values from the config sections served by GCCconfigsHandler
 * into static fields that other code reads directly. The first instance claims the static instance
 * slot in Awake. Start passes Initialize as a callback to
 * CustomCode.CustomResourcesManager.isInitPlugin, so every field keeps its default value until
 * that callback runs. Initialize calls GCCconfigsHandler.GCCConfigs() and
 * AdsManager.instance.InitGcc() first. It then fetches each named section as a JSON string, parses
 * it with SimpleJSON and copies the values into the matching fields. The per-level TimeRace
 * entries are read last, collected into timeMode and sorted by level.
 */
using MEC;
using SimpleJSON;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


/// <summary>
/// All balance data is held in static members, so readers never need the instance reference. The
/// component only has to exist in a loaded scene so that Awake and Start run.
/// </summary>
public class CustomeBalance : MonoBehaviour
{

    //для карт здесь увеличиваем кол-во элементов массива
    [Header("Levels Count")]
    public static int levelsCount = 18;

    /// <summary>
    /// Set by the first Awake to run. Any later copy finds it non-null and removes its own
    /// component.
    /// </summary>
    public static CustomeBalance instance;

    /// <summary>
    /// Copied from GCCconfigsHandler.version_congig_save right after GCCConfigs() runs, so it holds
    /// whatever version value that call leaves behind.
    /// </summary>
    public static string ConfigVersion;

    //////////////    Energy
    public static ProtectedInt EnergyMaximum;
    /// <summary>
    /// The four energy values all come from the "Energy" section, under the keys Maximum, Start,
    /// RecoveryTime and RecoveryAmount.
    /// </summary>
    public static ProtectedInt EnergyStart;
    public static ProtectedInt EnergyRecoveryTime;
    public static ProtectedInt EnergyRecoveryAmount;


    //////////////    Shop tricks, movements
    public static ProtectedInt[] ShopTricksJump = new ProtectedInt[2];          //cost double score, cost -35%
    /// <summary>
    /// Two entries, read from Shop → Tricks → SlideLevel1 and SlideLevel2. The key number is the
    /// index plus one.
    /// </summary>
    public static ProtectedInt[] ShopTricksSlide = new ProtectedInt[2];         //cost double score, sliding to down
    /// <summary>
    /// Three entries, read from Shop → Boots → Level1 to Level3. ShopClothes uses the same keys
    /// under Clothes.
    /// </summary>
    public static ProtectedInt[] ShopBoots = new ProtectedInt[3];               //cost Speed, faster, faster, top speed
    public static ProtectedInt[] ShopClothes = new ProtectedInt[3];             //cost defence, defence, defence, stars

    /// <summary>
    /// Index i comes from the "Characters" section, under the object keyed by the string of i + 1.
    /// For example, CharacterStars[0] reads Characters → "1" → Stars. CharacterBones reads Bones
    /// from the same objects.
    /// </summary>
    public static ProtectedInt[] CharacterStars = new ProtectedInt[5];
    public static ProtectedInt[] CharacterBones = new ProtectedInt[5];



    //////////////    Speed boots
    public static float[] BootSpeed = new float[4];         //boots level: 0   1   2   3     speed level



    //////////////    Tricks score
    public static ProtectedInt[] TrickScoresJump = new ProtectedInt[3];         //tickets cost lvl 1 2 3
    /// <summary>
    /// Unlike the shop arrays, both TrickScores arrays use zero-based keys. Index i reads
    /// JumpLevel{i} or SlideLevel{i}, so the three entries come from Level0 to Level2.
    /// </summary>
    public static ProtectedInt[] TrickScoresSlide = new ProtectedInt[3];        //tickets cost lvl 1 2 3



    //////////////    Enemy
    public static ProtectedInt[] EnemyTrickScore = new ProtectedInt[levelsCount];
    /// <summary>
    /// Sized from levelsCount when the class is first initialized, so it holds 18 floats, all 0
    /// until Initialize fills them from Enemy → Speed → Level1 to Level18. Changing levelsCount
    /// later does not resize any of the per-level arrays.
    /// </summary>
    public static float[] EnemySpeed = new float[levelsCount];
    /// <summary>
    /// A single value, read from Enemy → Speed → Runners, next to the per-level speeds.
    /// </summary>
    public static float EnemySpeedRunners;

    /// <summary>
    /// Read from the "RunnersSpeedCoef" section under key A. RunnersSpeedCoefB comes from key B in
    /// the same section.
    /// </summary>
    public static float RunnersSpeedCoefA;
    public static float RunnersSpeedCoefB;



    //////////////    Coins get    level different for each level
    public static ProtectedInt[] CoinsFinishBonus = new ProtectedInt[levelsCount];
    /// <summary>
    /// Like CoinsFinishBonus and LevelDistance, this has one entry per level. Index i is read from
    /// key Level{i + 1}, so index 17 maps to Level18.
    /// </summary>
    public static ProtectedInt[] CoinsDistanceBonus = new ProtectedInt[levelsCount];



    //////////////    Level distance   level different for each level
    public static ProtectedInt[] LevelDistance = new ProtectedInt[levelsCount];



    //////////////    ADS percents activation
    public static int ADSPercStoryWin;         //percent activation on win round in Story mode
    /// <summary>
    /// The four ad percentages are read as plain ints from the "InterstitialPerc" section, under
    /// StoryWin, StoryLose, RunnerWin and BonebreakerWin.
    /// </summary>
    public static int ADSPercStoryLose;       //percent activation on lose round in Story mode
    public static int ADSPercRunnerWin;      //percent activation on win round in Runner mode
    public static int ADSPercBonebreakerWin;    //percent activation on win round in Bonebreaker mode



    //////////////   Timer of rest after HighSpeed 
    public static float TimerStart;     //start value of timer in seconds
    /// <summary>
    /// TimerStart, TimerUp and TimerDown all come from the "TimerTrain" section, under keys with
    /// the same names as the fields.
    /// </summary>
    public static float TimerUp;        //when player do trick on path - timer speed up to
    public static float TimerDown;      //timer speed down to

    //////////////   Combo for DoubleScore
    public static float ComboXStart;               //is X = 1, use shield
    /// <summary>
    /// The combo values come from the "Combo" section. Nothing here checks the 0–1 range noted for
    /// ComboSpeedDownCoef, so the config must keep it.
    /// </summary>
    public static float ComboStep;          //step increase X
    public static float ComboSpeedDownCoef; //must be 0 - 1, speed down after each trick
    /// <summary>
    /// Both combo flags take SimpleJSON's own bool conversion of the node. The Freerun, reward and
    /// ads flags below are true only when the value is the integer 1.
    /// </summary>
    public static bool ComboForCoins;
    public static bool ComboForScore;

    //*******************************Time mode **********************************
    public static bool FreerunTimeMode;

    //*******************************Time mode For SCORES************************
    public static int ScoresForWin;
    /// <summary>
    /// The FRModeForScores section supplies these values. TimeLevel_ForScores comes from key
    /// TimeLevel and TimeLevelUp_ForScores from key TimeLevelUp, so the field names differ from the
    /// keys.
    /// </summary>
    public static int TimeLevel_ForScores;
    public static int ScoresForWinUp;
    public static int TimeLevelUp_ForScores;
    public static int TimeUpForReward_ForScores;

    //*******************************Time mode Checkpoints FOR COMBOS************
    public static int ComboToActiveCheckpoint;
    /// <summary>
    /// The FRModeCheckpointsForCombos section supplies this field, IncrementCombo, TimeUp, TimeDown
    /// and TimeUpForReward_CheckpointsForCombos.
    /// </summary>
    public static int TimeLevel_CheckpointsForCombos;
    public static int IncrementCombo;

    public static int TimeUp;
    public static int TimeDown;

    public static int TimeUpForReward_CheckpointsForCombos;

    //*******************************Time mode COST PARAMETERS*******************
    public static int CostMode_FindCheckPoints;
    /// <summary>
    /// The FRCostMode section supplies all eight CostMode fields, each under a key with the same
    /// name as its field, including the trailing 2.
    /// </summary>
    public static int CostMode_FindCheckPoints2;
    
    //*******************************Time mode COST PARAMETERS*******************
    public static int CostMode_ForScores;
    public static int CostMode_ForScores2;
    
    //*******************************Time mode COST PARAMETERS*******************
    public static int CostMode_CheckpointsForCombos;
    public static int CostMode_CheckpointsForCombos2;

    //*******************************Time mode COST PARAMETERS*******************
    public static int CostMode_CheckpointsForOneCombo;
    public static int CostMode_CheckpointsForOneCombo2;

    //////////////   Reward waiting Time
    public static float TimeWaitingForReward;
    //////////////   Reward max count for ads in session per one character
    public static int RewardMaxCountForCharacter;




    ////Notifications
    public static string notifictionRegularTime;

    ///////////////getCoins
    public static int GetCoinsAvailablePreiod;
    /// <summary>
    /// Stays null until Initialize allocates a three-element array, filled from GetCoins1 to
    /// GetCoins3 of the "GetCoinsPreferences" section.
    /// </summary>
    public static int[] GetCoins;
    
    //////////////   Reward preferences
    public static int RewardMaxCountForNoADS;
    /// <summary>
    /// The only value in the "RewardPreferences" section wrapped as a ProtectedInt. The other
    /// reward values there are plain ints or floats.
    /// </summary>
    public static ProtectedInt NoADSTime;



    /////Time mode CheckPoints to find
    public static int ScoresForWin1;
    /// <summary>
    /// The "1"-suffixed fields come from the same sections as their unsuffixed twins, under keys
    /// that also end in 1, for example TimeLevel1 and TimeUp1.
    /// </summary>
    public static int TimeLevel_ForScores1;
    public static int ScoresForWinUp1;
    public static int TimeLevelUp_ForScores1;
    public static int TimeUpForReward_ForScores1;

    public static int ComboToActiveCheckpoint1;
    public static int TimeLevel_CheckpointsForCombos1;
    public static int IncrementCombo1;

    /////Time mode Scores and combos
    public static int TimeUp1;
    public static int TimeDown1;

    public static int TimeUpForReward_CheckpointsForCombos1;

    //*******************************Turot don't present a could lose***********
    public static bool RewardAbilityAfterLose;
    //*******************************Custome ads**********
    public static int Ads_AllTraceurs_ActivateStep;
    /// <summary>
    /// True only when CustomeAds → AllTraceurs → ShowAtStart is the integer 1. ActivateStep is read
    /// from the same object.
    /// </summary>
    public static bool Ads_AllTraceurs_showAtStart;


    //*******************************Custome In-App*******
    public static int scoreLittleCoins;
    /// <summary>
    /// The three coin scores are read as ints from the "Inapp" section.
    /// </summary>
    public static int scoreMediumCoins;
    public static int scoreManyCoins;

    //*******************************Custome Continue game*******
    public static bool rewardContinue;//UI
    /// <summary>
    /// The three ContinueGame flags use SimpleJSON's bool conversion of Reward_continue,
    /// Restart_round and Menu_after_tutorial.
    /// </summary>
    public static bool restartRound;//Info after Failed
    public static bool menuAfterTutorial;//start game

    //время в беговом режиме для каждого уровня
    public static List<TimeRace> timeMode = new List<TimeRace>();


    /// <summary>
    /// Keeps one active copy. Destroy(this) removes only the duplicate component, not its
    /// GameObject.
    /// </summary>
    private void Awake()
    {

        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this);
        }


    }

    /// <summary>
    /// Loading is deferred. Initialize runs only from the callback given to isInitPlugin, never
    /// directly from Start.
    /// </summary>
    private void Start()
    {
        CustomCode.CustomResourcesManager.isInitPlugin(() =>
        {
            Initialize();
        });



    }
    /// <summary>
    /// Each read calls GetParamConfigToString and JSON.Parse again for its section. No parsed node
    /// is reused between fields.
    /// </summary>
    private void Initialize()
    {

        // Must run before the version is copied and before any section is read, because every
        // later line reads from GCCconfigsHandler.
        GCCconfigsHandler.GCCConfigs();
        ConfigVersion = GCCconfigsHandler.version_congig_save;

        // The ads manager is set up before the balance values are read, so its setup cannot depend
        // on any field filled below.
        AdsManager.instance.InitGcc();




        for (int i = 0; i < ShopTricksJump.Length; i++)
        {
            // For i = 0 this reads Shop → Tricks → JumpLevel1. The AsInt result is then cast to
            // ProtectedInt.
            ShopTricksJump[i] = (ProtectedInt)JSON.Parse(GCCconfigsHandler.GetParamConfigToString("Shop"))["Tricks"]["JumpLevel" + (i + 1).ToString()].AsInt;
        }

        for (int i = 0; i < ShopTricksSlide.Length; i++)
        {
            ShopTricksSlide[i] = (ProtectedInt)JSON.Parse(GCCconfigsHandler.GetParamConfigToString("Shop"))["Tricks"]["SlideLevel" + (i + 1).ToString()].AsInt;
        }

        for (int i = 0; i < ShopBoots.Length; i++)
        {
            ShopBoots[i] = (ProtectedInt)JSON.Parse(GCCconfigsHandler.GetParamConfigToString("Shop"))["Boots"]["Level" + (i + 1).ToString()].AsInt;
        }

        for (int i = 0; i < ShopClothes.Length; i++)
        {
            ShopClothes[i] = (ProtectedInt)JSON.Parse(GCCconfigsHandler.GetParamConfigToString("Shop"))["Clothes"]["Level" + (i + 1).ToString()].AsInt;
        }

        for (int i = 0; i < CharacterStars.Length; i++)
        {
            CharacterStars[i] = (ProtectedInt)JSON.Parse(GCCconfigsHandler.GetParamConfigToString("Characters"))[(i + 1).ToString()]["Stars"].AsInt;
        }

        for (int i = 0; i < CharacterBones.Length; i++)
        {
            CharacterBones[i] = (ProtectedInt)JSON.Parse(GCCconfigsHandler.GetParamConfigToString("Characters"))[(i + 1).ToString()]["Bones"].AsInt;
        }

        for (int i = 0; i < BootSpeed.Length; i++)
        {
            // Index i maps directly to key Level{i}, so BootSpeed[0] to BootSpeed[3] read Level0
            // to Level3. The node is converted to float implicitly.
            BootSpeed[i] = JSON.Parse(GCCconfigsHandler.GetParamConfigToString("BootSpeed"))["Level" + i];
        }

        for (int i = 0; i < TrickScoresJump.Length; i++)
        {
            TrickScoresJump[i] = (ProtectedInt)JSON.Parse(GCCconfigsHandler.GetParamConfigToString("TrickScores"))["JumpLevel" + i].AsInt;
        }

        for (int i = 0; i < TrickScoresSlide.Length; i++)
        {
            TrickScoresSlide[i] = (ProtectedInt)JSON.Parse(GCCconfigsHandler.GetParamConfigToString("TrickScores"))["SlideLevel" + i].AsInt;
        }

        EnergyMaximum = (ProtectedInt)JSON.Parse(GCCconfigsHandler.GetParamConfigToString("Energy"))["Maximum"].AsInt;
        EnergyStart = (ProtectedInt)JSON.Parse(GCCconfigsHandler.GetParamConfigToString("Energy"))["Start"].AsInt;
        EnergyRecoveryTime = (ProtectedInt)JSON.Parse(GCCconfigsHandler.GetParamConfigToString("Energy"))["RecoveryTime"].AsInt;
        EnergyRecoveryAmount = (ProtectedInt)JSON.Parse(GCCconfigsHandler.GetParamConfigToString("Energy"))["RecoveryAmount"].AsInt;

        for (int i = 0; i < EnemyTrickScore.Length; i++)
        {
            // With levelsCount at 18, this fills indices 0 to 17 from Enemy → TrickScore → Level1
            // to Level18.
            EnemyTrickScore[i] = (ProtectedInt)JSON.Parse(GCCconfigsHandler.GetParamConfigToString("Enemy"))["TrickScore"]["Level" + (i + 1).ToString()].AsInt;
        }

        for (int i = 0; i < EnemySpeed.Length; i++)
        {
            EnemySpeed[i] = JSON.Parse(GCCconfigsHandler.GetParamConfigToString("Enemy"))["Speed"]["Level" + (i + 1).ToString()];
        }
        EnemySpeedRunners = JSON.Parse(GCCconfigsHandler.GetParamConfigToString("Enemy"))["Speed"]["Runners"];



        RunnersSpeedCoefA = JSON.Parse(GCCconfigsHandler.GetParamConfigToString("RunnersSpeedCoef"))["A"];
        RunnersSpeedCoefB = JSON.Parse(GCCconfigsHandler.GetParamConfigToString("RunnersSpeedCoef"))["B"];

        for (int i = 0; i < CoinsFinishBonus.Length; i++)
        {
            CoinsFinishBonus[i] = (ProtectedInt)JSON.Parse(GCCconfigsHandler.GetParamConfigToString("Coins"))["FinishBonus"]["Level" + (i + 1).ToString()].AsInt;
        }

        for (int i = 0; i < CoinsDistanceBonus.Length; i++)
        {
            CoinsDistanceBonus[i] = (ProtectedInt)JSON.Parse(GCCconfigsHandler.GetParamConfigToString("Coins"))["DistanceBonus"]["Level" + (i + 1).ToString()].AsInt;
        }

        for (int i = 0; i < LevelDistance.Length; i++)
        {
            LevelDistance[i] = (ProtectedInt)JSON.Parse(GCCconfigsHandler.GetParamConfigToString("LevelDistance"))["Level" + (i + 1).ToString()].AsInt;
        }

        ADSPercStoryWin = JSON.Parse(GCCconfigsHandler.GetParamConfigToString("InterstitialPerc"))["StoryWin"];
        ADSPercStoryLose = JSON.Parse(GCCconfigsHandler.GetParamConfigToString("InterstitialPerc"))["StoryLose"];
        ADSPercRunnerWin = JSON.Parse(GCCconfigsHandler.GetParamConfigToString("InterstitialPerc"))["RunnerWin"];
        ADSPercBonebreakerWin = JSON.Parse(GCCconfigsHandler.GetParamConfigToString("InterstitialPerc"))["BonebreakerWin"];

        TimerStart = JSON.Parse(GCCconfigsHandler.GetParamConfigToString("TimerTrain"))["TimerStart"];
        TimerUp = JSON.Parse(GCCconfigsHandler.GetParamConfigToString("TimerTrain"))["TimerUp"];
        TimerDown = JSON.Parse(GCCconfigsHandler.GetParamConfigToString("TimerTrain"))["TimerDown"];

        ComboXStart = JSON.Parse(GCCconfigsHandler.GetParamConfigToString("Combo"))["ComboXStart"];
        ComboStep = JSON.Parse(GCCconfigsHandler.GetParamConfigToString("Combo"))["ComboStep"];
        ComboSpeedDownCoef = JSON.Parse(GCCconfigsHandler.GetParamConfigToString("Combo"))["ComboSpeedDownCoef"];

        ComboForCoins = JSON.Parse(GCCconfigsHandler.GetParamConfigToString("Combo"))["ComboForCoins"];
        ComboForScore = JSON.Parse(GCCconfigsHandler.GetParamConfigToString("Combo"))["ComboForScore"];

        // Only the integer 1 enables the time mode. 0, 2 or any other value leaves FreerunTimeMode
        // false.
        if (JSON.Parse(GCCconfigsHandler.GetParamConfigToString("Freerun"))["FreerunTimeMode"].AsInt == 1)
            FreerunTimeMode = true;
        else
            FreerunTimeMode = false;

        ScoresForWin = JSON.Parse(GCCconfigsHandler.GetParamConfigToString("FRModeForScores"))["ScoresForWin"];
        TimeLevel_ForScores = JSON.Parse(GCCconfigsHandler.GetParamConfigToString("FRModeForScores"))["TimeLevel"];
        ScoresForWinUp = JSON.Parse(GCCconfigsHandler.GetParamConfigToString("FRModeForScores"))["ScoresForWinUp"];
        TimeLevelUp_ForScores = JSON.Parse(GCCconfigsHandler.GetParamConfigToString("FRModeForScores"))["TimeLevelUp"];
        TimeUpForReward_ForScores = JSON.Parse(GCCconfigsHandler.GetParamConfigToString("FRModeForScores"))["TimeUpForReward"];

        ComboToActiveCheckpoint = JSON.Parse(GCCconfigsHandler.GetParamConfigToString("FRModeCheckpointsForCombos"))["ComboToActiveCheckpoint"];
        TimeLevel_CheckpointsForCombos = JSON.Parse(GCCconfigsHandler.GetParamConfigToString("FRModeCheckpointsForCombos"))["TimeLevel_CheckpointsForCombos"];
        IncrementCombo = JSON.Parse(GCCconfigsHandler.GetParamConfigToString("FRModeCheckpointsForCombos"))["IncrementCombo"];

        TimeUp = JSON.Parse(GCCconfigsHandler.GetParamConfigToString("FRModeCheckpointsForCombos"))["TimeUp"];
        TimeDown = JSON.Parse(GCCconfigsHandler.GetParamConfigToString("FRModeCheckpointsForCombos"))["TimeDown"];

        TimeUpForReward_CheckpointsForCombos = JSON.Parse(GCCconfigsHandler.GetParamConfigToString("FRModeCheckpointsForCombos"))["TimeUpForReward_CheckpointsForCombos"];

        CostMode_FindCheckPoints = JSON.Parse(GCCconfigsHandler.GetParamConfigToString("FRCostMode"))["CostMode_FindCheckPoints"];
        CostMode_ForScores = JSON.Parse(GCCconfigsHandler.GetParamConfigToString("FRCostMode"))["CostMode_ForScores"];
        CostMode_CheckpointsForCombos = JSON.Parse(GCCconfigsHandler.GetParamConfigToString("FRCostMode"))["CostMode_CheckpointsForCombos"];
        CostMode_CheckpointsForOneCombo = JSON.Parse(GCCconfigsHandler.GetParamConfigToString("FRCostMode"))["CostMode_CheckpointsForOneCombo"];

        CostMode_FindCheckPoints2 = JSON.Parse(GCCconfigsHandler.GetParamConfigToString("FRCostMode"))["CostMode_FindCheckPoints2"];
        CostMode_ForScores2 = JSON.Parse(GCCconfigsHandler.GetParamConfigToString("FRCostMode"))["CostMode_ForScores2"];
        CostMode_CheckpointsForCombos2 = JSON.Parse(GCCconfigsHandler.GetParamConfigToString("FRCostMode"))["CostMode_CheckpointsForCombos2"];
        CostMode_CheckpointsForOneCombo2 = JSON.Parse(GCCconfigsHandler.GetParamConfigToString("FRCostMode"))["CostMode_CheckpointsForOneCombo2"];

        TimeWaitingForReward = JSON.Parse(GCCconfigsHandler.GetParamConfigToString("RewardPreferences"))["TimeWaitingForReward"];
        notifictionRegularTime = JSON.Parse(GCCconfigsHandler.GetParamConfigToString("NotificationPreferences"))["NotifictionRegularTime"];
        
        GetCoinsAvailablePreiod = JSON.Parse(GCCconfigsHandler.GetParamConfigToString("GetCoinsPreferences"))["GetCoinsAvailablePreiod"];
        
        // A new array is allocated on every Initialize call, replacing any earlier one.
        GetCoins = new int[3];

        GetCoins[0] = JSON.Parse(GCCconfigsHandler.GetParamConfigToString("GetCoinsPreferences"))["GetCoins1"];
        GetCoins[1] = JSON.Parse(GCCconfigsHandler.GetParamConfigToString("GetCoinsPreferences"))["GetCoins2"];
        GetCoins[2] = JSON.Parse(GCCconfigsHandler.GetParamConfigToString("GetCoinsPreferences"))["GetCoins3"];
        
        RewardMaxCountForNoADS = JSON.Parse(GCCconfigsHandler.GetParamConfigToString("RewardPreferences"))["RewardMaxCountForNoADS"];
        // Read with AsInt before the cast to ProtectedInt, like the other protected values.
        NoADSTime = (ProtectedInt)JSON.Parse(GCCconfigsHandler.GetParamConfigToString("RewardPreferences"))["NoADSTime"].AsInt;
        
        RewardMaxCountForCharacter = JSON.Parse(GCCconfigsHandler.GetParamConfigToString("RewardPreferences"))["RewardMaxCountForCharacter"];

        ScoresForWin1 = JSON.Parse(GCCconfigsHandler.GetParamConfigToString("FRModeForScores"))["ScoresForWin1"];
        TimeLevel_ForScores1 = JSON.Parse(GCCconfigsHandler.GetParamConfigToString("FRModeForScores"))["TimeLevel1"];
        ScoresForWinUp1 = JSON.Parse(GCCconfigsHandler.GetParamConfigToString("FRModeForScores"))["ScoresForWinUp1"];
        TimeLevelUp_ForScores1 = JSON.Parse(GCCconfigsHandler.GetParamConfigToString("FRModeForScores"))["TimeLevelUp1"];
        TimeUpForReward_ForScores1 = JSON.Parse(GCCconfigsHandler.GetParamConfigToString("FRModeForScores"))["TimeUpForReward1"];

        ComboToActiveCheckpoint1 = JSON.Parse(GCCconfigsHandler.GetParamConfigToString("FRModeCheckpointsForCombos"))["ComboToActiveCheckpoint1"];
        TimeLevel_CheckpointsForCombos1 = JSON.Parse(GCCconfigsHandler.GetParamConfigToString("FRModeCheckpointsForCombos"))["TimeLevel_CheckpointsForCombos1"];
        IncrementCombo1 = JSON.Parse(GCCconfigsHandler.GetParamConfigToString("FRModeCheckpointsForCombos"))["IncrementCombo1"];

        TimeUp1 = JSON.Parse(GCCconfigsHandler.GetParamConfigToString("FRModeCheckpointsForCombos"))["TimeUp1"];
        TimeDown1 = JSON.Parse(GCCconfigsHandler.GetParamConfigToString("FRModeCheckpointsForCombos"))["TimeDown1"];

        TimeUpForReward_CheckpointsForCombos1 = JSON.Parse(GCCconfigsHandler.GetParamConfigToString("FRModeCheckpointsForCombos"))["TimeUpForReward_CheckpointsForCombos1"];

        // Uses the same integer-1 check as FreerunTimeMode, here on RewardPreferences →
        // RewardAbilityAfterLose.
        if (JSON.Parse(GCCconfigsHandler.GetParamConfigToString("RewardPreferences"))["RewardAbilityAfterLose"].AsInt == 1)
            RewardAbilityAfterLose = true;
        else
            RewardAbilityAfterLose = false;



        Ads_AllTraceurs_ActivateStep = JSON.Parse(GCCconfigsHandler.GetParamConfigToString("CustomeAds"))["AllTraceurs"]["ActivateStep"];
        if (JSON.Parse(GCCconfigsHandler.GetParamConfigToString("CustomeAds"))["AllTraceurs"]["ShowAtStart"].AsInt == 1)
            Ads_AllTraceurs_showAtStart = true;
        else
            Ads_AllTraceurs_showAtStart = false;

        rewardContinue = JSON.Parse(GCCconfigsHandler.GetParamConfigToString("ContinueGame"))["Reward_continue"];
        restartRound = JSON.Parse(GCCconfigsHandler.GetParamConfigToString("ContinueGame"))["Restart_round"];
        menuAfterTutorial = JSON.Parse(GCCconfigsHandler.GetParamConfigToString("ContinueGame"))["Menu_after_tutorial"];


        scoreLittleCoins = JSON.Parse(GCCconfigsHandler.GetParamConfigToString("Inapp"))["scoreLittleCoins"];
        scoreMediumCoins = JSON.Parse(GCCconfigsHandler.GetParamConfigToString("Inapp"))["scoreMediumCoins"];
        scoreManyCoins = JSON.Parse(GCCconfigsHandler.GetParamConfigToString("Inapp"))["scoreManyCoins"];

        // Only the "Location1" array of the TimeRace section is read. The loop condition parses
        // the section again on every pass to get the element count.
        for (int i = 0; i < JSON.Parse(GCCconfigsHandler.GetParamConfigToString("TimeRace"))["Location1"].AsArray.Count; i++)
        {
            // Each element is turned back into JSON text with ToString and parsed again as a
            // JSONObject. Its fields are then read through GetField, with n for numbers and b for
            // booleans.
            var entryJson = new JSONObject(JSON.Parse(GCCconfigsHandler.GetParamConfigToString("TimeRace"))["Location1"].AsArray[i].ToString());
            var temp = new TimeRace();
            // The numeric value is truncated when cast to int, so a Level of 3.9 becomes 3.
            temp.level = (int)entryJson.GetField("Level").n;
            temp.addTime = entryJson.GetField("AddTimeFromCheckPoint").n;
            temp.time = entryJson.GetField("Time").n;
            temp.timer = entryJson.GetField("Timer").b;
            // Entries are appended to whatever timeMode already holds, and the list is never
            // cleared here.
            timeMode.Add(temp);
        }
        // OrderBy is a stable sort, so entries with equal levels keep their config order. ToList
        // assigns a new list, so a reference taken before this line still points to the unsorted
        // one.
        timeMode = timeMode.OrderBy(x => x.level).ToList();




    }


}
/// <summary>
/// One timing entry of the time race for a single level. Marked Serializable so Unity can serialize
/// it.
/// </summary>
[System.Serializable]
public class TimeRace
{
    /// <summary>
    /// Initialize overwrites all four fields from the config. These defaults apply only to TimeRace
    /// objects created elsewhere.
    /// </summary>
    public int level = 0;
    public bool timer = true;
    public float time = 15;
    public float addTime = 0.75f;

}
