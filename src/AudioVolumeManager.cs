/*
 * Restores one mixer group's volume from PlayerPrefs and writes each slider edit back to
 * PlayerPrefs, to the mixer and to every linked SettingsStateBut icon. The key nameGroup serves as
 * both the PlayerPrefs key and the exposed mixer parameter name.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class AudioVolumeManager : MonoBehaviour
{
    public Slider slider;

    public AudioMixer mixer;

    public GameObject[] buttons;

    public string nameGroup = string.Empty;

    private void Awake()
    {
        Init();
    }

    public void Init()
    {
        // -1 marks a missing key, so a first run starts at the slider's maximum.
        float volume = PlayerPrefs.GetFloat(nameGroup, -1f);
        if (volume == -1f)
        {
            volume = slider.maxValue;
        }
        VolumeEdit(volume);
        gameObject.GetComponent<Slider>().value = volume;
    }

    public void VolumeEdit(float volume)
    {
        // At or below the slider minimum, the group is stored and set as -80 dB.
        if (volume <= slider.minValue)
        {
            PlayerPrefs.SetFloat(nameGroup, (-80f));
            mixer.SetFloat(nameGroup, (-80f));
        }
        else
        {
            PlayerPrefs.SetFloat(nameGroup, volume);
            mixer.SetFloat(nameGroup, volume);
        }
        GameObject[] array = buttons;
        foreach (GameObject gameObject in array)
        {
            gameObject.GetComponent<SettingsStateBut>().SetVolume(volume);
        }
    }
}
