/*
 * Zone that awards enemy trick points. Outside Runners mode, when the enemy's hips enter beyond z
 * -6 and CollideControl.death is false, it adds bonusScore to `EnemyControl.Scores` and refreshes
 * the label. It plays the label tweens and bonus text only when Start wired them, which requires
 * Story mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyTrick : MonoBehaviour
{
	GameObject temp;

	UnityEngine.UI.Text label, bonus;

	TweenColorCanvas mainColor;
	TweenScale mainScale;
	TweenRotation mainRotation;

	TweenScale bonusScale;
	TweenAlphaCanvas bonusAlpha;
	UnityEngine.UI.Text bonusLabel;
	int bonusScore;

	float startPosZ = -6f;

	/// <summary>
	/// Points come from the per-level table at index Level - 1, or its first entry at level 0;
	/// without CustomeBalance they fall back to NewBehaviourScript.bonusScore.
	/// </summary>
	void Init()
	{
		if (CustomeBalance.instance)
		{
			if (GAME_CONTROLLER.Level > 0)
			{
				bonusScore = (int) CustomeBalance.EnemyTrickScore[GAME_CONTROLLER.Level - 1];
			}
			else
			{
				bonusScore = (int) CustomeBalance.EnemyTrickScore[0];
			}
		}
		else
		{
			bonusScore = NewBehaviourScript.bonusScore;
		}
	}

	void Start()
	{
		Init();

		// The label and tween fields are filled only here; in other modes they stay null.
		if (GameObject.FindGameObjectWithTag("ScorePlayer") != null && GAME_CONTROLLER.GameMode == "Story")
		{
			label = GameObject.FindGameObjectWithTag("ScoreEnemy").GetComponent<UnityEngine.UI.Text>();
			bonus = GameObject.Find("ScoreEnemyBonus").GetComponent<UnityEngine.UI.Text>();

			bonusLabel = bonus.GetComponent<UnityEngine.UI.Text>();
			bonusAlpha = bonus.GetComponent<TweenAlphaCanvas>();
			bonusScale = bonus.GetComponent<TweenScale>();

			mainColor = label.GetComponent<TweenColorCanvas>();
			mainScale = label.GetComponent<TweenScale>();
			mainRotation = label.GetComponent<TweenRotation>();
		}
	}

	/// <summary>
	/// If the label is not cached yet, it is looked up by tag on each call, and the score is still
	/// added when none is found.
	/// </summary>
	public void ScoreUp()
	{
		EnemyControl.Scores = EnemyControl.Scores + bonusScore;

		if (label)
		{
			label.text = "" + EnemyControl.Scores;
		}
		else if (GameObject.FindGameObjectWithTag("ScoreEnemy") != null)
		{
			label = GameObject.FindGameObjectWithTag("ScoreEnemy").GetComponent<UnityEngine.UI.Text>();
			label.text = "" + EnemyControl.Scores;
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if (GAME_CONTROLLER.GameMode != "Runners")
		{
			// Entries at z of -6 or below are ignored.
			if (other.transform.position.z > startPosZ && other.gameObject.tag == "EnemyHips" && !CollideControl.death)
			{
				ScoreUp();

				// Score labels are only wired in Story mode; skip the animation otherwise.
				if (bonusLabel == null || mainColor == null)
				{
					return;
				}

				mainColor.ResetToBeginning();
				mainColor.Play();
				mainScale.ResetToBeginning();
				mainScale.Play();
				mainRotation.ResetToBeginning();
				mainRotation.Play();

				bonusLabel.text = "\n\n+" + bonusScore;
				bonus.enabled = true;
				bonusAlpha.ResetToBeginning();
				bonusAlpha.PlayForward();
				bonusScale.ResetToBeginning();
				bonusScale.PlayForward();

			}
		}
	}
}
