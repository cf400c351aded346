/*
 * A prop that becomes a trigger once hit, then pushes overlapping bodies along its forward axis
 * with impulses. In Story mode it turns solid again once the hero passes back behind its parent.
 */
using UnityEngine;

public class PropsForce : MonoBehaviour {
    bool activated;
    BoxCollider box;
    public int force=2000;
	// Use this for initialization
	void Start () {
		activated=false;
		box=gameObject.GetComponent<BoxCollider>();
	}
	
void FixedUpdate () {
		if (GAME_CONTROLLER.GameMode =="Story"){
			if (activated==true){
				// The prop turns solid again only when the hero's z is less than the parent's z.
				if (GAME_CONTROLLER.HeroTransform.position.z<transform.parent.position.z){
					box.isTrigger=false;
					activated=false;
				}
			}
		}
	}
	void OnCollisionEnter(Collision other){
		if (other.gameObject.tag=="fall" || other.gameObject.tag=="Player"){
				box.isTrigger=true;
				activated=true;
			}
	}
	/// <summary>
	/// Applies the impulse on every physics step the overlap lasts, so the pushes add up over time.
	/// </summary>
	void OnTriggerStay(Collider other){
		if (GAME_CONTROLLER.GameMode =="Ragdoll"){
		    other.GetComponent<Rigidbody>().AddForce(transform.forward*force,ForceMode.Impulse);
		}
		if (GAME_CONTROLLER.GameMode =="Story"){
			// In Story mode, pushing starts only after death, and colliders tagged EnemyHips are
			// never pushed.
			if (CollideControl.death &&other.gameObject.tag!="EnemyHips"){
			    other.GetComponent<Rigidbody>().AddForce(transform.forward*force,ForceMode.Impulse);
		    }
		}
	}
}
