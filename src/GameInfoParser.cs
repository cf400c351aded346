using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene-wide access point to the static game data; lives across scene loads and seeds the default
/// unlocks every time it is enabled.
/// </summary>
public class GameInfoParser : MonoBehaviour { 

	public GameInfo gameInfo;
	
	public static GameInfoParser instance;
	
	private void OnEnable () {
		DontDestroyOnLoad(gameObject);
		// Last enabled instance wins; callers reach it through this field, which is null while
		// disabled.
		instance = this;
		InitInformation();
	}
	
	private void OnDisable () {
		instance = null;		
	}

	//Methods for getting Location
	//________________________________________________________________________________________________
	public List<LocationSettings> GetLocation () {
		return gameInfo.locationInfo;
	}
	
	public string GetLocationName (int location) {
		// Out-of-range indices are clamped instead of throwing, so -1 gives the first location and
		// 99 the last. An empty list still throws.
		location = Mathf.Clamp(location, 0, gameInfo.locationInfo.Count - 1);
		return gameInfo.locationInfo[location].name;
	}

	public Sprite GetLocationIcon (int location) {
		location = Mathf.Clamp(location, 0, gameInfo.locationInfo.Count - 1);
		return gameInfo.locationInfo[location].icon;
	}
	
	public Sprite GetLocationActiveSign (int location) {
		location = Mathf.Clamp(location, 0, gameInfo.locationInfo.Count - 1);
		return gameInfo.locationInfo[location].signActive;
	}
	
	public Sprite GetLocationDisactiveSign (int location) {
		location = Mathf.Clamp(location, 0, gameInfo.locationInfo.Count - 1);
		return gameInfo.locationInfo[location].signDisactive;
	}

	public Sprite GetLocationSign(int location)
	{
		// Only the location stored as current gets the active sign; every other index gets the
		// inactive one.
		if (GameStats.GetLocation() == location) {
			return GetLocationActiveSign(location);
		}
		else {
			return GetLocationDisactiveSign(location);
		}
	}

	//Number star total
	public int GetStarFromLocation (int location) {
		int stars = 0;
		for (int i = 0 ; i < gameInfo.locationInfo[location].stageInfo.Count ; i ++) {
			for (int j = 0 ; j < gameInfo.locationInfo[location].stageInfo[i].modeInfo.Count ; j ++) {
				stars += GameStats.GetStarForLevel(location, i, j);
			}
		}

		return stars;
	}
	//Maximum number of stars
	public int GetMaxStarFromLocation (int location) {
		int maxStars = 0;
		for (int i = 0 ; i < gameInfo.locationInfo[location].stageInfo.Count ; i ++) {
			for (int j = 0 ; j < gameInfo.locationInfo[location].stageInfo[i].modeInfo.Count ; j ++) {
				maxStars += 3;
			}
		}
		return maxStars;
	}
	//The progress of the collection of stars
	public float GetStarProgressFromLocation (int location) {
		float progressStar = 0;
		for (int i = 0 ; i < gameInfo.locationInfo[location].stageInfo.Count ; i ++) {
			for (int j = 0 ; j < gameInfo.locationInfo[location].stageInfo[i].modeInfo.Count ; j ++) {
				progressStar += (float)GameStats.GetStarForLevel(location, i, j)/3;
			}
		}

		return progressStar;
	}
	//________________________________________________________________________________________________

	//Methods for getting Stage
	//________________________________________________________________________________________________

