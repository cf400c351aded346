/*
 * Cycles an Image through a list of sprites on a fixed timer, either looping with no pause or,
 * with delayOn set, waiting delay seconds before the first frame and again after each full pass.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AnimateTrick : MonoBehaviour
{
	private Image uitex;
	public List<Sprite> texture = new List<Sprite>();
	private int count;
	public float timer;
	public bool delayOn;
	public float delay;

	private void Start()
	{
		this.uitex = base.GetComponent<Image>();
		this.count = 0;
		if (!this.delayOn)
		{
			base.InvokeRepeating("Animate", 0f, this.timer);
		}
		else
		{
			base.InvokeRepeating("Animate2", this.delay, this.timer);
		}
	}

	private void Animate()
	{
		// The index is wrapped after each step, so the next call always reads a valid entry as
		// long as the list is not empty.
		this.uitex.sprite = this.texture[this.count];
		this.count++;
		if (this.count >= this.texture.Count)
		{
			this.count = 0;
		}
	}

	private void Animate2()
	{
		// When the index has run past the last sprite, the first sprite is shown and the repeat is
		// rescheduled with delay. With 3 sprites, frames 0, 1 and 2 play, then frame 0 shows, then
		// a pause of delay, then frame 1.
		if (this.count >= this.texture.Count)
		{
			this.count = 0;
			this.uitex.sprite = this.texture[this.count];
			base.CancelInvoke("Animate2");
			base.InvokeRepeating("Animate2", this.delay, this.timer);
		}
		this.uitex.sprite = this.texture[this.count];
		this.count++;
	}
}
