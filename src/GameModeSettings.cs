/*
 * Serializable data filled in the inspector: an enemy character type with its prefab, per-mode
 * display text, icons and colour, and a star count paired with a percentage.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[Serializable]
public class EnemyInfoSettings
{
    public Characters characterType;
    public GameObject prefab;
}

[Serializable]
public class GameModeSettings
{
    public GameMode          gameModeType;

    public Sprite            icon;
    public Sprite            bigIcon;
    public Color             backgroundColor;

    public string            name;
    public string            key;
    public string            shortDiscription;
    public string            discription;

    /// <summary>
    /// Initialized to an empty list, so it is never null before the inspector fills it.
    /// </summary>
    public List <int> starToRespect = new List<int>();
}

[Serializable]
public class StarSettings
{
    public int numberOfStar;
    public float percent;
}
