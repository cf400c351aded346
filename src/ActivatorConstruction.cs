/*
 * Triggers a scene block once the hero comes within a set distance in front of it: it plays the
 * block's sound and animation and swaps one group of enemies for another. Start picks the trigger
 * distance and caches components. OnEnable records the block's Z and resets both enemy groups.
 * FixedUpdate checks the distance every physics step until the trigger fires, then keeps setting
 * the volume from the distance.
 */
using System;
using UnityEngine;

public class ActivatorConstruction : MonoBehaviour
{
	private AudioSource sound;
	private Animation anima;
	private Transform heroTransform;
	private float soundDist;
	private float distanceAhead;
	public float onDist;
	private bool activated;
	public Transform[] enemyActivatedBefore;
	public Transform[] enemyActivatedAfter;
	private float _transformPositionZ;
	private AnimationState animaState;

	private void Start()
	{
		// OnEnable is called here as well, so the Z position and the enemy groups are set up from
		// Start too.
		this.OnEnable();
		this.activated = false;
		this.soundDist = 20f;
		// On levels below 6 the trigger distance grows by 18 for the named block and by 8 for
		// every other block, so an inspector value of 10 becomes 28 or 18.
		if (GAME_CONTROLLER.Level < 6)
		{
			if (base.gameObject.name.Contains("Stroika_Block_5"))
			{
				this.onDist += 18f;
			}
			else
			{
				this.onDist += 8f;
			}
		}
		this.heroTransform = GAME_CONTROLLER.HeroTransform;
		if (base.gameObject.GetComponent<AudioSource>() != null)
		{
			this.sound = base.gameObject.GetComponent<AudioSource>();
		}
		if (base.gameObject.GetComponent<Animation>() != null)
		{
			this.anima = base.gameObject.GetComponent<Animation>();
			this.anima.wrapMode = WrapMode.Once;
		}
		for (int i = 0; i < this.enemyActivatedBefore.Length; i++)
		{
			this.enemyActivatedBefore[i].gameObject.SetActive(true);
		}
		for (int j = 0; j < this.enemyActivatedAfter.Length; j++)
		{
			this.enemyActivatedAfter[j].gameObject.SetActive(false);
		}
	}

	[ContextMenu("Restore_Block_Animation")]
	public void RestoreBlockAnimation()
	{
		if (this.anima != null)
		{
			this.anima[this.anima.clip.name].time = 0f;
		}
	}

	private void OnEnable()
	{
		// The Z is read only when the object is enabled, so later movement of the block does not
		// change the trigger point.
		this._transformPositionZ = base.transform.position.z;
		for (int i = 0; i < this.enemyActivatedBefore.Length; i++)
		{
			this.enemyActivatedBefore[i].gameObject.SetActive(true);
		}
		for (int j = 0; j < this.enemyActivatedAfter.Length; j++)
		{
			this.enemyActivatedAfter[j].gameObject.SetActive(false);
		}
	}

	private void FixedUpdate()
	{
		if (!this.activated)
		{
			// Positive only while the hero is behind the block's cached Z. For example, block Z 50
			// and hero Z 42 give 8, which fires when onDist is above 8.
			this.distanceAhead = this._transformPositionZ - this.heroTransform.position.z;
			// A block with no AudioSource never passes this check, so its animation and enemy swap
			// never happen.
			if (this.distanceAhead > 0f && this.sound != null && this.distanceAhead < this.onDist)
			{
				this.activated = true;
				this.sound.enabled = true;
				if (this.anima != null)
				{
					this.anima.enabled = true;
					this.anima.Play();
				}
				for (int i = 0; i < this.enemyActivatedBefore.Length; i++)
				{
					this.enemyActivatedBefore[i].gameObject.SetActive(false);
				}
				for (int j = 0; j < this.enemyActivatedAfter.Length; j++)
				{
					this.enemyActivatedAfter[j].gameObject.SetActive(true);
				}
			}
		}
		// distanceAhead keeps its last value after activation stops updating it, so the volume stays fixed.
		// Example: onDist 10, distanceAhead 5, SoundVolume 1 gives (12-5)/10*1.6*1.8 = 2.016, which
		// AudioSource clamps to 1.
		if (this.sound != null && this.sound.isActiveAndEnabled && this.distanceAhead > 0f)
		{
			this.sound.volume = (this.onDist * 1.2f - this.distanceAhead) / this.onDist * 1.6f * UserSettings.SoundVolume * 1.8f;
		}
	}
}