	//Number star total
	public int GetStarFromStage (int location, int stage) {
		int stars = 0;
		for (int j = 0 ; j < gameInfo.locationInfo[location].stageInfo[stage].modeInfo.Count ; j ++) {
			stars += GameStats.GetStarForLevel(location, stage, j);
		}
		return stars;
	}
	//Maximum number of stars
	public int GetMaxStarFromStage (int location, int stage) {
		int maxStars = 0;
		for (int i = 0 ; i < gameInfo.locationInfo[location].stageInfo[stage].modeInfo.Count ; i ++) {
			maxStars += 3;
		}
		return maxStars;
	}
	//The progress of the collection of stars
	public float GetStarProgressFromStage (int location, int stage) {
		float progressStar = 0;
		for (int i = 0 ; i < gameInfo.locationInfo[location].stageInfo[stage].modeInfo.Count ; i ++) {
			progressStar += (float)GameStats.GetStarForLevel(location, stage, i)/3;
		}
		return progressStar;
	}
	//________________________________________________________________________________________________

	//Methods for getting Characters
	//________________________________________________________________________________________________
	public List<CharacterSettings> GetCharacter () {
		return gameInfo.characterInfo;
	}

	public string GetCharacterName (int character) {
		character = Mathf.Clamp(character, 0, gameInfo.characterInfo.Count - 1);
		return gameInfo.characterInfo[character].name;
	}

	/// <summary>
	/// Matches on the character type, not the list index; returns null when no entry has that type.
	/// </summary>
	public CharacterSettings GetCharacterInfo(Characters character)
	{
		for (int i = 0; i < gameInfo.characterInfo.Count; i++)
		{
			if (character == gameInfo.characterInfo[i].characterType)
			{
				return gameInfo.characterInfo[i];
			}
		}

		return null;
	}

	/// <summary>
	/// Returns null when no skin entry matches both the character and the skin.
	/// </summary>
	public Sprite GetSkinIcon(Characters character, Skins skin) {
		for (int i = 0 ; i < gameInfo.skinInfo.Count ; i ++) {
			if(character == gameInfo.skinInfo[i].characterType && skin == gameInfo.skinInfo[i].skinType) {
				return gameInfo.skinInfo[i].Icon;
			}
		}

		return null;
	}

	/// <summary>
	/// Returns 0 when the character has no entry for that characteristic.
	/// </summary>
	public int GetDataFromCharacter (int character, CharacterData characterData) {
		for (int i = 0 ; i < gameInfo.characterInfo[character].characteristicinfo.Count ; i ++) {
			if (characterData == gameInfo.characterInfo[character].characteristicinfo[i].type) {
				return gameInfo.characterInfo[character].characteristicinfo[i].level;
			}
		}

		return 0;
	}
	
	public int GetMaxLevelDataFromCharacter (CharacterData characterData) {
		for (int i = 0 ; i < gameInfo.dataInfo.Count ; i ++) {
			if (characterData == gameInfo.dataInfo[i].type) {
				return gameInfo.dataInfo[i].maxLevel;
			}
		}

		return 0;
	}
	
	//The sum of the level of development
	public int GetAllDataFromCharacter (int character) {
		int allLevel = 0;
		for (int i = 0 ; i < gameInfo.characterInfo[character].characteristicinfo.Count ; i ++) {
			allLevel += gameInfo.characterInfo[character].characteristicinfo[i].level;
		}

		return allLevel;
	}
	
	//The total maximum level of development
	public int GetAllMaxLevelDataFromCharacter () {
		int allLevel = 0;
		for (int i = 0 ; i < gameInfo.dataInfo.Count ; i ++) {
			allLevel += gameInfo.dataInfo[i].maxLevel;
		}

		return allLevel;
	}
	
	/// <summary>
	/// The max level is read at the same index as the matched characteristic, so both lists need
	/// the same characteristic order.
	/// </summary>
	public float GetProgressDataFromCharacter (int character, CharacterData characterData) {
		for (int i = 0 ; i < gameInfo.characterInfo[character].characteristicinfo.Count ; i ++) {
			if (characterData == gameInfo.characterInfo[character].characteristicinfo[i].type) {
				return (float)gameInfo.characterInfo[character].characteristicinfo[i].level/gameInfo.dataInfo[i].maxLevel;
			}
		}

		return 0;
	}

