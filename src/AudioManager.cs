/*
 * Audio service kept across scene loads. The first instance registers in the static Instance,
 * moves the mixer to its default snapshot and, in Start, writes the saved music and sound volumes
 * to the mixer in decibels before setting isInit. Callers then play effects on sourceSFX at the
 * GameStats sound volume, switch music by MusicID through the matching MusicSnapshoter entries,
 * and mute groups by setting the exposed soundVol, musicVol or masterVol parameter to -80 dB.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance = null;

    public MusicID currentID;

    public AudioSource sourceSFX;

    public AudioSource sourceMusic;

    [HideInInspector]
    public static bool isInit = false;

    public AudioMixer masterAudioMixer;

    public MusicSnapshoter[] Music;

    public AudioMixerSnapshot snapshotDefault;

    public Sound2D sound2D;

    private void Awake()
    {
        isInit = false;
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
        // When no snapshot is assigned, it is looked up by name in masterAudioMixer, and a null
        // result skips the transition below.
        if (null == snapshotDefault)
        {
            snapshotDefault = masterAudioMixer.FindSnapshot("Snapshot - default");
        }
        if (null != snapshotDefault)
        {
            snapshotDefault.TransitionTo(0.1f);
        }
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Every entry is checked, so each one whose musicID matches is applied. An ID with no entry
    /// changes nothing, and currentID keeps its old value.
    /// </summary>
    public void ApplySnapShot(MusicID musicID)
    {
        for (int i = 0; i < Music.Length; i++)
        {
            if (Music[i].musicID == musicID)
            {
                currentID = musicID;
                Music[i].ApplySnapshot();
            }
        }
    }

    public void SetVolumeSound(float vol)
    {
        // Maps a linear level to decibels with -40·log10(1/vol + 0.001), clamped to [-80, 0]. For
        // example, vol 1 gives about -0.02 dB, 0.5 about -12 dB, 0.1 about -40 dB and 0.01 reaches
        // -80. At vol 0 the division gives infinity, which the clamp turns into -80.
        masterAudioMixer.SetFloat("soundVol", Mathf.Clamp(-40f * Mathf.Log10(1f / vol + 0.001f), -80, 0));
    }

    public void SetVolumeMusic(float vol)
    {
        masterAudioMixer.SetFloat("musicVol", Mathf.Clamp(-40f * Mathf.Log10(1f / vol + 0.001f), -80, 0));
    }

    public void SetMuteMusic(bool m)
    {
        if (m)
        {
            masterAudioMixer.SetFloat("musicVol", -80);
        }
        else
        {
            // Unmuting restores the level saved in GameStats, not the mixer value from before the
            // mute.
            SetVolumeMusic(GameStats.GetMusicVolume());
        }
    }

    public void SetMuteSound(bool m)
    {
        if (m)
        {
            masterAudioMixer.SetFloat("soundVol", -80);
        }
        else
        {
            SetVolumeSound(GameStats.GetSoundVolume());
        }
    }

    private void Start()
    {
        SetVolumeMusic(GameStats.GetMusicVolume());
        SetVolumeSound(GameStats.GetSoundVolume());

        isInit = true;
    }

    public void PlayShotSingleSFX(AudioClip clip)
    {
        sourceSFX.PlayOneShot(clip);
    }

    public void Play(AudioClipSettings audioClipSettings)
    {
        // The clip's own volume is scaled by the saved sound volume, so 0.8 × 0.5 plays a one-shot
        // at 0.4 over anything already sounding.
        sourceSFX.PlayOneShot(audioClipSettings.clip, audioClipSettings.volume * GameStats.GetSoundVolume());
    }

    public void Play(AudioClipSettings audioClipSettings, AudioSource source)
    {
        // Replaces the clip the given source holds and restarts it, so the source should be one
        // dedicated to this sound.
        source.clip = audioClipSettings.clip;
        source.volume = audioClipSettings.volume * GameStats.GetSoundVolume();
        source.Play();
    }

    public void Play(AudioClip audioClip)
    {
        sourceSFX.PlayOneShot(audioClip, GameStats.GetSoundVolume());
    }

    public void PlayRandom(List<AudioClip> clip)
    {
        // Integer Random.Range excludes the upper bound, so every index can be picked. An empty
        // list yields index 0 and the lookup throws.
        int num = Random.Range(0, clip.Count);
        sourceSFX.volume = GameStats.GetSoundVolume();
        sourceSFX.clip = clip[num];
        sourceSFX.Play();
    }

    public void PlayRandom(AudioClip[] clip)
    {
        int num = Random.Range(0, clip.Length);
        // Unlike the list overload, this leaves the volume of sourceSFX as it was.
        sourceSFX.clip = clip[num];
        sourceSFX.Play();
    }

    public void PlayTap()
    {
        Play(sound2D.click);
    }

    public void PlayCounter()
    {
        Play(sound2D.counter);
    }

    public void PlayLvlUp()
    {
        Play(sound2D.lvlup);
    }

    public void PlayDrumAndRoll()
    {
        Play(sound2D.drumRollFinish);
    }

    public void PlayBuy()
    {
        Play(sound2D.menuBuy);
    }

    public void PlayBuyFail()
    {
        Play(sound2D.menuBuyFail);
    }

    public void PlayCheckPoint()
    {
        Play(sound2D.checkPoint);
    }

    public void Stop()
    {
        sourceSFX.loop = false;
        sourceSFX.Stop();
    }

    public void PlayShotShortMusic(AudioClip clip)
    {
        sourceMusic.PlayOneShot(clip);
    }

    public void PlayShotSingleSFXRandomClip(params AudioClip[] clips)
    {
        int num = Random.Range(0, clips.Length);
        sourceSFX.PlayOneShot(clips[num]);
    }

    private void MuteSoundOnShowBannerHandler()
    {
        MasterVolumeMute(true);
    }

    private void UnMuteSoundOnShowBannerHandler()
    {
        MasterVolumeMute(false);
    }

    private void MasterVolumeMute(bool mute)
    {
        if (mute)
        {
            // -80 dB silences the master group and 0 dB restores it at unity gain.
            masterAudioMixer.SetFloat("masterVol", (-80f));
        }
        else
        {
            masterAudioMixer.SetFloat("masterVol", 0f);
        }
    }
}

/// <summary>
/// Values matched against MusicSnapshoter.musicID in ApplySnapShot.
/// </summary>
public enum MusicID
{
    Menu,
    Game1,
    Game2,
    LastGame1,
    LastGame2,
    Win,
    Lose,
    Pause,
    None,
    Game3,
    Game4
}
