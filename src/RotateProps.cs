/*
 * Spins the object about its own position each physics step, around local forward or, when
 * otherAxis is set, local right.
 */
using UnityEngine;

public class RotateProps : MonoBehaviour {
   public bool otherAxis;
   Transform _transform;
   public int force=400;
	// Use this for initialization
	void Start () {
		_transform=transform;
	}
	
	void FixedUpdate () {
		if (otherAxis==false){
		    // Inside FixedUpdate, deltaTime is the fixed step, so 400 at 0.02 s gives 8 degrees
		    // per step.
		    _transform.RotateAround(_transform.position,_transform.forward,Time.deltaTime*force);
		}else{
		     _transform.RotateAround(_transform.position,_transform.right,Time.deltaTime*force);
		}
	}
}
