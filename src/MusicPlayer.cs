using UnityEngine;

/// <summary>
/// Holds the music AudioSource as a child. Volume is this player's share of the saved music
/// volume; callers set it to 0 to silence the music and back to 0.7 to resume.
/// </summary>
public class MusicPlayer : MonoBehaviour
{
    public static MusicPlayer Instance;

    public float Volume = 0.7f;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        AudioSource source = GetComponentInChildren<AudioSource>();
        if (source != null)
        {
            source.volume = UserSettings.MusicVolume * Volume;
        }
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }
}
