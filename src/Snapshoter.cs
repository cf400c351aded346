/*
 * Keeps an AudioSource in step with one exposed mixer parameter and can move the mixer to a
 * snapshot. A coroutine started in Start reads the parameter every checkTime seconds: it pauses
 * the source when the value is exactly -80, and resumes or starts it when loop is set.
 * ApplySnapshot starts the source if it is idle and fades to snapshotForApply over
 * speedSnapshotApply seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Audio;

public class Snapshoter : MonoBehaviour
{
	public AudioMixer mixer;

	public AudioMixerSnapshot snapshotForApply;

	public AudioSource source;

	public bool loop;

	public float speedSnapshotApply = 2f;

	public string stringNameExposedParameter;

	public float checkTime = 5f;

	protected float vol;

	protected void Start()
	{
		StartCoroutine(CheckVol());
	}

	protected IEnumerator CheckVol()
	{
		while (true)
		{
			if (mixer != null)
			{
				// With no mixer, vol keeps its previous value, which starts at 0.
				mixer.GetFloat(stringNameExposedParameter, out vol);
			}
			if (vol == -80f)
			{
				if (source.clip != null && source.isPlaying)
				{
					source.Pause();
				}
			}
			else if (source.clip != null && !source.isPlaying && loop)
			{
				// A nonzero time means playback stopped partway through the clip, so the source
				// resumes instead of restarting.
				if (source.time > 0f)
				{
					source.UnPause();
				}
				else
				{
					source.Play();
				}
			}
			float timeCooldown = 0f;
			while (timeCooldown < checkTime)
			{
				// Unscaled time keeps the polling going while Time.timeScale is 0.
				timeCooldown += Time.unscaledDeltaTime;
				yield return null;
			}
		}
	}

	public virtual void ApplySnapshot()
	{
		if (source.clip != null && !source.isPlaying)
		{
			source.Play();
		}
		if (snapshotForApply != null)
		{
			snapshotForApply.TransitionTo(speedSnapshotApply);
		}
	}
}
