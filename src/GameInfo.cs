using System;
using System.Collections.Generic;
using UnityEngine;

#region Serializable Classes
#region Main Classes

[Serializable]
public class StageSettings
{
    /// <summary>
    /// Each entry is one price option; a list allows several currencies for the same stage.
    /// </summary>
    public List<PriceSettings> priceInfo = new List<PriceSettings>();
    public List<ModeSettings> modeInfo = new List<ModeSettings>();
    /// <summary>
    /// Respect paid to unlock the stage; the remote config may replace it.
    /// </summary>
    public int respectPrice;
}

[Serializable]
public class PriceSettings
{
    public Currency currencyType;
    public int price;
}

[Serializable]
public class ModeSettings
{
    /// <summary>
    /// Despite the name, the field holds a GameMode value.
    /// </summary>
    public GameMode locationName;

    /// <summary>
    /// The timer, score and point groups each carry a bool that switches that rule on for the mode.
    /// </summary>
    public TimerSettings timerSettings;
    public ScoreSettings scoreSettings;
    public PointSettings pointSettings;
    public EnemySettings enemySettings;
}

[Serializable]
public class TimerSettings
{
    public bool timer;
    public float time;
    /// <summary>
    /// Seconds added to the timer per checkpoint and per trick when the timer is on.
    /// </summary>
    public float addTimeFromCheckpoint;
    public float addTimeFromTricks;
    /// <summary>
    /// Seconds the add-time panel gives.
    /// </summary>
    public float addTimeFromAddTimePanel;

    public bool active { get { return timer; } set { timer = value; } }
}

[Serializable]
public class ScoreSettings
{
    public bool score;
    public float scoreForWin;
    /// <summary>
    /// Points for one trick, before the combo multiplier and the character's trick bonus.
    /// </summary>
    public float scoreForAdded;
    /// <summary>
    /// Seconds a combo multiplier lasts.
    /// </summary>
    public float timeForMultiply;

    public bool active { get { return score; } set { score = value; } }
}

[Serializable]
public class PointSettings
{
    public bool point;
    public float pointForWin;

    public bool active { get { return point; } set { point = value; } }
}


[Serializable]
public class CharacterSettings
{
    public string name;
    public Characters characterType;
    public List<PriceSettings> priceInfo = new List<PriceSettings>();
    public List<CharacteristicSettings> characteristicinfo = new List<CharacteristicSettings>();
    public GameObject prefab;
    /// <summary>
    /// Voice lines played on a won or a lost level.
    /// </summary>
    public List<AudioClip> positivePhrase = new List<AudioClip>();
    public List<AudioClip> negativePhrase = new List<AudioClip>();
}

[Serializable]
public class CharacteristicSettings
{
    public CharacterData type;
    /// <summary>
    /// Level should stay within the maxLevel set for the same type in dataInfo.
    /// </summary>
    public int level;
}
#endregion Main Classes

#region Pre Classes

[Serializable]
public class DataSettings
{
    public CharacterData type;
    public string name;
    public int maxLevel;
    /// <summary>
    /// The characteristic's value at each level, from level 0.
    /// </summary>
    public List<float> valueForLevel = new List<float>();
}

[Serializable]
public class SkinsSettings
{
    public Characters characterType;
    public Skins skinType;
    public Sprite Icon;

    public List<PriceSettings> priceInfo = new List<PriceSettings>();
}
#endregion Pre Classes
#endregion Serializable Classes

/// <summary>
/// Asset holding the static configuration lists for characters, locations, stats and skins.
/// </summary>
public class GameInfo : ScriptableObject
{
    #region variables
    public List<CharacterSettings> characterInfo = new List<CharacterSettings>();
    public List<LocationSettings> locationInfo = new List<LocationSettings>();

    public List<DataSettings> dataInfo = new List<DataSettings>();
    public List<SkinsSettings> skinInfo = new List<SkinsSettings>();

    public List<GameModeSettings> gameModeInfo = new List<GameModeSettings>();
    public List<EnemyInfoSettings> enemyInfo = new List<EnemyInfoSettings>();
    public List<StarSettings> starInfo = new List<StarSettings>();

    /// <summary>
    /// A paid build: nothing is sold in it.
    /// </summary>
    public bool paid;
    #endregion
}
