using UnityEngine;

/// <summary>
/// Thin static wrapper over PlayerPrefs; every value below is keyed by a string built from its
/// arguments.
/// </summary>
public class GameStats {

	//Star count for level
	//________________________________
	public static void SetStarForLevel (int location, int stage, int level, int star) {
		// The key embeds every index, so renaming this format orphans all saved stars.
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
	
	public static int GetCharacter () {
		return PlayerPrefs.GetInt("ChosenCharacter", 0);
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
		// Missing key gives 0, the default skin.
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
		// Stored under the obscured "PayScores" key through PlayerPrefsHelper; capped to
		// 0..99999999 so packs cannot push it negative or past eight digits.
		point = Mathf.Clamp(point, 0, 99999999);
		PlayerPrefsHelper.SetInt("PayScores", point);
	}

	public static int GetRespect () {
		return PlayerPrefsHelper.GetInt("PayScores", 0);
	}

	/// <summary>
	/// Greys out the leading zeros of a zero-padded balance: "00012040" shows the first three zeros
	/// grey and keeps the later zeros plain. A string of only zeros is all grey.
	/// </summary>
	public static string RescpectTextFormat (string value) {
		string balance = string.Empty;
		bool summStart = false;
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

	/// <summary>
	/// Level 1 gives 100 and each level adds 240, so level 3 gives 580.
	/// </summary>
	public static int TotalExperience(int level) {
		int minExperience = 100, stepExperience = 240;
		return minExperience + stepExperience * (level - 1);
	}

	public static void SetBoughtCharacter (int character, bool bought) {
		PlayerPrefs.SetInt("Character" + character + "Bought", bought ? 1 : 0);
	}
	
	public static bool GetBoughtCharacter (int character) {
		// A missing key reads as 0, so it counts as not bought.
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
}
