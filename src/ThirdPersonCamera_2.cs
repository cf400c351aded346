/*
 * Makes the camera trail the object tagged follow from behind and above, and switches to watching
 * the player's rig while the player is dead.
 */
using UnityEngine;

public class ThirdPersonCamera_2 : MonoBehaviour
{

    public float distanceAway;	
    public float distanceUp;		
    public float smooth;			
    GameObject hovercraft;			
    Vector3 targetPosition;			
    private Transform follow;		
    private Transform followOrig;		
    private bool deadMode = false;		

    private void Subscribe() {
        ThirdPersonCharacter.DeadOrAlive += ChangeAliveStatus;
    }

    private void UnSubscribe() {
        ThirdPersonCharacter.DeadOrAlive -= ChangeAliveStatus;
    }

    private void OnEnable() {
        Subscribe ();
    }

    private void OnDisable() {
        UnSubscribe ();
    }

    // Use this for initialization
    void Start()
    {
        follow = GameObject.FindWithTag("follow").transform;
        followOrig = follow;
    }

    void LateUpdate()
    {
        if (!deadMode) {
            // Example: distanceUp 2, distanceAway 5 and follow at the origin facing +Z give (0, 2,
            // -5).
            targetPosition = follow.position + Vector3.up * distanceUp - follow.forward * distanceAway;
        }
        // Moves a fraction deltaTime * smooth of the gap each frame, for example 0.1 at smooth 5
        // and 0.02 s.
        transform.position = Vector3.Lerp(transform.position,
            targetPosition, Time.deltaTime * smooth);
        transform.LookAt(follow);
    }

    void ChangeAliveStatus(Character.Identification ident, bool dead, Transform rig)
    {
        if (ident != Character.Identification.Player) {
            return;
        }

        follow = dead ? rig : followOrig;
        deadMode = dead ? true : false;
        // Freezing the goal at the current spot keeps the camera still while it turns toward the
        // new follow.
        targetPosition = transform.position;
    }
}
