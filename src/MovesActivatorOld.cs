/*
 * Marks a trigger zone where a character may flip or climb by setting the matching ready flag on
 * its animator, with Flip winning over Climb when both are ticked. In auto mode, or without a
 * BoxCollider, a player is flagged on entry; a manual box zone flags the player only while facing
 * the zone's forward way. Enemies are flagged on entry, leaving clears the flag, and once used is
 * set no flag changes until SetUsed turns it off.
 */
using UnityEngine;

public class MovesActivatorOld : MonoBehaviour {

    // Testing demos for activator
    public delegate void EnterMovesActivatorEvent();
    public static event EnterMovesActivatorEvent EnterMovesActivatorCheck = delegate { };

    public delegate void ExitMovesActivatorEvent();
    public static event ExitMovesActivatorEvent ExitMovesActivatorCheck = delegate { };

    // Check mode activator 
    [Header("Auto Mode")]
    public bool auto = false;

    [Header("Choose move for zone")]
    public bool Flip = false;
    public bool Climb = false;

    string boolName;
    Animator animator;

    public bool used = false;

    bool isBoxCollider = false;

	// Use this for initialization
	void Start () {
        transform.position = transform.position;

        // Start must run first, since isBoxCollider decides whether the player's flag is set on
        // entry or by facing in OnTriggerStay.
        if (GetComponent<BoxCollider>() != null)
        {
            isBoxCollider = true;
        }
    }
	
	void OnTriggerEnter (Collider col) {
        // Cached from the latest collider with an animator to enter. SetUsed acts on this animator,
        // not on the collider passed in.
        Animator colAnimator = col.GetComponent<Animator>();
        if (colAnimator != null)
        {
            animator = colAnimator;
        }

        if (!isBoxCollider || auto)
        {
            if (col.CompareTag("Player"))
            {
                SetAnimatorReadyFlag(animator, true);
            }
        }
        if (col.CompareTag("Enemy"))
        {
            SetAnimatorReadyFlag(animator, true);
            // Auto zones also tell the enemy's AI it is on stairs, and OnTriggerExit undoes this.
            if(auto)
                col.GetComponent<ThirdPersonAIControl>().isStairs = true;
        }
	}

    void OnTriggerStay (Collider col)
    {
        if (!auto)
        {
            if (isBoxCollider)
            {
                if (col.CompareTag("Player"))
                {
                    // Facing within 40 degrees of the zone's forward: 30 off sets the flag, 50 off
                    // clears it, and this is rechecked each physics step.
                    if (Vector3.Angle(transform.forward, col.transform.forward) < 40)
                    {
                        SetAnimatorReadyFlag(col.GetComponent<Animator>(), true);
                    }
                    else
                    {
                        SetAnimatorReadyFlag(col.GetComponent<Animator>(), false);
                    }
                }
            }
        }
    }

    void OnTriggerExit (Collider col) {
        if (col.CompareTag("Player"))
        {
            SetAnimatorReadyFlag(col.GetComponent<Animator>(), false);
        }

        if (col.CompareTag("Enemy"))
        {
            SetAnimatorReadyFlag(col.GetComponent<Animator>(), false);
            if(auto)
                col.GetComponent<ThirdPersonAIControl>().isStairs = false;
        }
    }

    void SetAnimatorReadyFlag (Animator animator, bool value)
    {
        if (!used)
        {
            if (Flip)
            {
                animator.SetBool("ReadyToFlip", value);
            }
            else if (Climb)
            {
                // Auto climb snaps the character to the zone's facing and x,z position, keeping
                // its own height.
                if (auto && value)
                {
                    animator.transform.rotation = transform.rotation;
                    animator.transform.position = new Vector3(transform.position.x, animator.transform.position.y, transform.position.z);
                }
                animator.SetBool("ReadyToClimb", value);
            }
            // Action is only ever set true here and is not cleared anywhere in this class.
            if (auto && value)
            {
                animator.SetBool("Action", value);
            }
        }
    }

    /// <summary>
    /// Clears the flag on the animator cached by OnTriggerEnter, so a character must have entered
    /// first.
    /// </summary>
    public void SetUsed (bool localUsed)
    {
        used = localUsed;
        if(Flip)
        {
            animator.SetBool("ReadyToFlip", false);
        }
        else if (Climb)
        {
            animator.SetBool("ReadyToClimb", false);
        }
    }
}
