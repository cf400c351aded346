/*
 * Shows whether an achievement is unlocked each time the object is enabled, reading progress
 * through PlayerPrefsHelper. A plain achievement is unlocked when the key named by AchieveName
 * holds 1. A counted one compares the value under AchieveName plus "_count" with maxValue, and
 * shows progress text while it is still locked.
 */
using UnityEngine;

public class Achieve : MonoBehaviour {

	[Header("Has Count?")]
	public bool count;
	public int  maxValue;

	[Header ("Prefs Name")]
	public string AchieveName;
	
	[Header ("Elements")]
	public Transform locker;
	public UnityEngine.UI.Text outputText;
	public GameObject badge;
    public UnityEngine.UI.Image Icon;
	[Header ("Colors")]
	public  Color colorActive;
	public  Color colorInActive;

	void OnEnable(){
		CheckAchieve();
	}

	void CheckAchieve()
	{

		// Plain mode never shows the progress badge.
		if(!count)
		{
			if(badge)
				badge.SetActive(false);

			if(PlayerPrefsHelper.GetInt(AchieveName,0) == 1)
			{
				if(locker)
					locker.gameObject.SetActive(false);

                    if(Icon)
                    Icon.color = colorActive;

				Debug.Log("Achieve: "+AchieveName+" is unlocked");			
			}
			else
			{
				
				if(locker)
					locker.gameObject.SetActive(true);
					
					if(Icon)
                    Icon.color = colorInActive;
			}

		}
		else
		{	
			
			// Example: with maxValue 10 and a stored count of 3, the locker and badge stay visible
			// and the text reads "3/10".
			if(PlayerPrefsHelper.GetInt(AchieveName+"_count",0) >= maxValue)
			{
				if(badge)
					badge.SetActive(false);
				
				if(locker)
					locker.gameObject.SetActive(false);

					if(Icon)
                    Icon.color = colorActive;

			}
			else            
			{

				if(locker)
					locker.gameObject.SetActive(true);
				
				if(badge)
					badge.SetActive(true);
				
				if(outputText)
					outputText.text = "" + PlayerPrefsHelper.GetInt(AchieveName+"_count",0) +"/"+ maxValue;

					if(Icon)
                    Icon.color = colorInActive;
			} 
		}
	}
}
