/*
 * Turns game, shop, ad and purchase events into EventManager.LogEvent calls, each with an event
 * name and an optional dictionary of string parameters. Several parameters are not passed in but
 * read from saved preferences, as indices into the static name arrays below, or from GameStats.
 * Every method is static and builds its own dictionary, so the class keeps no state between calls.
 * The event names and keys are the strings the analytics backend receives, so renaming one changes
 * what gets logged.
 */
using System.Collections.Generic;
using AnalytiAll;

public class Analytics
{
    #region Variables

    /// <summary>
    /// Indexed by the saved ChosenMode, which must be 0 to 4. Any other value makes the array
    /// access throw IndexOutOfRangeException.
    /// </summary>
    public static string[] modes = { "Checkpoint Run", "Chase For Points", "Combo Trial", "Combo Race", "Rival Run" };
    /// <summary>
    /// Indexed by the saved ChosenLocation, which must be 0 to 2.
    /// </summary>
    public static string[] locations = { "Construction site", "Training base", "Depo" };
    public static string[] difficulties = { "Easy", "Medium", "Hard", "Super Hard" };
    /// <summary>
    /// Indexed by the saved CurrentButtonShop, which must be 0 to 3.
    /// </summary>
    public static string[] Category = { "Special Offer", "Start Pack", "Characters", "Coins and respect points" };

    #endregion
    #region Main

    /// <summary>
    /// Events without parameters log only their name.
    /// </summary>
    public static void FirstLaunch()
    {
        EventManager.LogEvent("FirstLaunch");
    }

    public static void TutorialStart()
    {
        EventManager.LogEvent("TutorialStart");
    }

    public static void TutorialEnd()
    {
        EventManager.LogEvent("TutorialEnd");
    }

    public static void TutorialEndButton(string buttonName)
    {
        // Dictionary.Add throws on a repeated key, so each key may appear only once per event;
        // every method here uses distinct keys.
        Dictionary<string, string> eventParameters = new Dictionary<string, string>();
        eventParameters.Add("Button", buttonName);
        EventManager.LogEvent("TutorialEndButton", eventParameters);
    }

    public static void Ads_BeggarShow()
    {
        EventManager.LogEvent("Ads_BeggarShow");
    }
    public static void Ads_BeggarCancel()
    {
        EventManager.LogEvent("Ads_BeggarCancel");
    }
    public static void Ads_BeggarTapBuy()
    {
        EventManager.LogEvent("Ads_BeggarTapBuy");
    }

    public static void Level_Start(string roundNum)
    {
        Dictionary<string, string> eventParameters = new Dictionary<string, string>();
        // A saved ChosenMode of 2 logs the mode as "Combo Trial".
        eventParameters.Add("Mode", modes[PlayerPrefsHelper.GetInt("ChosenMode", 0)]);
        eventParameters.Add("Round", roundNum);
        // The character is logged as the saved number, not as a name.
        eventParameters.Add("Character", PlayerPrefsHelper.GetInt("ChosenCharacter", 0).ToString());
        EventManager.LogEvent("Level_Start", eventParameters);
    }

    /// <summary>
    /// Without a round, the character comes from GameStats.GetCharacter rather than the
    /// ChosenCharacter preference. The two overloads can therefore log different characters if
    /// those sources disagree.
    /// </summary>
    public static void Level_Start()
    {
        Dictionary<string, string> eventParameters = new Dictionary<string, string>();
        eventParameters.Add("Mode", modes[PlayerPrefsHelper.GetInt("ChosenMode", 0)]);
        eventParameters.Add("Character", GameStats.GetCharacter().ToString());
        EventManager.LogEvent("Level_Start", eventParameters);
    }

    /// <summary>
    /// The round form takes the character from GameStats, while the two-argument form below reads
    /// ChosenCharacter.
    /// </summary>
    public static void Level_End(string roundNum, string points, string result)
    {
        Dictionary<string, string> eventParameters = new Dictionary<string, string>();
        eventParameters.Add("Mode", modes[PlayerPrefsHelper.GetInt("ChosenMode", 0)]);
        eventParameters.Add("Round", roundNum);
        eventParameters.Add("Character", GameStats.GetCharacter().ToString());
        eventParameters.Add("Points", points);
        eventParameters.Add("Result", result);
        EventManager.LogEvent("Level_End", eventParameters);
    }

    public static void Level_End(string points, string result)
    {
        Dictionary<string, string> eventParameters = new Dictionary<string, string>();
        eventParameters.Add("Mode", modes[PlayerPrefsHelper.GetInt("ChosenMode", 0)]);
        eventParameters.Add("Character", PlayerPrefsHelper.GetInt("ChosenCharacter", 0).ToString());
        eventParameters.Add("Points", points);
        eventParameters.Add("Result", result);
        EventManager.LogEvent("Level_End", eventParameters);
    }

