/*
 * Serializable on/off flag paired with the ModeSettings it carries.
 */
using System;
using UnityEngine;

[Serializable]
public class FreeRunSettings
{
    public bool          active;

    public ModeSettings modeInfo;
}