	public string GetNameDataFromCharacter (CharacterData characterData) {
		for (int i = 0 ; i < gameInfo.dataInfo.Count ; i ++) {
			if (characterData == gameInfo.dataInfo[i].type) {
				return gameInfo.dataInfo[i].name;
			}
		}

		return string.Empty;
	}

	/// <summary>
	/// Builds one line per price entry; Reward prices are labelled "respect" and every other
	/// currency "star", each line ending in a newline.
	/// </summary>
	public string GetCharacterStringPrice (int character) {
		string price = string.Empty;
		for (int i = 0 ; i < gameInfo.characterInfo[character].priceInfo.Count ; i ++) {
			if (gameInfo.characterInfo[character].priceInfo[i].currencyType == Currency.Reward) {
				price += "respect " + gameInfo.characterInfo[character].priceInfo[i].price + "\n";
			}
			else {
				price += "star " + gameInfo.characterInfo[character].priceInfo[i].price + "\n";
			}
		}
		return price;
	}
	
	/// <summary>
	/// Only Reward prices count, and when several match, the last one wins. With none, the result
	/// is 0.
	/// </summary>
	public int GetCharacterPrice (int character) {
		int price = 0;
		for (int i = 0 ; i < gameInfo.characterInfo[character].priceInfo.Count ; i ++) {
			if (gameInfo.characterInfo[character].priceInfo[i].currencyType == Currency.Reward) {
				price = gameInfo.characterInfo[character].priceInfo[i].price;
			}
		}
		return price;
	}
	
	/// <summary>
	/// Only Reward prices count, and the last match wins across every matching skin entry.
	/// </summary>
	public int GetSkinPrice (Characters character, Skins skin) {
		int price = 0;
		for (int i = 0 ; i < gameInfo.skinInfo.Count ; i ++) {
			if(gameInfo.skinInfo[i].characterType == character && gameInfo.skinInfo[i].skinType == skin) {
				for (int j = 0 ; j < gameInfo.skinInfo[i].priceInfo.Count ; j ++) {
					if(gameInfo.skinInfo[i].priceInfo[j].currencyType == Currency.Reward) {
						price = gameInfo.skinInfo[i].priceInfo[j].price;
					}
				}
			}
		}
		return price;
	}

	public string GetSkinStringPrice (Characters character, Skins skin) {
		string price = string.Empty;
		for (int i = 0 ; i < gameInfo.skinInfo.Count ; i ++) {
			if(gameInfo.skinInfo[i].characterType == character && gameInfo.skinInfo[i].skinType == skin) {
				for (int j = 0 ; j < gameInfo.skinInfo[i].priceInfo.Count ; j ++) {
					if(gameInfo.skinInfo[i].priceInfo[j].currencyType == Currency.Reward) {
						price += "respect " + gameInfo.skinInfo[i].priceInfo[j].price + "\n";
					}
					else {
						price += "star " + gameInfo.skinInfo[i].priceInfo[j].price + "\n";
					}
				}
			}
		}
		return price;
	}

	/// <summary>
	/// Counts enum values, not configured entries, so the character list and the enum can differ in
	/// size.
	/// </summary>
	public int GetCharacterCount () {
		return System.Enum.GetValues(typeof(Characters)).Length;
	}

	public int GetSkinCount () {
		return System.Enum.GetValues(typeof(Skins)).Length;
	}
	//________________________________________________________________________________________________

	//Init start information
	//________________________________________________________________________________________________
	private void InitInformation () {
		GameStats.SetBoughtCharacter(0, true);

		for (int i = 0; i < GetCharacterCount(); i++) {
			GameStats.SetBoughtSkin(i, 0, true);
		}

		for (int i = 0; i < gameInfo.locationInfo[0].stageInfo.Count; i++) {
			GameStats.SetBoughtStage(0, i, true);
		}
	}
	//________________________________________________________________________________________________
}
