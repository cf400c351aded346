using System;

/// <summary>
/// Sound and music settings of the free-run menus. The volumes are the ones GameStats keeps; the
/// on/off switches and the sensitivity are kept in PlayerPrefs beside them.
/// </summary>
public static class UserSettings
{
    public static event Action MusicChanged;
    public static event Action SoundChanged;
    public static event Action SoundVolumeChanged;

    public static float MusicVolume
    {
        get { return GameStats.GetMusicVolume(); }
    }

    public static float SoundVolume
    {
        get { return GameStats.GetSoundVolume(); }
    }

    public static bool MusicEnabled
    {
        get { return PlayerPrefsHelper.GetInt("MusicEnabled", 1) == 1; }
    }

    public static bool SoundEnabled
    {
        get { return PlayerPrefsHelper.GetInt("SoundEnabled", 1) == 1; }
    }

    public static void SetMusicVolume(float value)
    {
        GameStats.SetMusicVolume(value);
    }

    public static void SetSoundVolume(float value)
    {
        GameStats.SetSoundVolume(value);
        if (SoundVolumeChanged != null)
        {
            SoundVolumeChanged();
        }
    }

    /// <summary>
    /// MusicChanged fires only here, not on volume changes, since its handlers set the volume.
    /// </summary>
    public static void SetMusicEnabled(bool enabled)
    {
        PlayerPrefsHelper.SetBool("MusicEnabled", enabled);
        if (MusicChanged != null)
        {
            MusicChanged();
        }
    }

    public static void SetSoundEnabled(bool enabled)
    {
        PlayerPrefsHelper.SetBool("SoundEnabled", enabled);
        if (SoundChanged != null)
        {
            SoundChanged();
        }
    }

    /// <summary>
    /// Read back as "sensivity_vol" by ControlllerSettings and SettingsPanelFR.
    /// </summary>
    public static void SetSensivityVolume(float value)
    {
        PlayerPrefsHelper.SetFloat("sensivity_vol", value);
    }
}