    public static void Level_End_Button(string buttonName)
    {
        Dictionary<string, string> eventParameters = new Dictionary<string, string>();
        eventParameters.Add("Button", buttonName);
        EventManager.LogEvent("Level_End_Button", eventParameters);
    }

    /// <summary>
    /// Same event name as the one-argument form, with the round added.
    /// </summary>
    public static void Level_End_Button(string buttonName, string roundNum)
    {
        Dictionary<string, string> eventParameters = new Dictionary<string, string>();
        eventParameters.Add("Button", buttonName);
        eventParameters.Add("Round", roundNum);
        EventManager.LogEvent("Level_End_Button", eventParameters);
    }

    public static void Menu_Choose_Loc()
    {
        Dictionary<string, string> eventParameters = new Dictionary<string, string>();
        // A saved ChosenLocation of 1 logs "Training base".
        eventParameters.Add("Location", locations[PlayerPrefsHelper.GetInt("ChosenLocation", 0)]);
        EventManager.LogEvent("Menu_Choose_Loc", eventParameters);
    }

    public static void Menu_Choose_Mode(string Unlock)
    {
        Dictionary<string, string> eventParameters = new Dictionary<string, string>();
        eventParameters.Add("Location", locations[PlayerPrefsHelper.GetInt("ChosenLocation", 0)]);
        // Unlock is logged as the caller passes it; location and mode come from preferences.
        eventParameters.Add("Mode", modes[PlayerPrefsHelper.GetInt("ChosenMode", 0)]);
        eventParameters.Add("Unlock", Unlock);
        EventManager.LogEvent("Menu_Choose_Mode", eventParameters);
    }

    public static void Menu_Choose_Character(string buttonName)
    {
        Dictionary<string, string> eventParameters = new Dictionary<string, string>();
        eventParameters.Add("Location", locations[PlayerPrefsHelper.GetInt("ChosenLocation", 0)]);
        eventParameters.Add("Mode", modes[PlayerPrefsHelper.GetInt("ChosenMode", 0)]);
        eventParameters.Add("Button", buttonName);
        EventManager.LogEvent("Menu_Choose_Character", eventParameters);
    }

    public static void Menu_Choose_Character_BuyForMoney()
    {
        Dictionary<string, string> eventParameters = new Dictionary<string, string>();
        eventParameters.Add("Character", PlayerPrefsHelper.GetInt("ChosenCharacter", 0).ToString());
        EventManager.LogEvent("Menu_Choose_Character_BuyForMoney", eventParameters);
    }

    /// <summary>
    /// Success and counter are logged as given, with no conversion or check.
    /// </summary>
    public static void Menu_Choose_Character_BuyForAds(string Success, string counter)
    {
        Dictionary<string, string> eventParameters = new Dictionary<string, string>();
        eventParameters.Add("Character", PlayerPrefsHelper.GetInt("ChosenCharacter", 0).ToString());
        eventParameters.Add("Success", Success);
        eventParameters.Add("Counter", counter);
        EventManager.LogEvent("Menu_Choose_Character_BuyForAds", eventParameters);
    }

    /// <summary>
    /// The difficulty string is logged as passed; it is not looked up in the difficulties array.
    /// </summary>
    public static void Menu_Choose_Duel(string Difficult)
    {
        Dictionary<string, string> eventParameters = new Dictionary<string, string>();
        eventParameters.Add("Difficult", Difficult);
        EventManager.LogEvent("Menu_Choose_Duel", eventParameters);
    }

    public static void Menu_Achive()
    {
        EventManager.LogEvent("Menu_Achive");
    }

    public static void Menu_Settings()
    {
        EventManager.LogEvent("Menu_Settings");
    }

    public static void Menu_Settings_Side(string side)
    {
        Dictionary<string, string> eventParameters = new Dictionary<string, string>();
        eventParameters.Add("Side", side);
        EventManager.LogEvent("Menu_Settings_Side", eventParameters);
    }

    public static void Menu_Settings_Controls(string controls)
    {
        Dictionary<string, string> eventParameters = new Dictionary<string, string>();
        eventParameters.Add("Controls", controls);
        EventManager.LogEvent("Menu_Settings_Controls", eventParameters);
    }

    public static void Menu_FreeCoins()
    {
        EventManager.LogEvent("Menu_FreeCoins");
    }

    public static void Menu_FreeCoins_Turn(string success)
    {
        Dictionary<string, string> eventParameters = new Dictionary<string, string>();
        eventParameters.Add("Success", success);
        EventManager.LogEvent("Menu_FreeCoins_Turn", eventParameters);
    }

