/*
 * Keeps the background audio at 60% of the user's sound volume. It applies this on Awake and again
 * on each SoundVolumeChanged event while enabled.
 */
using UnityEngine;

public class MusicController : MonoBehaviour
{
		public AudioSource backgroundSounds;
    
		void Awake ()
		{
			VolumeSoundBackGround ();
		}

		void OnEnable ()
		{
			Subscribe ();
		}

		void OnDisable ()
		{
			UnSubscribe ();
		}

		void Subscribe ()
		{
			UserSettings.SoundVolumeChanged += VolumeSoundBackGround;
		}

		void UnSubscribe ()
		{
			UserSettings.SoundVolumeChanged -= VolumeSoundBackGround;
		}

		void VolumeSoundBackGround ()
		{
			backgroundSounds.volume = UserSettings.SoundVolume * 0.6f;
		}
}
