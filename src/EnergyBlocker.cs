/*
 * Once a second, tints the icon and background with colorBlock when the saved Energy has reached
 * LevelSelect.maxEnergy, and white below it. Nothing changes once EnergyBought is 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnergyBlocker : MonoBehaviour
{
	public Color colorBlock;
	private Color colorUnblock = Color.white;
	private Image back;
	public Image icon;

	void Start()
	{
		back = GetComponent<Image>();

		InvokeRepeating("CheckEnergy", 0f, 1f);
	}

	void CheckEnergy()
	{
		if (PlayerPrefsHelper.GetInt("EnergyBought", 0) != 1)
		{
			if (PlayerPrefsHelper.GetInt("Energy", 0) < LevelSelect.maxEnergy)
			{
				icon.color = colorUnblock;
				back.color = colorUnblock;
			}
			else
			{
				icon.color = colorBlock;
				back.color = colorBlock;
			}
		}
	}
}
