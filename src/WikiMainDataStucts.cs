/*
 * Data types describing game content. A location asset holds a free-run entry and a list of
 * mission assets. Each mission asset holds its star and respect prices plus level assets. Each
 * level asset sets its game mode with timer, point and enemy settings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ExperienceSettings
{
    public int shift;
    public int coef;
}

[Serializable]
public class TryCharacterGameDistance
{
    /// <summary>
    /// Defaults to x = 3 and y = 10.
    /// </summary>
    public Vector2Int distance = new Vector2Int(3, 10);
}

[Serializable]
public class PercentOfCompletedLevel
{
    public List<float> star = new List<float>();
}

[Serializable]
public class LevelsInfo : ScriptableObject

{
    public GameMode gameMode;
    public TimerSettings timerSettings;
    public PointSettings pointSettings;
    public EnemySettings enemySettings;
}

[Serializable]
public class LocationsInfo : ScriptableObject
{
    public string name;
    public string key;
    public Sprite icon;
    public Sprite sign;
    public Sprite locationActive;
    public Sprite locationNotActive;
    public LocationStatus status;
    public string discriptionNotAvailable;
    public string discriptionVip;

    public FreeRunInfo freeRunInfo;
    /// <summary>
    /// Starts empty. It holds references to separate MissionsInfo assets.
    /// </summary>
    public List<MissionsInfo> missionsInfo = new List<MissionsInfo>();

}

[Serializable]
public class FreeRunInfo
{
    /// <summary>
    /// Free run is off unless set.
    /// </summary>
    public bool active = false;
    public LevelsInfo levelInfo;
}



[Serializable]
public class MissionsInfo : ScriptableObject
{
    public int starPrice;
    public int respectPrice;
    public List<LevelsInfo> levelsInfo = new List<LevelsInfo>();

}
