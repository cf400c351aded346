/*
 * When enabled, writes AnimationID to the animator float "Blend" to choose an idle animation.
 */
using UnityEngine;

public class IdleAnimationActivator : MonoBehaviour {
    public int AnimationID;

    private void OnEnable() {
        GetComponent<Animator>().SetFloat("Blend", AnimationID);
    }
}
