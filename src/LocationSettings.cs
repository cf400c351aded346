using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class LocationSettings
{
    public string name;

    public Sprite icon;
    public Sprite signActive;
    public Sprite signDisactive;

    /// <summary>
    /// Starts as an empty list, so new instances never hold null.
    /// </summary>
    public List<StageSettings> stageInfo = new List<StageSettings>();

    /// <summary>
    /// The rules of the location's free run.
    /// </summary>
    public ModeSettings freeRunInfo;
}
