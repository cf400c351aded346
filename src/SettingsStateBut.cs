/*
 * Toggle icon for a volume slider. It shows activeImage while the slider is above its minimum and
 * deactiveImage at or below it, and a click moves the slider between its minimum and its midpoint.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsStateBut : MonoBehaviour
{
	public Slider slider;

	public Image buttonImage;

	public Sprite activeImage;

	public Sprite deactiveImage;

	public void SetVolume(float volume)
	{
		if (volume <= slider.minValue)
		{
			DeactiveButton();
		}
		else
		{
			ActiveButton();
		}
	}

	public void OnClick()
	{
		if (slider.value <= slider.minValue)
		{
			// Unmuting jumps to the middle of the range, so a min of -80 and a max of 0 give -40.
			slider.value = (slider.minValue + slider.maxValue) / 2f;
			ActiveButton();
		}
		else
		{
			slider.value = slider.minValue;
			DeactiveButton();
		}
	}

	public void ActiveButton()
	{
		buttonImage.sprite = activeImage;
	}

	public void DeactiveButton()
	{
		buttonImage.sprite = deactiveImage;
	}
}
