/*
 * Shows pooled sand footstep effects at the walking character's feet. The effect objects are
 * created in Start and parked far from the scene. Static Footsteps events report each step and the
 * current ground material, and both handlers ignore events whose ID is not this object's instance
 * ID. On sand while Forward is at least 0.8, the next pooled object is moved to the foot chosen by
 * JumpLeg and restarted; the other materials do nothing.
 */
using UnityEngine;
using System.Collections.Generic;


public class StepEffect : MonoBehaviour 
{
  Animator playerAnimator;
  public int numberEffects;
  List<GameObject> objectsEffectsSands = new List<GameObject>();
  public GameObject prefabEffectsSands; 
  string materialStep;

  string pers;
  int thisID;

  void Awake()
  {
    // Stored tag; it is not read again in the shown code.
    pers = tag;
    // Footsteps events carry an ID matched against this value, so several characters can share the
    // same static events.
    thisID = gameObject.GetInstanceID();
  }
  void OnDestroy()
  {

  } 
   
  void OnEnable()
  {
    Subscribe();
  }
  void OnDisable()
  {
    UnSubscribe();
  }

	void Subscribe()
	{
      Footsteps.StepCheck += ViewEffect;
      Footsteps.MaterialCheck += NewMaterial;
	}
	void UnSubscribe()
	{
      Footsteps.StepCheck -= ViewEffect;
      Footsteps.MaterialCheck -= NewMaterial;
	}

  void Start () 
  {
    Init();
  }
  void Init()
  {
    playerAnimator = GetComponent<Animator>();

   for (int i = 0; i < numberEffects; i++) 
   {
     // Pool objects start far away at (1000, 1000, 1000) until a step moves one into place.
     GameObject currentObj = Instantiate(prefabEffectsSands, new Vector3(1000f, 1000f, 1000f), new Quaternion(0, 0, 0, 0));
     
      objectsEffectsSands.Add(currentObj); 
   }
  }
  void NewMaterial(string mat, int _ID)
  {
   if(thisID != _ID)
      return;
   materialStep = mat; 
  }
  void ViewEffect(int _ID)
  {
    if(thisID != _ID)
      return;

    if( playerAnimator.GetFloat("Forward") >= 0.8f)
    {
      switch (materialStep) 
      {
        case "Sand": 
          if(numberEffects > 0)
          {
            numberEffects--;
          } 
          else
          { 
            // numberEffects works as a backward ring index over the pool: with 3 objects it goes
            // 2, 1, 0, then wraps back to 2.
            numberEffects = objectsEffectsSands.Count-1;
          }  


          // JumpLeg below -0.8 uses the right foot and above 0.8 the left; between those no effect
          // is shown, but the index has already moved on.
          if (playerAnimator.GetFloat("JumpLeg") < -0.8)
            {              
              objectsEffectsSands[numberEffects].gameObject.transform.position = playerAnimator.GetIKPosition(AvatarIKGoal.RightFoot);
              // Switching the object off and back on reruns its disable and enable handling, so a
              // reused effect starts again.
              objectsEffectsSands[numberEffects].gameObject.SetActive(false);
              objectsEffectsSands[numberEffects].gameObject.SetActive(true); 
            } 
          else if(playerAnimator.GetFloat("JumpLeg") > 0.8)
            {                 objectsEffectsSands[numberEffects].gameObject.transform.position = playerAnimator.GetIKPosition(AvatarIKGoal.LeftFoot);
              objectsEffectsSands[numberEffects].gameObject.SetActive(false);
              objectsEffectsSands[numberEffects].gameObject.SetActive(true); 
            } 
        break;
        case "Wood":

        break;
        case "Concrete":

        break;
        case "Metal":

        break;

        default:
        break; 
    }
 }
}
}
