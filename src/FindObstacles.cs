/*
 * Each physics step casts three forward rays at knee, chest and head height, but only when the
 * pattern of hits changes does it measure the obstacle and publish the result. The animator gets
 * the flags and the height, and the static events tell listeners, keyed by the character's
 * identification, about the obstacle, where to look and when to drop a cling. low, mid and high
 * hold the last pattern sent.
 */
using UnityEngine;

/// <summary>
/// Looks ahead of its character with rays at knee, chest and head height, writes what it finds into
/// the animator parameters the controls read, and reports each change to the character and its IK.
/// </summary>
[RequireComponent(typeof(ThirdPersonCharacter))]
public class FindObstacles : MonoBehaviour
{
    public delegate void ObstacleInfoEvent(Character.Identification ident, bool obstHigh, bool obstMid, bool obstLow, bool overcome, float obstHeight);
    public static event ObstacleInfoEvent ObstacleInfo = delegate { };

    public delegate void ClingEvent(Character.Identification ident, bool cling);
    public static event ClingEvent ChangeCling = delegate { };

    public delegate void LookEvent(Character.Identification ident, bool isLook, Vector3 lookPos);
    public static event LookEvent SetLookPos = delegate { };

    public float lowHeight = 0.4f;
    public float midHeight = 1.2f;
    public float highHeight = 2.2f;
    public float checkDistance = 1.5f;
    public float maxOvercomeHeight = 2.5f;
    public LayerMask obstacleLayers = Physics.DefaultRaycastLayers;

    ThirdPersonCharacter character;
    Animator animator;
    bool low, mid, high;

    void Start()
    {
        character = GetComponent<ThirdPersonCharacter>();
        animator = GetComponent<Animator>();
    }

    /// <summary>
    /// The ray starts at the object's position raised by height and runs along its facing for
    /// checkDistance, ignoring triggers.
    /// </summary>
    bool Ray(float height, out RaycastHit hit)
    {
        return Physics.Raycast(transform.position + Vector3.up * height, transform.forward, out hit, checkDistance, obstacleLayers, QueryTriggerInteraction.Ignore);
    }

    void FixedUpdate()
    {
        RaycastHit lowHit, hit;
        bool newLow = Ray(lowHeight, out lowHit);
        bool newMid = Ray(midHeight, out hit);
        bool newHigh = Ray(highHeight, out hit);
        // While the pattern stays the same nothing is sent; at start all three are false, so an
        // empty view sends nothing.
        if (newLow == low && newMid == mid && newHigh == high) return;
        low = newLow; mid = newMid; high = newHigh;

        // The top of the obstacle is found by a ray down just behind its face.
        float height = 0f;
        // With the defaults, a low hit 0.4 up starts this probe 2.9 above the position, so a top
        // 1.0 above gives height 1.0 and overcome true.
        if (low && Physics.Raycast(lowHit.point + transform.forward * 0.1f + Vector3.up * maxOvercomeHeight, Vector3.down, out hit, maxOvercomeHeight, obstacleLayers, QueryTriggerInteraction.Ignore))
            height = hit.point.y - transform.position.y;
        // height stays 0 when the downward ray misses, which keeps overcome false.
        bool overcome = low && height > 0f && height <= maxOvercomeHeight;

        animator.SetBool("ObstacleLow", low);
        animator.SetBool("ObstacleHigh", high);
        animator.SetBool("Overcomable", overcome);
        animator.SetBool("wall", mid || high);
        animator.SetFloat("ObstacleHeight", height);

        ObstacleInfo(character.identification, high, mid, low, overcome, height);
        SetLookPos(character.identification, low, lowHit.point);
        // Cling is released only once neither upper ray hits and the animator still has it on.
        if (!mid && !high && animator.GetBool("Cling")) ChangeCling(character.identification, false);
    }
}
