/*
 * Beyond level 6, randomly flips some objects 180 degrees and moves them 8 units along z.
 */
using UnityEngine;

public class Rotator : MonoBehaviour {
	public int Rotated;
	// Use this for initialization
	void Awake(){
		if (GAME_CONTROLLER.Level >6){
	   // The integer overload excludes the maximum, so the result is 0 or 1.
	   Rotated=Random.Range(0,2);
		}else{Rotated=0;}
	}
	void Start () {
		Vector3 vectorRotate=transform.rotation.eulerAngles;
		Vector3 pos=transform.position;
		// Only when Rotated is 1, the y angle becomes 180 and the object moves 8 units further
		// along z before it is rotated.
		if (Rotated==1){vectorRotate.y=180F;pos.z=transform.position.z+8F;}
		transform.position=pos;
		transform.Rotate(vectorRotate);
	}
}
