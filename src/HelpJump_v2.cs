/*
 * Disables this object's box collider when it is less than 16 units ahead of the hero on z while
 * the hero's mobU flag is set. It re-enables the collider once the hero is more than 1 unit past
 * it.
 */
using UnityEngine;

public class HelpJump_v2 : MonoBehaviour {

	private bool executeFlag;		// переменная выполнялось ли уже действие?? true - да, false - нет.
	private BoxCollider boxCol;
	private NewBehaviourScript Hero;
	private Transform _transform;
	private Transform heroTransform;
	private float distance = 16f;
	
	// Use this for initialization
	void Start () {
		executeFlag = false;
		boxCol = gameObject.GetComponent<BoxCollider>();
		Hero = GameObject.FindGameObjectWithTag("PlayerAnimator").GetComponent<NewBehaviourScript>();
		_transform = transform;
		heroTransform = GAME_CONTROLLER.HeroTransform;
	}
	
	void FixedUpdate () {
		if(!executeFlag)
		{
			if(_transform.position.z > heroTransform.position.z)
			{
				if(_transform.position.z - heroTransform.position.z < distance)
				{
					if(Hero.mobU)
					{
						boxCol.enabled = false;
						executeFlag = true;
					}
				}
			}
		}
		else
		{
			// The reset fires only once the hero is over 1 unit beyond this object, which rearms
			// the approach check for the next pass.
			if(_transform.position.z < heroTransform.position.z - 1f)
			{
				boxCol.enabled = true;
				executeFlag = false;
			}
		}
	}
}
