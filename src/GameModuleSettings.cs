/*
 * Serializable holder for a single on/off flag of a module.
 */
using System;

[Serializable]
public class GameModuleSettings
{
    public bool active;
}
