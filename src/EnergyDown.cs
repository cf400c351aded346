/*
 * Each call adds one to the saved Energy while it is below LevelSelect.maxEnergy, unless
 * EnergyBought is 1.
 */
using UnityEngine;

public class EnergyDown : MonoBehaviour
{
	public void EnergyDownStep()
	{
		if(PlayerPrefs.GetInt("EnergyBought") != 1 && PlayerPrefs.GetInt("Energy") < LevelSelect.maxEnergy)
		{
			PlayerPrefs.SetInt("Energy", PlayerPrefs.GetInt("Energy") + 1);
		}
	}
}
