/*
 * When a collider tagged fall enters, sets the shared animator's roof flag and
 * NewBehaviourScript.roofJump. It also sets a jump hint when the tutorial preference equals 1.
 */
using UnityEngine;

public class RoofIn : MonoBehaviour {
    private Animator animator;
	// Use this for initialization
	void Start () {
		 animator = NewBehaviourScript.animator;
	}
	void OnTriggerEnter(Collider other){
		if (other.gameObject.tag == "fall")
			{
			animator.SetBool("roof", true);
			NewBehaviourScript.roofJump=true;
			if (PlayerPrefs.GetInt("tutorial")==1){
             GAME_CONTROLLER.helpJump=true;
            }

		}
	}
}
