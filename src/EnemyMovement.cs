/*
 * Runs on a trigger zone whose object name chooses a manoeuvre. When the enemy's hips enter, it
 * sets animator parameters on the EnemyControl object and, for strafes, moves `EnemyControl.way`
 * one lane. Exit clears the flag that was set, and ResetState clears every flag 0.2 s after either
 * event, so the bools act as short pulses.
 */
using UnityEngine;

public class EnemyMovement : MonoBehaviour
{
	private Animator animator;
	private AnimatorStateInfo stateInfo;
	private GameObject player;
	private string gameObjectName;

	void Awake()
	{
		gameObjectName = gameObject.name;
	}

	void Start()
	{
		Init();
	}

	void Init()
	{
		// If instance is null the animator stays unset.
		if (EnemyControl.instance)
		{
			player = EnemyControl.instance.transform.gameObject;
			animator = player.GetComponent<Animator>();

			animator.SetFloat("Select_slide", 0.5f);
		}
	}

	/// <summary>
	/// Movement enemy
	/// </summary>
	/// <param name="other"></param>
	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "EnemyHips")
		{
			// The lookup runs again on each entry, so it still succeeds if EnemyControl.instance
			// was missing when Start ran.
			Init();

			switch (gameObjectName)
			{
				case ("ctrl_Left"):
					// A strafe happens only when there is a lane on that side; in lane 1 the left
					// zone does nothing.
					if (EnemyControl.way > 1)
					{
						animator.SetBool("strLeft", true);
						EnemyControl.way--;
					}

					break;

				case ("ctrl_Right"):
					if (EnemyControl.way < 3)
					{
						animator.SetBool("strRight", true);
						EnemyControl.way++;
					}

					break;

				case ("ctrl_Jump"):
					// "Select" 0 here versus 0.5 for ctrl_Jump2 picks which jump variant plays.
					animator.SetFloat("Select", 0);
					animator.SetBool("Jump", true);
					break;

				case ("ctrl_Slide"):
					animator.SetFloat("Select_slide", 0);
					animator.SetBool("Slide", true);
					break;

				case ("ctrl_Roof"):
					animator.SetBool("roof", true);
					animator.SetBool("Jump", true);
					break;

				case ("ctrl_Jump2"):
					animator.SetFloat("Select", 0.5f);
					animator.SetBool("Jump", true);
					break;
			}

			// reset state after 0.2f
			Invoke("ResetState", 0.2f);
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (other.gameObject.tag == "EnemyHips")
		{
			switch (gameObjectName)
			{
				case ("ctrl_Left"):
					animator.SetBool("strLeft", false);
					break;

				case ("ctrl_Right"):
					animator.SetBool("strRight", false);
					break;

				case ("ctrl_Jump"):
					animator.SetBool("Jump", false);
					break;

				case ("ctrl_Slide"):
					animator.SetBool("Slide", false);
					break;

				case ("ctrl_Roof"):
					animator.SetBool("roof", false);
					animator.SetBool("Jump", false);
					break;

				case ("ctrl_Jump2"):
					animator.SetBool("Jump", false);
					break;
			}

			// Reset state after 0.2f
			Invoke("ResetState", 0.2f);
		}
	}

	void ResetState()
	{
		animator.SetBool("strLeft", false);
		animator.SetBool("strRight", false);
		animator.SetBool("Jump", false);
		animator.SetBool("Slide", false);
		animator.SetBool("roof", false);
	}
}