    public static void Menu_NoAds()
    {
        EventManager.LogEvent("Menu_NoAds");
    }

    public static void Menu_NoAds_BuyForMoney()
    {
        EventManager.LogEvent("Menu_NoAds_BuyForMoney");
    }

    /// <summary>
    /// Same Success and Counter keys as the character purchase-for-ads event.
    /// </summary>
    public static void Menu_NoAds_BuyForAds(string success, string counter)
    {
        Dictionary<string, string> eventParameters = new Dictionary<string, string>();
        eventParameters.Add("Success", success);
        eventParameters.Add("Counter", counter);
        EventManager.LogEvent("Menu_NoAds_BuyForAds", eventParameters);
    }

    #endregion
    #region Shop

    public static void Menu_Shop()
    {
        Dictionary<string, string> eventParameters = new Dictionary<string, string>();
        // A saved CurrentButtonShop of 3 logs "Coins and respect points".
        eventParameters.Add("Category", Category[PlayerPrefsHelper.GetInt("CurrentButtonShop", 0)]);
        EventManager.LogEvent("Menu_Shop", eventParameters);
    }

    public static void Menu_Shop_Buy(string purchaseName)
    {
        Dictionary<string, string> eventParameters = new Dictionary<string, string>();
        eventParameters.Add("Category", Category[PlayerPrefsHelper.GetInt("CurrentButtonShop", 0)]);
        eventParameters.Add("Purchase", purchaseName);
        EventManager.LogEvent("Menu_Shop_Buy", eventParameters);
    }

    #endregion
    #region Ads

    public static void CrossClick()
    {
        EventManager.LogEvent("CrossClick");
    }

    /// <summary>
    /// AdsManager logs this from ShowAds, Ads_Imp on interstitial impression and Ads_Close on
    /// close; the rewarded handlers log Reward_Imp and Reward_Close.
    /// </summary>
    public static void Ads_Show()
    {
        EventManager.LogEvent("Ads_Show");
    }

    public static void Ads_Imp()
    {
        EventManager.LogEvent("Ads_Imp");
    }

    public static void Ads_Close()
    {
        EventManager.LogEvent("Ads_Close");
    }

    public static void Reward_Show()
    {
        EventManager.LogEvent("Reward_Show");
    }

    public static void Reward_Imp()
    {
        EventManager.LogEvent("Reward_Imp");
    }

    public static void Reward_Close()
    {
        EventManager.LogEvent("Reward_Close");
    }

    #endregion
    #region Purchase

    /// <summary>
    /// The three purchase events share the Purchase and callFrom keys, so a call can be matched
    /// with its success or failure.
    /// </summary>
    public static void Purchase_Call(string purchaseName, string callFrom)
    {
        Dictionary<string, string> eventParameters = new Dictionary<string, string>();
        eventParameters.Add("Purchase", purchaseName);
        eventParameters.Add("callFrom", callFrom);
        EventManager.LogEvent("Purchase_Call", eventParameters);
    }

    public static void Purchase_Fail(string purchaseName, string callFrom, string fail)
    {
        Dictionary<string, string> eventParameters = new Dictionary<string, string>();
        eventParameters.Add("Purchase", purchaseName);
        eventParameters.Add("callFrom", callFrom);
        eventParameters.Add("Fail", fail);
        EventManager.LogEvent("Purchase_Fail", eventParameters);
    }

    public static void Purchase_Success(string purchaseName, string callFrom)
    {
        Dictionary<string, string> eventParameters = new Dictionary<string, string>();
        eventParameters.Add("Purchase", purchaseName);
        eventParameters.Add("callFrom", callFrom);
        EventManager.LogEvent("Purchase_Success", eventParameters);
    }
    #endregion
    #region Panels and offers

    /// <summary>
    /// The three-argument form reports how the tutorial level ended.
    /// </summary>
    public static void TutorialEnd(string result, string stars, string points)
    {
        // Reuses the TutorialEnd event name, so the same event is logged both with and without
        // these parameters.
        Dictionary<string, string> eventParameters = new Dictionary<string, string>();
        eventParameters.Add("Result", result);
        eventParameters.Add("Stars", stars);
        eventParameters.Add("Points", points);
        EventManager.LogEvent("TutorialEnd", eventParameters);
    }

    public static void FreeRun_Start()
    {
        EventManager.LogEvent("FreeRun_Start");
    }

    public static void Menu_Choose_Level()
    {
        EventManager.LogEvent("Menu_Choose_Level");
    }

    public static void Menu_Unlock_Stage(int stage)
    {
        Dictionary<string, string> eventParameters = new Dictionary<string, string>();
        // The stage number is sent as text.
        eventParameters.Add("Stage", stage.ToString());
        EventManager.LogEvent("Menu_Unlock_Stage", eventParameters);
    }

