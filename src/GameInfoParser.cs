/*
 * Lookups over the configured gameInfo (locations, stages, levels, characters, skins, prices and
 * star thresholds), combined with saved progress from GameStats. The component keeps itself across
 * scenes and publishes itself as instance while enabled, and on each enable it grants the starting
 * content. Star counts, prices and purchase checks walk the gameInfo lists by position and read
 * GameStats records under the same positions, so an entry's index in gameInfo is also its save
 * key. It also holds the last level's win and stars in memory for the result screen and turns
 * level results into star counts.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameInfoParser : MonoBehaviour { 

	public GameInfo gameInfo;
	
	public static GameInfoParser instance;
	
	private void OnEnable () {
		// instance is assigned before InitInformation, so the grants run with the singleton
		// already reachable; a second enabled copy replaces the reference.
		DontDestroyOnLoad(gameObject);
		instance = this;
		InitInformation();
	}
	
	private void OnDisable () {
		// While this component is disabled instance is null, so callers must not use it then.
		instance = null;		
	}

	//Methods for getting Location
	//________________________________________________________________________________________________
	public List<LocationSettings> GetLocation () {
		// Returns the list itself, not a copy, so changes made by callers reach gameInfo.
		return gameInfo.locationInfo;
	}
	
	public string GetLocationName (int location) {
		// Out-of-range indexes are pinned to the nearest location: with three locations, 5 reads
		// entry 2 and -1 reads entry 0. The three sprite getters below clamp the same way.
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
		// Only the location stored as current in GameStats gets the active sprite.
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
		// Sums the saved stars over every level of every stage; levels never played add 0. The
		// location index is not clamped here, so it must be in range.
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
				// Three stars per level: a location with 2 stages of 3 levels has 18.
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
				// Each level adds its share of the whole location's maximum, so the total equals
				// collected over maximum: 9 stars of 18 gives 0.5. A location with no levels gives
				// 0.
				progressStar += (float)GameStats.GetStarForLevel(location, i, j)/GetMaxStarFromLocation(location);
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
			// Same sum as for a location, limited to one stage's levels.
			stars += GameStats.GetStarForLevel(location, stage, j);
		}
		return stars;
	}
	//Maximum number of stars
	public int GetMaxStarFromStage (int location, int stage) {
		int maxStars = 0;
		for (int i = 0 ; i < gameInfo.locationInfo[location].stageInfo[stage].modeInfo.Count ; i ++) {
			// Three per level, so a stage of 3 levels has 9.
			maxStars += 3;
		}
		return maxStars;
	}
	//The progress of the collection of stars
	public float GetStarProgressFromStage (int location, int stage) {
		float progressStar = 0;
		for (int i = 0 ; i < gameInfo.locationInfo[location].stageInfo[stage].modeInfo.Count ; i ++) {
			// Each level's stars are divided by the stage maximum: 4 stars over 3 levels (maximum
			// 9) gives about 0.444.
			progressStar += (float)GameStats.GetStarForLevel(location, stage, i)/GetMaxStarFromStage(location, stage);
		}
		return progressStar;
	}
	//________________________________________________________________________________________________

	//Methods for getting Characters
	//________________________________________________________________________________________________
	public List<CharacterSettings> GetCharacter () {
		// Returns the list itself, so changes made by callers reach gameInfo.
		return gameInfo.characterInfo;
	}

	public string GetCharacterName (int character) {
		// Clamped like the location index: with four characters, 9 reads entry 3.
		character = Mathf.Clamp(character, 0, gameInfo.characterInfo.Count - 1);
		return gameInfo.characterInfo[character].name;
	}

	public CharacterSettings GetCharacterInfo(Characters character)
	{
		for (int i = 0; i < gameInfo.characterInfo.Count; i++)
		{
			// The first entry whose characterType matches wins; null when none matches, which
			// GetCharacteristicInfo checks for.
			if (character == gameInfo.characterInfo[i].characterType)
			{
				return gameInfo.characterInfo[i];
			}
		}

		return null;
	}

	public Sprite GetSkinIcon(Characters character, Skins skin) {
		for (int i = 0 ; i < gameInfo.skinInfo.Count ; i ++) {
			// The icon of the first entry matching both character and skin; null when none
			// matches.
			if(character == gameInfo.skinInfo[i].characterType && skin == gameInfo.skinInfo[i].skinType) {
				return gameInfo.skinInfo[i].Icon;
			}
		}

		return null;
	}

	public int GetDataFromCharacter (int character, CharacterData characterData) {
		for (int i = 0 ; i < gameInfo.characterInfo[character].characteristicinfo.Count ; i ++) {
			// The configured level of the first characteristic of that type, 0 if the character
			// lists none; the character index is not clamped.
			if (characterData == gameInfo.characterInfo[character].characteristicinfo[i].type) {
				return gameInfo.characterInfo[character].characteristicinfo[i].level;
			}
		}

		return 0;
	}
	
	public int GetMaxLevelDataFromCharacter (CharacterData characterData) {
		for (int i = 0 ; i < gameInfo.dataInfo.Count ; i ++) {
			// A type missing from dataInfo gives 0.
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
			// Sums the configured levels, not the upgraded ones in GameStats: levels 2, 3 and 1
			// give 6.
			allLevel += gameInfo.characterInfo[character].characteristicinfo[i].level;
		}

		return allLevel;
	}
	
	//The total maximum level of development
	public int GetAllMaxLevelDataFromCharacter () {
		int allLevel = 0;
		for (int i = 0 ; i < gameInfo.dataInfo.Count ; i ++) {
			// Sums maxLevel over every dataInfo entry, the same for every character.
			allLevel += gameInfo.dataInfo[i].maxLevel;
		}

		return allLevel;
	}
	
	public float GetProgressDataFromCharacter (int character, CharacterData characterData) {
		for (int i = 0 ; i < gameInfo.characterInfo[character].characteristicinfo.Count ; i ++) {
			if (characterData == gameInfo.characterInfo[character].characteristicinfo[i].type) {
				// The matched level is divided by the maxLevel of dataInfo at the same position i,
				// so this relies on dataInfo listing the types in the same order; level 2 against
				// maxLevel 5 gives 0.4.
				return (float)gameInfo.characterInfo[character].characteristicinfo[i].level/gameInfo.dataInfo[i].maxLevel;
			}
		}

		return 0;
	}

	public string GetNameDataFromCharacter (CharacterData characterData) {
		for (int i = 0 ; i < gameInfo.dataInfo.Count ; i ++) {
			if (characterData == gameInfo.dataInfo[i].type) {
				// An unknown type gives an empty string.
				return gameInfo.dataInfo[i].name;
			}
		}

		return string.Empty;
	}

	public string GetCharacterStringPrice (int character) {
		string price = string.Empty;
		for (int i = 0 ; i < gameInfo.characterInfo[character].priceInfo.Count ; i ++) {
			// One line per price entry: Reward prices are labelled "respect" and every other
			// currency "star", each line ending in a newline, so two entries give two lines and
			// none gives an empty string.
			if (gameInfo.characterInfo[character].priceInfo[i].currencyType == Currency.Reward) {
				price += "respect " + gameInfo.characterInfo[character].priceInfo[i].price + "\n";
			}
			else {
				price += "star " + gameInfo.characterInfo[character].priceInfo[i].price + "\n";
			}
		}
		return price;
	}
	
	public int GetCharacterPrice (int character) {
		int price = 0;
		for (int i = 0 ; i < gameInfo.characterInfo[character].priceInfo.Count ; i ++) {
			// Only Reward prices count; when several are listed the last one wins, and 0 is
			// returned when there is none.
			if (gameInfo.characterInfo[character].priceInfo[i].currencyType == Currency.Reward) {
				price = gameInfo.characterInfo[character].priceInfo[i].price;
			}
		}
		return price;
	}
	
	public int GetSkinPrice (Characters character, Skins skin) {
		int price = 0;
		for (int i = 0 ; i < gameInfo.skinInfo.Count ; i ++) {
			if(gameInfo.skinInfo[i].characterType == character && gameInfo.skinInfo[i].skinType == skin) {
				for (int j = 0 ; j < gameInfo.skinInfo[i].priceInfo.Count ; j ++) {
					// As for characters: the last Reward price of the last matching skin entry
					// wins, 0 if none.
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
					// Lines are built as for character prices, from matching skin entries only.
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

	public int GetCharacterCount () {
		// Counts the enum's members rather than configured entries, so it can differ from
		// characterInfo.Count.
		return System.Enum.GetValues(typeof(Characters)).Length;
	}

	public int GetSkinCount () {
		return System.Enum.GetValues(typeof(Skins)).Length;
	}
	//________________________________________________________________________________________________

	//Init start information
	//________________________________________________________________________________________________
	private void InitInformation () {
		// On every enable this grants character 0, skin 0 of every character in the enum and every
		// stage of location 0; writing the same flags again leaves earlier grants as they were.
		GameStats.SetBoughtCharacter(0, true);

		for (int i = 0; i < GetCharacterCount(); i++) {
			GameStats.SetBoughtSkin(i, 0, true);
		}

		// Needs at least one configured location.
		for (int i = 0; i < gameInfo.locationInfo[0].stageInfo.Count; i++) {
			GameStats.SetBoughtStage(0, i, true);
		}
	}
	//________________________________________________________________________________________________

	//Result of the last level, kept for the result screen
	//________________________________________________________________________________________________
	private bool currentWin;
	/// <summary>
	/// Together with currentWin, held only in memory, so both are false and 0 again on each launch.
	/// </summary>
	private int currentStar;

	public void SetCurrentWin (bool win) {
		currentWin = win;
	}

	public bool GetCurrentWin () {
		return currentWin;
	}

	public void SetCurrentStar (int star) {
		currentStar = star;
	}

	public int GetCurrentStar () {
		return currentStar;
	}
	//________________________________________________________________________________________________

	//Methods for getting Mode
	//________________________________________________________________________________________________
	/// <summary>
	/// The rules of a mission level, or of the location's free run.
	/// </summary>
	public ModeSettings modeSettings (bool freeRun, int location, int stage, int level) {
		// Free run ignores stage and level.
		if (freeRun) {
			return gameInfo.locationInfo[location].freeRunInfo;
		}
		return gameInfo.locationInfo[location].stageInfo[stage].modeInfo[level];
	}

	/// <summary>
	/// The same rules in the form the UIManager panels read.
	/// </summary>
	public LevelsInfo LevelInfo (bool freeRun, int location, int stage, int level) {
		ModeSettings mode = modeSettings(freeRun, location, stage, level);
		// Each call creates a new LevelsInfo, copying the timer, point and enemy settings and
		// putting the mode's GameMode into gameMode.
		LevelsInfo levelsInfo = ScriptableObject.CreateInstance<LevelsInfo>();
		levelsInfo.gameMode = mode.locationName;
		levelsInfo.timerSettings = mode.timerSettings;
		levelsInfo.pointSettings = mode.pointSettings;
		levelsInfo.enemySettings = mode.enemySettings;
		return levelsInfo;
	}

	/// <summary>
	/// The entry of gameModeInfo for the level's GameMode; null when there is none.
	/// </summary>
	private GameModeSettings GetGameModeSettings (int location, int stage, int level) {
		// The level's GameMode is taken from its locationName field, and the first gameModeInfo
		// entry of that type is returned.
		GameMode gameMode = gameInfo.locationInfo[location].stageInfo[stage].modeInfo[level].locationName;
		for (int i = 0 ; i < gameInfo.gameModeInfo.Count ; i ++) {
			if (gameInfo.gameModeInfo[i].gameModeType == gameMode) {
				return gameInfo.gameModeInfo[i];
			}
		}
		return null;
	}

	public string GetModeName (int location, int stage, int level) {
		// These getters read the result directly, so every GameMode used by a level needs an entry
		// in gameModeInfo; with none, the null result throws here.
		return GetGameModeSettings(location, stage, level).name;
	}

	public string GetModeDiscription (int location, int stage, int level) {
		return GetGameModeSettings(location, stage, level).discription;
	}

	public Sprite GetModeIcon (int location, int stage, int level) {
		return GetGameModeSettings(location, stage, level).icon;
	}

	public Sprite GetModeBigIcon (int location, int stage, int level) {
		return GetGameModeSettings(location, stage, level).bigIcon;
	}

	public Color GetModeColor (int location, int stage, int level) {
		return GetGameModeSettings(location, stage, level).backgroundColor;
	}

	/// <summary>
	/// Respect for finishing the level with that many stars: starToRespect[star], the last entry
	/// for more stars than listed, 0 with an empty list.
	/// </summary>
	public int GetModeRespect (int location, int stage, int level, int star) {
		List<int> respect = GetGameModeSettings(location, stage, level).starToRespect;
		// With a list of 5, 10, 20 and 40, star 2 gives 20, star 7 gives 40 and -1 gives 5.
		if (respect.Count == 0) {
			return 0;
		}
		return respect[Mathf.Clamp(star, 0, respect.Count - 1)];
	}

	public bool selectableLocation (int location) {
		// True only for the location stored as current in GameStats.
		return location == GameStats.GetLocation();
	}

	public GameObject GetEnemyPrefab (Characters character) {
		for (int i = 0 ; i < gameInfo.enemyInfo.Count ; i ++) {
			// The first enemyInfo entry for the character supplies the prefab; null when none
			// matches.
			if (gameInfo.enemyInfo[i].characterType == character) {
				return gameInfo.enemyInfo[i].prefab;
			}
		}
		return null;
	}
	//________________________________________________________________________________________________

	//Stars for a won level
	//________________________________________________________________________________________________
	/// <summary>
	/// The most stars of any starInfo entry whose percent the result reaches, 0 if none.
	/// </summary>
	private int StarForPercent (float percent) {
		int star = 0;
		for (int i = 0 ; i < gameInfo.starInfo.Count ; i ++) {
			// The order of starInfo does not matter because the highest qualifying count wins:
			// with 1 star at 30, 2 at 60 and 3 at 90, a result of 75 gives 2 and 20 gives 0.
			if (percent >= gameInfo.starInfo[i].percent && gameInfo.starInfo[i].numberOfStar > star) {
				star = gameInfo.starInfo[i].numberOfStar;
			}
		}
		return star;
	}

	/// <summary>
	/// The share of the target that is left or reached: with 30 of 60 seconds left the result is
	/// 50 percent.
	/// </summary>
	public int starForWinFromTime (float value, float maxValue) {
		return StarForPercent(value / maxValue * 100f);
	}

	public int starForWinFromCheckPoint (float checkPoint, float maxCheckPoint) {
		// Checkpoints reached out of the total: 8 of 10 is 80 percent.
		return StarForPercent(checkPoint / maxCheckPoint * 100f);
	}

	/// <summary>
	/// The lead over the rival as a share of the player's checkpoints: 10 against 5 is 50 percent.
	/// </summary>
	public int starForWinFromEnemy (float checkPoint, float enemyCheckPoint) {
		// Behind the rival the percent is negative, for example 5 against 10 gives -100, which
		// reaches no entry unless one lists a negative percent.
		return StarForPercent((checkPoint - enemyCheckPoint) / checkPoint * 100f);
	}

	//Number of stars collected in every location
	public int GetStar () {
		int stars = 0;
		for (int i = 0 ; i < gameInfo.locationInfo.Count ; i ++) {
			// Adds every location's collected stars.
			stars += GetStarFromLocation(i);
		}
		return stars;
	}
	//________________________________________________________________________________________________

	//Stage prices
	//________________________________________________________________________________________________
	public int GetStagePrice (int location, int stage) {
		// This is the stage's respectPrice field, kept apart from its priceInfo list.
		return gameInfo.locationInfo[location].stageInfo[stage].respectPrice;
	}

	/// <summary>
	/// Stars needed to open the stage: its Star price, the last one if several, else 0.
	/// </summary>
	public int GetStageStarPrice (int location, int stage) {
		int price = 0;
		for (int i = 0 ; i < gameInfo.locationInfo[location].stageInfo[stage].priceInfo.Count ; i ++) {
			if (gameInfo.locationInfo[location].stageInfo[stage].priceInfo[i].currencyType == Currency.Star) {
				price = gameInfo.locationInfo[location].stageInfo[stage].priceInfo[i].price;
			}
		}
		return price;
	}

	public string GetStageStringPriceRespect (int location, int stage) {
		// Unlike the list prices, no newline follows the number.
		return "respect " + GetStagePrice(location, stage);
	}

	public string GetStageStringPriceStar (int location, int stage) {
		return "star " + GetStageStarPrice(location, stage);
	}

	public bool CanBoughtStage (int location, int stage) {
		// Only the respect price is compared; the star price is not checked here. With 500
		// respect, a price of 400 and the stage not owned, the result is true.
		return !GameStats.GetBoughtStage(location, stage) && GameStats.GetRespect() >= GetStagePrice(location, stage);
	}
	//________________________________________________________________________________________________

	//Characters and skins for sale
	//________________________________________________________________________________________________
	/// <summary>
	/// True when the respect balance pays for a character not owned, or for a skin not owned of an
	/// owned character.
	/// </summary>
	public bool CanBoughtSkinOrCharacter () {
		for (int i = 0 ; i < gameInfo.characterInfo.Count ; i ++) {
			// A character without a Reward price costs 0, so any unowned one of those counts as
			// affordable.
			if (!GameStats.GetBoughtCharacter(i) && GameStats.GetRespect() >= GetCharacterPrice(i)) {
				return true;
			}
		}
		for (int i = 0 ; i < gameInfo.skinInfo.Count ; i ++) {
			// The enum values serve as the indexes for the GameStats keys.
			int character = (int)gameInfo.skinInfo[i].characterType;
			int skin = (int)gameInfo.skinInfo[i].skinType;
			// Skins of characters not yet owned are skipped.
			if (GameStats.GetBoughtCharacter(character) && !GameStats.GetBoughtSkin(character, skin) && GameStats.GetRespect() >= GetSkinPrice(gameInfo.skinInfo[i].characterType, gameInfo.skinInfo[i].skinType)) {
				return true;
			}
		}
		return false;
	}

	public List<int> NotBoughtCharacter () {
		List<int> characters = new List<int>();
		for (int i = 0 ; i < gameInfo.characterInfo.Count ; i ++) {
			if (!GameStats.GetBoughtCharacter(i)) {
				// Indexes follow characterInfo positions in ascending order.
				characters.Add(i);
			}
		}
		return characters;
	}

	/// <summary>
	/// The character the try-character panel offers: the one the stored "CharacterForTry" counter
	/// points at among those not owned; 0 when every character is owned.
	/// </summary>
	public int nextNotBoughtCharacter () {
		List<int> characters = NotBoughtCharacter();
		if (characters.Count == 0) {
			return 0;
		}
		// With unowned characters 2, 4 and 5, a counter of 7 is clamped to position 2 and gives 5;
		// a counter of 1 gives 4.
		return characters[Mathf.Clamp(PlayerPrefs.GetInt("CharacterForTry", 0), 0, characters.Count - 1)];
	}

	/// <summary>
	/// Sets the Reward price of the skin, adding one when it has none.
	/// </summary>
	public void SetSkinPrice (Characters character, Skins skin, int price) {
		for (int i = 0 ; i < gameInfo.skinInfo.Count ; i ++) {
			// Every skin entry matching the pair is changed, and the change is made to the
			// priceInfo lists held in gameInfo.
			if(gameInfo.skinInfo[i].characterType == character && gameInfo.skinInfo[i].skinType == skin) {
				bool found = false;
				for (int j = 0 ; j < gameInfo.skinInfo[i].priceInfo.Count ; j ++) {
					// All Reward entries get the new price, not only the last one.
					if(gameInfo.skinInfo[i].priceInfo[j].currencyType == Currency.Reward) {
						gameInfo.skinInfo[i].priceInfo[j].price = price;
						found = true;
					}
				}
				if (!found) {
					PriceSettings priceSettings = new PriceSettings();
					priceSettings.currencyType = Currency.Reward;
					priceSettings.price = price;
					gameInfo.skinInfo[i].priceInfo.Add(priceSettings);
				}
			}
		}
	}

	/// <summary>
	/// The characteristic's level: the upgraded one once GameStats has it, else the configured one.
	/// </summary>
	public int GetCharacteristicInfo (Characters character, CharacterData characterData) {
		int level = 0;
		CharacterSettings characterSettings = GetCharacterInfo(character);
		// The configured level is the last matching entry, 0 for an unknown character or type;
		// GameStats then replaces it with the upgraded level if one is saved.
		if (characterSettings != null) {
			for (int i = 0 ; i < characterSettings.characteristicinfo.Count ; i ++) {
				if (characterSettings.characteristicinfo[i].type == characterData) {
					level = characterSettings.characteristicinfo[i].level;
				}
			}
		}
		return GameStats.GetUpdateData((int)character, characterData, level);
	}

	/// <summary>
	/// The characteristic's value at the character's level, from dataInfo's valueForLevel; the
	/// last value past the end, 0 when none is listed.
	/// </summary>
	public float GetCharacteristicInfoData (Characters character, CharacterData characterData) {
		int level = GetCharacteristicInfo(character, characterData);
		for (int i = 0 ; i < gameInfo.dataInfo.Count ; i ++) {
			if (gameInfo.dataInfo[i].type == characterData && gameInfo.dataInfo[i].valueForLevel.Count > 0) {
				// The first dataInfo entry of that type with values is used: level 1 with values
				// 1, 1.5 and 2 gives 1.5, and level 4 gives 2.
				return gameInfo.dataInfo[i].valueForLevel[Mathf.Clamp(level, 0, gameInfo.dataInfo[i].valueForLevel.Count - 1)];
			}
		}
		return 0;
	}

	/// <summary>
	/// Digits grouped by thousands with spaces: 12000 gives "12 000".
	/// </summary>
	public string CurrencyFormat (int value) {
		// The invariant culture makes the group separator a comma on every device before it is
		// replaced; -1500 gives "-1 500".
		return value.ToString("#,0", System.Globalization.CultureInfo.InvariantCulture).Replace(',', ' ');
	}
	//________________________________________________________________________________________________
}
