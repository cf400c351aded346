/*
 * Static store of saved player progress and settings, each value under its own PlayerPrefs key
 * built from the indexes passed in, so reads and writes must use the same location, stage, level,
 * character and skin numbers. Respect goes through PlayerPrefsHelper instead of PlayerPrefs.
 * Getters fall back to a default for a missing key, and flags are stored as 1 or 0. A few static
 * fields hold session state that is never saved, and a static constructor counts completed store
 * purchases by id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameStats {

	//Star count for level
	//________________________________
	public static void SetStarForLevel (int location, int stage, int level, int star) {
		// Location 1, stage 0, level 2 is saved under "Complete Location = 1 Stage = 0 Level = 2".
		PlayerPrefs.SetInt("Complete Location = " + location + " Stage = " + stage + " Level = " + level, star);
	}

	public static int GetStarForLevel (int location, int stage, int level) {
		return PlayerPrefs.GetInt("Complete Location = " + location + " Stage = " + stage + " Level = " + level, 0);
	}
	//________________________________

	//Current location info
	//________________________________
	public static void SetLocation (int location) {
		PlayerPrefs.SetInt("CurrentLocation", location);
	}
	
	public static int GetLocation () {
		return PlayerPrefs.GetInt("CurrentLocation", 0);
	}
	//________________________________

	//Current character info
	//________________________________
	public static void SetCharacter (int character) {
		PlayerPrefs.SetInt("ChosenCharacter", character);
	}
	
	// During a try game the tried character; every way out of the try clears tryCharacterActive.
	public static int GetCharacter () {
		return tryCharacterActive ? tryCharacter : PlayerPrefs.GetInt("ChosenCharacter", 0);
	}

	public static void SetSelectCharacter (int character) {
		PlayerPrefs.SetInt("SelectCharacter", character);
	}
	
	public static int GetSelectCharacter () {
		return PlayerPrefs.GetInt("SelectCharacter", 0);
	}
	
	public static void SetSkin (int character, int skin) {
		PlayerPrefs.SetInt("Skin_Character" + character, skin);
	}
	
	public static int GetSkin (int character) {
		// No default is given, so an unset character reads 0, the first skin; GetSelectSkin
		// behaves the same.
		return PlayerPrefs.GetInt("Skin_Character" + character);
	}

	public static void SetSelectSkin (int character, int skin) {
		PlayerPrefs.SetInt("SelectSkin_Character" + character, skin);
	}
	
	public static int GetSelectSkin (int character) {
		return PlayerPrefs.GetInt("SelectSkin_Character" + character);
	}
	//________________________________

	//Profile parameters
	//________________________________
	public static void SetProfileLevel (int level) {
		PlayerPrefs.SetInt("ProfileLevel", level);
	}

	public static int GetProfileLevel () {
		return PlayerPrefs.GetInt("ProfileLevel", 1);
	}
	
	public static void SetProfileExp (int exp) {
		PlayerPrefs.SetInt("ProfileExperience", exp);
	}
	
	public static int GetProfileExp () {
		return PlayerPrefs.GetInt("ProfileExperience", 0);
	}

	public static void SetRespect (int point) {
		// -50 is stored as 0 and anything above 99999999 as 99999999. The value is kept through
		// PlayerPrefsHelper, so only GetRespect reads it back.
		point = Mathf.Clamp(point, 0, 99999999);
		PlayerPrefsHelper.SetInt("PayScores", point);
	}

	public static int GetRespect () {
		return PlayerPrefsHelper.GetInt("PayScores", 0);
	}

	public static string RescpectTextFormat (string value) {
		string balance = string.Empty;
		bool summStart = false;
		// Only leading zeros are wrapped in grey rich-text tags: "000120" gives three grey zeros
		// followed by "120", zeros after the first other character stay plain, and an all-zero
		// string is grey throughout.
		for (int i = 0 ; i < value.Length ; i ++) {
			if (value[i] != '0') {
				if(summStart == false) {
					summStart = true;
				}
				balance += value[i];
			}
			else {
				if(summStart == false) {
					balance += "<color=grey>"+ value[i] +"</color>";
				}
				else {
					balance += value[i];
				}
			}
		}

		return balance;
	}
	//________________________________

	private static int GainExperience(int level) {
		int minExperience = 100, stepExperience = 50;
		return minExperience + stepExperience * (level - 1);
	}

	public static int TotalExperience(int level) {
		int minExperience = 100, stepExperience = 240;
		// Level 1 needs 100 and each further level 240 more, so level 3 gives 580.
		return minExperience + stepExperience * (level - 1);
	}

	public static void SetBoughtCharacter (int character, bool bought) {
		PlayerPrefs.SetInt("Character" + character + "Bought", bought ? 1 : 0);
	}
	
	public static bool GetBoughtCharacter (int character) {
		// An unset key reads 0, so not owned; only a stored 1 counts. The skin, stage and no-ads
		// flags below read the same way.
		return PlayerPrefs.GetInt("Character" + character + "Bought") == 1 ? true : false;
	}

	public static void SetBoughtSkin (int character, int skin, bool bought) {
		PlayerPrefs.SetInt("Character" + character + "Skin" + skin + "Bought", bought ? 1 : 0);
	}
	
	public static bool GetBoughtSkin (int character, int skin) {
		return PlayerPrefs.GetInt("Character" + character + "Skin" + skin + "Bought") == 1 ? true : false;
	}
	
	public static void SetBoughtStage (int location, int stage, bool bought) {
		PlayerPrefs.SetInt("Location" + location + "Stage" + stage + "Bought", bought ? 1 : 0);
	}
	
	public static bool GetBoughtStage (int location, int stage) {
		return PlayerPrefs.GetInt("Location" + location + "Stage" + stage + "Bought") == 1 ? true : false;
	}

	public static void SetBoughtNoAds (bool bought) {
		PlayerPrefs.SetInt("NoAds", bought ? 1 : 0);
	}
	
	public static bool GetBoughtNoAds () {
		return PlayerPrefs.GetInt("NoAds") == 1 ? true : false;
	}

	//Session state, not saved
	//________________________________
	public static bool inMenu;
	/// <summary>
	/// These statics exist only for the running process and start as false or 0 on each launch.
	/// </summary>
	public static bool fullLoading;

	/// <summary>
	/// The index GetCharacter returns while tryCharacterActive is set.
	/// </summary>
	public static int tryCharacter;
	public static bool tryCharacterActive;
	// Games played since the try-character panel was last offered.
	public static int tryGame;

	public static int NumberOfShopSubPanel;
	//________________________________

	//Store product ids
	//________________________________
	public const string VipID = "vip";
	public const string startOfferID = "start_offer";
	public const string no_adsID = "no_ads";
	public const string small_gold_packID = "small_gold_pack";
	public const string medium_gold_packID = "medium_gold_pack";
	public const string large_gold_packID = "large_gold_pack";

	/// <summary>
	/// The static constructor runs once, before the first use of a GameStats method or non-constant
	/// field; the const ids do not trigger it, so purchases completed before that are not counted.
	/// </summary>
	static GameStats () {
		// Every completed store purchase is counted under its id.
		StoreManager.CompletePurchaseEvent += AddBoughtPurchase;
	}

	private static void AddBoughtPurchase (string id) {
		// The count grows by one per completion, so a pack bought twice reads 2.
		PlayerPrefs.SetInt("Purchase_" + id, GetBoughtPurchase(id) + 1);
	}

	public static int GetBoughtPurchase (string id) {
		return PlayerPrefs.GetInt("Purchase_" + id, 0);
	}

	/// <summary>
	/// True when any of the ids has been bought.
	/// </summary>
	public static bool PurchaseSuccess (List<string> ids) {
		// An empty list gives false.
		for (int i = 0 ; i < ids.Count ; i ++) {
			if (GetBoughtPurchase(ids[i]) > 0) {
				return true;
			}
		}
		return false;
	}

	public static bool GetBoughtWithShowTryCharacter () {
		// True once the vip product has completed at least once.
		return GetBoughtPurchase(VipID) > 0;
	}

	public static void SetBoughtCoin (bool bought) {
		PlayerPrefs.SetInt("BoughtCoin", bought ? 1 : 0);
	}

	public static void SetBoughtExp (bool bought) {
		PlayerPrefs.SetInt("BoughtExp", bought ? 1 : 0);
	}

	public static void SetBoughtSkins (bool bought) {
		PlayerPrefs.SetInt("BoughtSkins", bought ? 1 : 0);
	}
	//________________________________

	//Stage and level of each location
	//________________________________
	public static void SetStage (int location, int stage) {
		PlayerPrefs.SetInt("CurrentStage_Location" + location, stage);
	}

	public static int GetStage (int location) {
		return PlayerPrefs.GetInt("CurrentStage_Location" + location, 0);
	}

	public static void SetLevel (int location, int level) {
		PlayerPrefs.SetInt("CurrentLevel_Location" + location, level);
	}

	public static int GetLevel (int location) {
		return PlayerPrefs.GetInt("CurrentLevel_Location" + location, 0);
	}

	public static void SetSelectStage (int location, int stage) {
		PlayerPrefs.SetInt("SelectStage_Location" + location, stage);
	}

	public static int GetSelectStage (int location) {
		return PlayerPrefs.GetInt("SelectStage_Location" + location, 0);
	}

	public static void SetSelectLevel (int location, int level) {
		PlayerPrefs.SetInt("SelectLevel_Location" + location, level);
	}

	public static int GetSelectLevel (int location) {
		return PlayerPrefs.GetInt("SelectLevel_Location" + location, 0);
	}

	public static void SetIsSelectedLevel (int location, bool isSelectedLevel) {
		PlayerPrefs.SetInt("IsSelectedLevel_Location" + location, isSelectedLevel ? 1 : 0);
	}

	public static bool GetIsSelectedLevel (int location) {
		// Only a stored 1 counts as selected.
		return PlayerPrefs.GetInt("IsSelectedLevel_Location" + location, 0) == 1;
	}

	public static void SetAvailableLevel (int location, int stage, int level, bool available) {
		PlayerPrefs.SetInt("Available Location = " + location + " Stage = " + stage + " Level = " + level, available ? 1 : 0);
	}

	/// <summary>
	/// The first level of a stage is open from the start; later ones open when the one before is
	/// won.
	/// </summary>
	public static bool GetAvailableLevel (int location, int stage, int level) {
		// A stored 0 closes even level 0, since the default applies only when the key is missing.
		return PlayerPrefs.GetInt("Available Location = " + location + " Stage = " + stage + " Level = " + level, level == 0 ? 1 : 0) == 1;
	}

	//Best time left and best checkpoint lead of a level
	public static void SetCurrentTimeFromLevel (int location, int stage, int level, float time) {
		PlayerPrefs.SetFloat("Time Location = " + location + " Stage = " + stage + " Level = " + level, time);
	}

	public static float GetCurrentTimeFromLevel (int location, int stage, int level) {
		return PlayerPrefs.GetFloat("Time Location = " + location + " Stage = " + stage + " Level = " + level, 0);
	}

	public static void SetCurrentDifferenceFromLevel (int location, int stage, int level, float difference) {
		PlayerPrefs.SetFloat("Difference Location = " + location + " Stage = " + stage + " Level = " + level, difference);
	}

	public static float GetCurrentDifferenceFromLevel (int location, int stage, int level) {
		return PlayerPrefs.GetFloat("Difference Location = " + location + " Stage = " + stage + " Level = " + level, 0);
	}

	public static void SetPlayerCurrentCheckPoint (float checkPoint) {
		PlayerPrefs.SetFloat("PlayerCurrentCheckPoint", checkPoint);
	}

	public static void SetEnemyCurrentCheckPoint (float checkPoint) {
		PlayerPrefs.SetFloat("EnemyCurrentCheckPoint", checkPoint);
	}

	public static void SetFreeRunMode (bool freeRun) {
		PlayerPrefs.SetInt("FreeRunMode", freeRun ? 1 : 0);
	}

	public static bool GetFreeRunMode () {
		return PlayerPrefs.GetInt("FreeRunMode", 0) == 1;
	}
	//________________________________

	//Launch, tutorial and version flags
	//________________________________
	public static void SetFirstLaunch (bool first) {
		PlayerPrefs.SetInt("FirstLaunch", first ? 1 : 0);
	}

	public static bool GetFirstLaunch () {
		// Reads true until something stores false.
		return PlayerPrefs.GetInt("FirstLaunch", 1) == 1;
	}

	public static void SetTutorialComplete (bool complete) {
		PlayerPrefs.SetInt("TutorialComplete", complete ? 1 : 0);
	}

	public static bool GetTutorialComplete () {
		return PlayerPrefs.GetInt("TutorialComplete", 0) == 1;
	}

	/// <summary>
	/// The tutorial is the level played until it has been completed once.
	/// </summary>
	public static bool GetSelectedTutorial () {
		return !GetTutorialComplete();
	}

	public static void SetVersion (int version, bool applied) {
		PlayerPrefs.SetInt("Version" + version, applied ? 1 : 0);
	}

	public static bool GetVersion (int version) {
		return PlayerPrefs.GetInt("Version" + version, 0) == 1;
	}
	//________________________________

	//Settings
	//________________________________
	public static void SetMusicVolume (float volume) {
		PlayerPrefs.SetFloat("MusicVolume", volume);
	}

	public static float GetMusicVolume () {
		// Both volumes default to full; the sensitivities below default to 0.5.
		return PlayerPrefs.GetFloat("MusicVolume", 1);
	}

	public static void SetSoundVolume (float volume) {
		PlayerPrefs.SetFloat("SoundVolume", volume);
	}

	public static float GetSoundVolume () {
		return PlayerPrefs.GetFloat("SoundVolume", 1);
	}

	public static void SetSensitivityXVolume (float volume) {
		PlayerPrefs.SetFloat("SensitivityX", volume);
	}

	public static float GetSensitivityXVolume () {
		return PlayerPrefs.GetFloat("SensitivityX", 0.5f);
	}

	public static void SetSensitivityYVolume (float volume) {
		PlayerPrefs.SetFloat("SensitivityY", volume);
	}

	public static float GetSensitivityYVolume () {
		return PlayerPrefs.GetFloat("SensitivityY", 0.5f);
	}
	//________________________________

	//Skill points and upgraded characteristics
	//________________________________
	public static void SetSkillPoint (int point) {
		PlayerPrefs.SetInt("SkillPoint", point);
	}

	public static int GetSkillPoint () {
		return PlayerPrefs.GetInt("SkillPoint", 0);
	}

	public static void SetUpdateData (int character, CharacterData characterData, int level) {
		// Concatenating the enum writes its member name, not its number, into the key.
		PlayerPrefs.SetInt("Character" + character + "Data" + characterData + "Level", level);
	}

	/// <summary>
	/// Gives baseLevel until the characteristic has been upgraded.
	/// </summary>
	public static int GetUpdateData (int character, CharacterData characterData, int baseLevel) {
		return PlayerPrefs.GetInt("Character" + character + "Data" + characterData + "Level", baseLevel);
	}
	//________________________________

	//Offers
	//________________________________
	/// <summary>
	/// Fixed the first time it is read, so the welcome offer runs from the first launch.
	/// </summary>
	public static DateTime GetStartWelcomeOfferDate () {
		if (!PlayerPrefs.HasKey("StartWelcomeOfferDate")) {
			// The current UTC time is stored as a tick string; later reads parse it back, so the
			// start never moves.
			PlayerPrefs.SetString("StartWelcomeOfferDate", DateTime.UtcNow.Ticks.ToString());
		}
		return new DateTime(long.Parse(PlayerPrefs.GetString("StartWelcomeOfferDate")), DateTimeKind.Utc);
	}

	public static DateTime GetEndWelcomeOfferDate () {
		// The start plus the offer duration in seconds from BalancerManager's startOfferOption.
		return GetStartWelcomeOfferDate().AddSeconds(GenericSingletonClass<BalancerManager>.Instance.startOfferOption.GetDuration());
	}

	public static void SetFirstShowOfferBlackFriday (bool shown) {
		PlayerPrefs.SetInt("FirstShowOfferBlackFriday", shown ? 1 : 0);
	}

	public static bool GetFirstShowOfferOfBlackFriday () {
		return PlayerPrefs.GetInt("FirstShowOfferBlackFriday", 0) == 1;
	}

	public static void SetNumberPageOfBlackFriday (int page) {
		PlayerPrefs.SetInt("NumberPageOfBlackFriday", page);
	}

	public static int GetNumberPageOfBlackFriday () {
		return PlayerPrefs.GetInt("NumberPageOfBlackFriday", 0);
	}

	/// <summary>
	/// True while the new beggar offer is due; BalancerManager clears it after opening an offer and
	/// ChangeBeggar flips it, so the two offers take turns.
	/// </summary>
	public static bool GetNewBeggar () {
		// A missing key reads 1, so the new offer is due on the first check.
		return PlayerPrefs.GetInt("FirstBeggar", 1) == 1;
	}

	public static void SetFirstBeggar (bool first) {
		PlayerPrefs.SetInt("FirstBeggar", first ? 1 : 0);
	}

	public static void ChangeBeggar () {
		// Each call flips the stored flag.
		SetFirstBeggar(!GetNewBeggar());
	}

	public static int GetShowTryCharacter () {
		return PlayerPrefs.GetInt("ShowTryCharacter", 0);
	}

	public static void AddShowTryCharacter () {
		// Counts one more showing of the try-character offer.
		PlayerPrefs.SetInt("ShowTryCharacter", GetShowTryCharacter() + 1);
	}

	/// <summary>
	/// Raises the event that respect counters animate a change from.
	/// </summary>
	public static void RespectReview (int money) {
		RespectInAppHandler.RespectReview(money);
	}
	//________________________________
}
