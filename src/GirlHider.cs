/*
 * Each physics step, hides this object's skinned mesh while it is more than 33 units ahead of the
 * hero on z, and shows it otherwise.
 */
using UnityEngine;

public class GirlHider : MonoBehaviour {

	private SkinnedMeshRenderer mesh;
	private Transform _transform;
	private Transform heroTrans;
	// Use this for initialization
	void Start () {
		mesh = gameObject.GetComponent<SkinnedMeshRenderer>();
		_transform = transform;
		heroTrans = GAME_CONTROLLER.HeroTransform;
	}
	
	void FixedUpdate () {
		if(_transform.position.z - heroTrans.position.z > 33f)
		{
			mesh.enabled = false;
		}
		else
		{
			mesh.enabled = true;
		}
	}
}
