/*
 * Shows a one-time hint: the first ScoreCheck with the FR_Hint_Scores flag unset stores the flag
 * and pauses through TempGameController3, and ExitHint resumes play and destroys the hint.
 */
using UnityEngine;

public class HintScores : MonoBehaviour 
{
	[SerializeField]private GameObject UIHint;
	
	void OnEnable ()
	{		
		TempGameController2.ScoreCheck += new TempGameController2.ScoretEvent((float scoreCheck)=> 
		{
			if(PlayerPrefs.GetInt("FR_Hint_Scores") != 1)
			{
				PlayerPrefs.SetInt("FR_Hint_Scores",1);

				TempGameController3.TimePause(this,true);
			}
		});
	}
	
	void Awake ()
	{
		// A hint already seen in an earlier session is destroyed on load.
		if(PlayerPrefs.GetInt("FR_Hint_Scores") == 1)
		{
			Destroy(UIHint);
		}
	}
	
	void Start () 
	{		
		UIHint.SetActive(true);	
	}	
	
	public void ExitHint()
	{			
		PlayerPrefs.SetInt("FR_Hint_Scores",1);
		
		TempGameController3.TimePause(this,false);
		
		Destroy(UIHint);
	}
}
