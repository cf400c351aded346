using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the free-run menu and game sounds by clip name through one AudioSource, at the saved
/// sound volume.
/// </summary>
public class SoundPlayer : MonoBehaviour
{
    public static SoundPlayer Instance;

    public AudioSource source;
    public List<AudioClip> clips = new List<AudioClip>();

    private void Awake()
    {
        Instance = this;
        if (source == null)
        {
            source = GetComponent<AudioSource>();
        }
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public void Play(string clipName)
    {
        Play(clipName, 1f);
    }

    /// <summary>
    /// Nothing plays while sound is switched off or when no clip has that name.
    /// </summary>
    public void Play(string clipName, float volume)
    {
        if (!UserSettings.SoundEnabled)
        {
            return;
        }
        for (int i = 0; i < clips.Count; i++)
        {
            if (clips[i] != null && clips[i].name == clipName)
            {
                source.PlayOneShot(clips[i], volume * UserSettings.SoundVolume);
                return;
            }
        }
    }

    public void PlayClick()
    {
        Play("click");
    }

    public void PlayFail()
    {
        Play("menu_level_locked");
    }
}
