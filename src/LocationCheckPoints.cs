/*
 * Serializable scene references for checkpoints, nested as location, stages and levels; each level
 * holds a player start, an enemy start and a checkpoint container, and free run has its own level
 * entry.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class LocationCheckPointManager
{
    public LevelCheckPointManager       freeRunMode;
    public List<StageCheckPointManager> stageCheckPointManager = new List<StageCheckPointManager>();
}

[System.Serializable]
public class StageCheckPointManager
{
    public List<LevelCheckPointManager> levelCheckPointManager = new List<LevelCheckPointManager>();
}

[System.Serializable]
public class LevelCheckPointManager
{
    public GameObject startPoint;
    public GameObject enemyStartPoint;
    public GameObject checkPoints;
}
