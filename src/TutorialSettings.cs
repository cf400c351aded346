using UnityEngine;

public class TutorialSettings : MonoBehaviour
{
	public static TutorialSettings instance;
	/// <summary>
	/// Index equals the saved tutorial stage; stage 3 matches no entry, so every object is hidden.
	/// </summary>
	public GameObject[] stages = new GameObject[3];
	private bool rightSwipe;
	private bool leftSwipe;

	private void Awake () {
		instance = this;
	}

	/// <summary>
	/// Shows or hides one stage's hint (like the saved stage, an index with no entry touches none). Only
	/// when the hint is shown or hidden does it set the time scale, so repeated calls keep a speed a panel
	/// set; after time seconds of real time the scale goes back to 1 (0 keeps it).
	/// </summary>
	public void ChangeStage (int stage, bool active, float timescale, float time) {
		if (stage < 0 || stage >= stages.Length || stages[stage].activeSelf == active) {
			return;
		}
		stages[stage].SetActive(active);
		Time.timeScale = timescale;
		if (time > 0) {
			StartCoroutine(ResetTimeScale(time));
		}
	}

	private System.Collections.IEnumerator ResetTimeScale (float time) {
		yield return new WaitForSecondsRealtime(time);
		Time.timeScale = 1f;
	}

	private void OnEnable () {
		// Resumes the saved stage, so the tutorial continues after a restart.
		ChangeStage(PlayerPrefsHelper.GetInt("TutorialStage", 0));
	}

	private void OnDisable () {

	}

	private void ChangeStage (int value) {
		for (int i = 0 ; i < stages.Length ; i ++) {
			if (value == i) {
				stages[i].SetActive(true);
			}
			else {
				stages[i].SetActive(false);
			}
		}
		PlayerPrefsHelper.SetInt("TutorialStage", value);
	}

	private void Update ()
	{
		// Stage 0 needs both a right and a left look at least once, in any order and across
		// frames.
		if (PlayerPrefsHelper.GetInt("TutorialStage", 0) == 0) {
			if (Luminosity.IO.InputManager.GetAxis("LookHorizontal", Luminosity.IO.PlayerID.One) > 0) {
				rightSwipe = true;
			}
			else if (Luminosity.IO.InputManager.GetAxis("LookHorizontal", Luminosity.IO.PlayerID.One) < 0){
				leftSwipe = true;
			}
			
			if (rightSwipe && leftSwipe) {
				ChangeStage(1);
			}
		}
		else if (PlayerPrefsHelper.GetInt("TutorialStage", 0) == 1) {
			if (Luminosity.IO.InputManager.GetButton("Run", Luminosity.IO.PlayerID.One)) {
				ChangeStage(2);
			}
		}
		else if (PlayerPrefsHelper.GetInt("TutorialStage", 0) == 2) {
			if (Luminosity.IO.InputManager.GetButton("Action", Luminosity.IO.PlayerID.One)) {
				ChangeStage(3);
			}
		}
	}
}
