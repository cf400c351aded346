/*
 * Keeps the sound and music sliders, their on/off icon pairs and the stored user volumes in step.
 * Start loads saved volumes into the sliders and shows the icon that matches each one. The slider
 * handlers write each new value back and set the enabled flag off exactly at zero. The button
 * handlers mute to zero or restore the value held in prevValueMus or prevValueSound.
 */
using UnityEngine;

public class GameSettingPanel : MonoBehaviour {

	public GameObject SoundEnable;
	public GameObject SoundDisable;
	public GameObject MusicEnable;
	public GameObject MusicDisable;
	public UISlider Music;
	public UISlider Sound;

	private float prevValueMus;
	private float prevValueSound;

	// Use this for initialization
	void Start () {
		Music.value = UserSettings.MusicVolume;
		Sound.value = UserSettings.SoundVolume;

		// Seeds the restore values, so a first click on a disabled icon brings back the loaded
		// volume, which may itself be 0.
		prevValueMus = Music.value;
		prevValueSound = Sound.value;

		if (Music.value > 0.0f)
		{
			MusicEnable.SetActive(true);
			MusicDisable.SetActive(false);
		}
		else
		{
			MusicEnable.SetActive(false);
			MusicDisable.SetActive(true);
		}

		if (Sound.value > 0.0f)
		{
			SoundEnable.SetActive(true);
			SoundDisable.SetActive(false);
		}
		else
		{
			SoundEnable.SetActive(false);
			SoundDisable.SetActive(true);
		}

		Music.ForceUpdate();
		Sound.ForceUpdate();
	}
	
	// Update is called once per frame
	void Update () 
	{

	}

	public void SetSoundVolume()
	{
		UserSettings.SetSoundVolume(Sound.value);
		if (Sound.value > 0.0f)
		{
			UserSettings.SetSoundEnabled(true);
			SoundEnable.SetActive(true);
			SoundDisable.SetActive(false);
		}
		else
		{
			UserSettings.SetSoundEnabled(false);
			SoundEnable.SetActive(false);
			SoundDisable.SetActive(true);
		}
	}

	public void SetMusicVolume()
	{
		UserSettings.SetMusicVolume(Music.value);
		if (Music.value > 0.0f)
		{
			UserSettings.SetMusicEnabled(true);
			MusicEnable.SetActive(true);
			MusicDisable.SetActive(false);
		}
		else
		{
			UserSettings.SetMusicEnabled(false);
			MusicEnable.SetActive(false);
			MusicDisable.SetActive(true);
		}
	}

	public void SoundButtonClick(){
		// The active icon, not the slider value, decides whether this click mutes or restores.
		// Muting stores the current value first, so a volume of 0.7 is put back as 0.7 on the next
		// click.
		if(SoundEnable.activeSelf)
		{
			prevValueSound = Sound.value;
			UserSettings.SetSoundVolume(0.0f);
			SoundEnable.SetActive(false);
			SoundDisable.SetActive(true);
			Sound.value = 0.0f;
		}
		else
		{
			UserSettings.SetSoundVolume(prevValueSound);
			SoundEnable.SetActive(true);
			SoundDisable.SetActive(false);
			Sound.value = prevValueSound;
			Sound.ForceUpdate ();
		}
	}

	public void MusicButtonClick(){
		// Same mute and restore toggle as SoundButtonClick, keyed on MusicEnable.
		if(MusicEnable.activeSelf){
			prevValueMus = Music.value;
			UserSettings.SetMusicVolume(0.0f);
			MusicEnable.SetActive(false);
			MusicDisable.SetActive(true);
			Music.value = 0.0f;
		}
		else{
			UserSettings.SetMusicVolume(prevValueMus);
			MusicEnable.SetActive(true);
			MusicDisable.SetActive(false);
			Music.value = prevValueMus;
			Music.ForceUpdate ();
		}
	}

}