    public static void Menu_Offer()
    {
        EventManager.LogEvent("Menu_Offer");
    }

    public static void CharacterScreen_Show()
    {
        EventManager.LogEvent("CharacterScreen_Show");
    }

    public static void Open_Shop(string callFrom)
    {
        Dictionary<string, string> eventParameters = new Dictionary<string, string>();
        eventParameters.Add("callFrom", callFrom);
        EventManager.LogEvent("Open_Shop", eventParameters);
    }

    public static void OpenAddTimePanel()
    {
        EventManager.LogEvent("OpenAddTimePanel");
    }

    public static void CloseAddTimePanel()
    {
        EventManager.LogEvent("CloseAddTimePanel");
    }

    public static void OpenCrossPanel()
    {
        EventManager.LogEvent("OpenCrossPanel");
    }

    public static void CloseCrossPanel()
    {
        EventManager.LogEvent("CloseCrossPanel");
    }

    public static void BuyAdsForRespect()
    {
        EventManager.LogEvent("BuyAdsForRespect");
    }

    public static void OpenTryCharacter(string characterName, bool free)
    {
        Dictionary<string, string> eventParameters = new Dictionary<string, string>();
        eventParameters.Add("Character", characterName);
        // bool.ToString gives "True" or "False".
        eventParameters.Add("Free", free.ToString());
        EventManager.LogEvent("OpenTryCharacter", eventParameters);
    }

    public static void CloseTryCharacter(string characterName, bool free)
    {
        Dictionary<string, string> eventParameters = new Dictionary<string, string>();
        eventParameters.Add("Character", characterName);
        eventParameters.Add("Free", free.ToString());
        EventManager.LogEvent("CloseTryCharacter", eventParameters);
    }

    public static void BuyTryCharacter(string characterName, bool free)
    {
        Dictionary<string, string> eventParameters = new Dictionary<string, string>();
        eventParameters.Add("Character", characterName);
        eventParameters.Add("Free", free.ToString());
        EventManager.LogEvent("BuyTryCharacter", eventParameters);
    }

    /// <summary>
    /// A separate event from Ads_BeggarShow, which AdsManager logs when the beggar panel opens;
    /// this one carries the caller's beggar name.
    /// </summary>
    public static void BeggarShow(string beggar)
    {
        Dictionary<string, string> eventParameters = new Dictionary<string, string>();
        eventParameters.Add("Beggar", beggar);
        EventManager.LogEvent("BeggarShow", eventParameters);
    }

    public static void BeggarCancel(string beggar)
    {
        Dictionary<string, string> eventParameters = new Dictionary<string, string>();
        eventParameters.Add("Beggar", beggar);
        EventManager.LogEvent("BeggarCancel", eventParameters);
    }

    public static void BeggarTapBuy()
    {
        EventManager.LogEvent("BeggarTapBuy");
    }

    public static void OfferShow(string offer)
    {
        Dictionary<string, string> eventParameters = new Dictionary<string, string>();
        eventParameters.Add("Offer", offer);
        EventManager.LogEvent("OfferShow", eventParameters);
    }

    public static void OfferClose(string offer)
    {
        Dictionary<string, string> eventParameters = new Dictionary<string, string>();
        eventParameters.Add("Offer", offer);
        EventManager.LogEvent("OfferClose", eventParameters);
    }

    public static void WelcomeOfferShow()
    {
        EventManager.LogEvent("WelcomeOfferShow");
    }

    public static void WelcomeOfferCancel()
    {
        EventManager.LogEvent("WelcomeOfferCancel");
    }

    public static void WelcomeOfferTapBuy()
    {
        EventManager.LogEvent("WelcomeOfferTapBuy");
    }

    /// <summary>
    /// The Screen value is the caller's string.
    /// </summary>
    public static void BlackFridayOfferShow(string screen)
    {
        Dictionary<string, string> eventParameters = new Dictionary<string, string>();
        eventParameters.Add("Screen", screen);
        EventManager.LogEvent("BlackFridayOfferShow", eventParameters);
    }

    public static void BlackFridayOfferCancel(string screen)
    {
        Dictionary<string, string> eventParameters = new Dictionary<string, string>();
        eventParameters.Add("Screen", screen);
        EventManager.LogEvent("BlackFridayOfferCancel", eventParameters);
    }

    public static void BlackFridayOfferTapBuy(string screen)
    {
        Dictionary<string, string> eventParameters = new Dictionary<string, string>();
        eventParameters.Add("Screen", screen);
        EventManager.LogEvent("BlackFridayOfferTapBuy", eventParameters);
    }
    #endregion
}
