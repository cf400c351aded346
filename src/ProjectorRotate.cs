/*
 * Caches its own transform, the rig's transform and a level two above NewBehaviourScript.level.
 */
using UnityEngine;

public class ProjectorRotate : MonoBehaviour {
   public GameObject rig;
   Transform _transform;
   Transform rigTrans;
   float level;
   Vector3 tempV;
	// Use this for initialization
	void Start () {
		_transform = transform;
		rigTrans = rig.transform;
		level=NewBehaviourScript.level+2F;
	}
	
	void FixedUpdate () {
	}
}
