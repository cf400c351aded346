/*
 * Each physics step, switches between a normal shadow projector and a death projector, depending
 * on the static death flag and the game mode.
 */
using UnityEngine;

public class ProjectorOff : MonoBehaviour {
	public GameObject deathProjector;
	private Projector shadProj;
	private Projector deathProj;
	// Use this for initialization
void Start () {
	   shadProj=gameObject.GetComponent<Projector>();
       shadProj.enabled=true;
       deathProj=deathProjector.GetComponent<Projector>();
	
}
	
void FixedUpdate () {
      if (CollideControl.death){
      	// When dead, the death projector shows only outside Ragdoll mode; in Ragdoll mode both
      	// projectors are hidden.
      	if (GAME_CONTROLLER.GameMode !="Ragdoll"){
      		shadProj.enabled=false;
      		deathProj.enabled=true;
       }else{
      		shadProj.enabled=false;
      		deathProj.enabled=false;
       }
      }else{
      	shadProj.enabled=true;
        deathProj.enabled=false;
      }
     	
    }       
}
