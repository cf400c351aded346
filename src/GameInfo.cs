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
}

[Serializable]
public class ScoreSettings
{
    public bool score;
    public float scoreForWin;
}

[Serializable]
public class PointSettings
{
    public bool point;
    public float pointForWin;
}


[Serializable]
public class CharacterSettings
{
    public string name;
    public Characters characterType;
    public List<PriceSettings> priceInfo = new List<PriceSettings>();
    public List<CharacteristicSettings> characteristicinfo = new List<CharacteristicSettings>();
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
    #endregion
}
