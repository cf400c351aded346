/*
 * Any collider entering clears roofJump and, if the shared roofSpeed is below 1.2, resets
 * timeScale to 1 and raises roofSpeed to 1.2.
 */
using UnityEngine;

public class RoofOut : MonoBehaviour {
    protected Animator animator;
	// Use this for initialization
	void Start () {
		 animator = NewBehaviourScript.animator;
	}
	void OnTriggerEnter(Collider other){
		NewBehaviourScript.roofJump=false;
		if (animator.GetFloat("roofSpeed")<1.2F){
		    Time.timeScale = 1F;
			animator.SetFloat("roofSpeed", 1.2F);
        }
	}
}
