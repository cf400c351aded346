/*
 * Keeps an AudioSource's volume at the user's sound volume times coefficient. The volume is set in
 * Awake and set again whenever UserSettings raises SoundVolumeChanged, from subscription in Awake
 * until OnDestroy.
 */
using UnityEngine;

public class ControllerBackgroundSound : MonoBehaviour
{

    public AudioSource backgroundSounds;
    public float coefficient;
    

    #region UnityMetods
    void Awake()
    {
        if (!backgroundSounds)
        {
            backgroundSounds = GetComponent<AudioSource>();
        }
        VolumeSoundBackGround();
        StartSettings();
        Subscribe();
    }

    void StartSettings()
    {
        backgroundSounds.playOnAwake = true;
        backgroundSounds.loop = true;
        // For example, a user volume of 0.8 with a coefficient of 0.5 gives 0.4.
        backgroundSounds.volume = UserSettings.SoundVolume * coefficient;
    }

    void OnDestroy()
    {

        UnSubscribe();
    }

    void OnEnable()
    {

    }

    void OnDisable()
    {


    }
    #endregion
    #region Methods
    void Subscribe()
    {
        UserSettings.SoundVolumeChanged += VolumeSoundBackGround;
    }
    void UnSubscribe()
    {
        UserSettings.SoundVolumeChanged -= VolumeSoundBackGround;


    }

    void VolumeSoundBackGround()
    {
        backgroundSounds.volume = UserSettings.SoundVolume * coefficient;
    }
    #endregion
}
