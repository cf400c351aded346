/*
 * Lets the player kick this object: being inside the trigger sets the animator's ReadyToSoccer
 * flag, and leaving clears it.
 */
using UnityEngine;

public class SoccerGame : MonoBehaviour {

	private Animator usingAnimator;

	void OnTriggerEnter(Collider col){

		if (col.CompareTag ("Player")) {

			if (!usingAnimator) {
				usingAnimator = col.GetComponent<Animator> ();
			}

			usingAnimator.SetBool ("ReadyToSoccer", true);

		}

	}

	void OnTriggerStay(Collider col){

		if (col.CompareTag ("Player")) {

			if (usingAnimator.GetBool ("Action")) {
				// Example: forward (0,0,1) gives an impulse of (0,5,5) each physics step while
				// Action is set.
				transform.GetComponent<Rigidbody> ().AddForce ((usingAnimator.transform.forward + Vector3.up)*5, ForceMode.Impulse);
			}

		}

	}

	void OnTriggerExit(Collider col){

		if (col.CompareTag ("Player")) {
			usingAnimator.SetBool ("ReadyToSoccer", false);
		}

	}

}
