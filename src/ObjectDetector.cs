/*
 * Each physics step, for a character tagged "Player", this scans the ground ahead with downward
 * raycasts against targetLayers to find a raised obstacle and measures its height, thickness,
 * distance and lower edge, plus the character's speed. Checking moves a probe forward in countHits
 * steps and keeps the highest of three parallel hits per step. A rise larger than
 * verticalSensitivityChecker becomes the target top, and later points at top level extend
 * lastTopPoint. When a top is found, CheckingLowerHeight then measures the lower edge; otherwise
 * all four measurements are set to -1, which IsCheck reads as "nothing found".
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class ObjectDetector : MonoBehaviour
{
    /// <summary>
    /// Reset to Vector3.zero at the start of every Checking call, so it stays zero when no step
    /// reaches top level.
    /// </summary>
    private Vector3 lastTopPoint = Vector3.zero;

    public Character character;
    public CapsuleCollider characterCollider;

    /// <summary>
    /// Number of forward steps in Checking and the most downward steps in CheckingLowerHeight. The
    /// forward step is checkingDistance / countHits, e.g. 5 / 10 = 0.5 units; zero runs no steps.
    /// </summary>
    public int countHits = 10;
    public float checkingDistance = 5f;
    public float checkingHeight = 3f;
    public float lengthVerticalRayCast = 5f;

    public LayerMask targetLayers;

    /// <summary>
    /// Minimum rise between consecutive sampled points that counts as an obstacle edge, and also
    /// the height tolerance GetAndSaveTargetHit uses.
    /// </summary>
    public float verticalSensitivityChecker = 0.3f;
    public float sensitivityChecksLowerHeight = 0.2f;
    public float distanceCheckBetweenPoints = 0.4f;
    public float thicknessSensitivityChecker = 0.15f;

    private Vector3 topTargetPoint;

    public Vector3 TopTargetPoint { get { return topTargetPoint; } }
    public Vector3 LastTopPoint { get { return lastTopPoint; } }

    public float TopHeight { get { return topHeight; } }
    public float BottomHeight { get { return bottomHeight; } }
    public float Thickness { get { return thickness; } }
    public float Distance { get { return distanceToObject; } }
    public float CharacterSpeed { get { return characterSpeed; } }
    public float Deep { get { return deep; } }

    [Space(50f)]
    [Header("-------------------")]
    [Header("Статистика:")]
    [SerializeField] float topHeight;
    [SerializeField] float bottomHeight;
    [SerializeField] float thickness;
    [SerializeField] float distanceToObject;
    [SerializeField] float characterSpeed;
    [SerializeField] float deep;

    /// <summary>
    /// Ignores height: (0,5,0) to (3,0,4) gives 5.
    /// </summary>
    private float GetHorizontalDistance(Vector3 pointOne, Vector3 pointTwo)
    {
        float distance = 0;

        pointOne.y = 0;
        pointTwo.y = 0;

        distance = Vector3.Distance(pointOne, pointTwo);

        return distance;
    }

    private float GetVerticalDistance(Vector3 prevCheckPoint, Vector3 currentCheckPoint)
    {
        float distance = 0;

        prevCheckPoint.y = 0;
        currentCheckPoint.y = 0;

        distance = Vector3.Distance(prevCheckPoint, currentCheckPoint);

        return distance;
    }

    /// <summary>
    /// Subtracts the capsule radius and clamps at zero: horizontal 1.2 with radius 0.5 gives 0.7,
    /// and 0.3 gives 0.
    /// </summary>
    private float GetDistanceToObject(Vector3 pointOne, Vector3 pointTwo)
    {
        float distance = 0;

        distance = GetHorizontalDistance(pointOne, pointTwo);
        distance -= characterCollider.radius;

        if (distance < 0)
            distance = 0;

        return distance;
    }

    /// <summary>
    /// Speeds below 0.1 are snapped to zero.
    /// </summary>
    private void CheckingSpeedCharacter()
    {
        characterSpeed = character.rb.velocity.magnitude;

        if (Mathf.Abs(characterSpeed) < 0.1f)
            characterSpeed = 0;
    }

    public bool isSaveTargetHit;
    public Vector3 shift;
    public RaycastHit targetHit;

    /// <summary>
    /// Only the first qualifying hit per Checking call is kept, because the flag is cleared only at
    /// the start of Checking. A hit qualifies when its height is within verticalSensitivityChecker
    /// of the character's.
    /// </summary>
    private void GetAndSaveTargetHit(RaycastHit hitInfo)
    {
        if (isSaveTargetHit)
            return;

        float verticalOffset = GetVerticalDistance(hitInfo.point, transform.position);

        if (Mathf.Abs(hitInfo.point.y - transform.position.y) < verticalSensitivityChecker)
        {
            targetHit = hitInfo;

            isSaveTargetHit = true;
        }
        else
            isSaveTargetHit = false;
    }

    private void Checking()
    {
        RaycastHit hitInfo = new RaycastHit();
        RaycastHit prevHitInfo = new RaycastHit();
        Vector3 currentCheckPoint = transform.position;
        Vector3 prevCheckPoint = transform.position;
        Vector3 nextCheckPoint = transform.position + shift;
        nextCheckPoint.y += checkingHeight;

        float distanceBetweenCheckPoints = checkingDistance / countHits;

        isSaveTargetHit = false;

        List<float> targets = new List<float>();

        Vector3 currentTarget = transform.position;

        lastTopPoint = Vector3.zero;
        topTargetPoint = Vector3.zero;

        // Measures the drop below a point half a unit above the character, up to 100 units; on a
        // miss deep keeps its previous value.
        if (Physics.Raycast(transform.position + Vector3.up * 0.5f, -transform.up, out hitInfo, 100.0f, targetLayers))
            deep = hitInfo.distance;

        for (int i = 0; i < countHits; i++)
        {
            List<RaycastHit> hits = new List<RaycastHit>();

            // When the centre ray misses, the step is skipped but the probe still advances at the
            // end of the loop.
            if (Physics.Raycast(nextCheckPoint, -transform.up, out hitInfo, lengthVerticalRayCast, targetLayers))
            {
                Debug.DrawLine(nextCheckPoint, hitInfo.point);
                hits.Add(hitInfo);

                if (Physics.Raycast(nextCheckPoint + transform.right * 0.1f, -transform.up, out hitInfo, lengthVerticalRayCast, targetLayers))
                    hits.Add(hitInfo);

                if (Physics.Raycast(nextCheckPoint - transform.right * 0.1f, -transform.up, out hitInfo, lengthVerticalRayCast, targetLayers))
                    hits.Add(hitInfo);

                // The highest of up to three hits is used, so an edge caught by any one ray
                // counts.
                float maxY = float.MinValue;
                int maxYIndex = 0;

                for (int j = 0; j < hits.Count; j++)
                {
                    if (hits[j].point.y > maxY)
                    {
                        maxY = hits[j].point.y;
                        maxYIndex = j;
                    }
                }

                prevCheckPoint = currentCheckPoint;
                currentCheckPoint = hits[maxYIndex].point;

                float nextDistance = GetHorizontalDistance(currentTarget, currentCheckPoint);

                // A rise must go up by more than the threshold, e.g. prev y 0 to current y 0.5
                // with 0.3 passes, while 0.2 does not.
                if (currentCheckPoint.y > prevCheckPoint.y && (Mathf.Abs(prevCheckPoint.y - currentCheckPoint.y) > verticalSensitivityChecker))
                {
                    // Accepted if near the current target or if no target exists yet, since
                    // currentTarget starts at the character's position.
                    if (nextDistance < distanceCheckBetweenPoints || Vector3.Distance(currentTarget, transform.position) < 0.1f)
                    {
                        currentTarget = hits[maxYIndex].point;

                        // Height of this top above the character; the tallest entry becomes
                        // topHeight.
                        targets.Add(Mathf.Abs((transform.position.y) - maxY));

                        topTargetPoint = currentTarget;

                        GetAndSaveTargetHit(prevHitInfo);
                    }
                }

                // Before any target, topTargetPoint is zero, so this compares against world height
                // 0.
                if ((currentCheckPoint.y > topTargetPoint.y || (Mathf.Abs(currentCheckPoint.y - topTargetPoint.y)) < thicknessSensitivityChecker))
                    lastTopPoint = currentCheckPoint;

                // Kept so a later rise passes the previous step's hit to GetAndSaveTargetHit.
                prevHitInfo = hitInfo;
            }

            nextCheckPoint += transform.forward * distanceBetweenCheckPoints;
        }

        if (targets.Count > 0)
        {
            topHeight = targets.Max();
            distanceToObject = GetDistanceToObject(transform.position, currentTarget);
            thickness = GetHorizontalDistance(topTargetPoint, lastTopPoint);

            // Falls back to a point under the top at the character's height when no ground-level
            // hit was saved.
            if (!isSaveTargetHit)
            {
                Vector3 targetPoint = new Vector3(topTargetPoint.x, transform.position.y, topTargetPoint.z);
                targetHit.point = targetPoint;
                isSaveTargetHit = true;
            }

            CheckingLowerHeight(currentTarget);
        }
        else
        {
            // -1 marks "no obstacle"; IsCheck tests for exactly this combination.
            topHeight = -1;
            bottomHeight = -1;
            distanceToObject = -1;
            thickness = -1;
        }
    }

    private void Start()
    {

    }

    /// <summary>
    /// Starts at the character's x and z with the top's height and steps down by
    /// sensitivityChecksLowerHeight, casting forward each time. At the first miss it casts down
    /// from just behind the last forward hit, e.g. forward hit at y 1.0 and ground at 0.6 give
    /// bottomHeight 0.4. If every step hits, bottomHeight keeps its previous value.
    /// </summary>
    private void CheckingLowerHeight(Vector3 lastTarget)
    {
        RaycastHit hitInfo;
        Vector3 nextCheckPoint = transform.position;
        nextCheckPoint.y = lastTarget.y;

        Vector3 saveHitPoint = Vector3.zero;

        for (int i = 0; i < countHits; i++)
        {
            nextCheckPoint.y -= sensitivityChecksLowerHeight;

            // Going below the character means no lower edge was found.
            if (nextCheckPoint.y < transform.position.y)
            {
                bottomHeight = -1;
                return;
            }

            if (Physics.Raycast(nextCheckPoint, transform.forward, out hitInfo, checkingDistance, targetLayers))
            {

                Debug.DrawLine(nextCheckPoint, hitInfo.point, Color.green);
                saveHitPoint = hitInfo.point;
            }
            else
            {
                // Steps back along transform.forward. If the first step already
                // misses, saveHitPoint is still zero. If this ray also misses, bottomHeight keeps
                // its previous value.
                if (Physics.Raycast(saveHitPoint - transform.forward * 0.1f, -transform.up, out hitInfo, lengthVerticalRayCast, targetLayers))
                {
                    Debug.DrawLine(saveHitPoint - transform.forward * 0.1f, hitInfo.point, Color.green);

                    bottomHeight = Mathf.Abs(saveHitPoint.y - hitInfo.point.y);
                }

                return;
            }
        }
    }

    /// <summary>
    /// Checking runs before the speed update, and nothing is measured for other tags.
    /// </summary>
    public void Check()
    {
        if (character.gameObject.tag == "Player")
        {
            Checking();
            CheckingSpeedCharacter();
        }
    }

    private void FixedUpdate()
    {
        Check();
    }

    /// <summary>
    /// Green marks targetHit, red the top point and blue the last top-level point.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawSphere(targetHit.point, 0.1f);

        Gizmos.color = Color.red;
        Gizmos.DrawSphere(topTargetPoint, 0.1f);

        Gizmos.color = Color.blue;
        Gizmos.DrawSphere(lastTopPoint, 0.1f);
    }

    /// <summary>
    /// Returns false only when all four measurements are within 0.01 of -1, as set by Checking's
    /// no-target branch; a bottomHeight of -1 alone still returns true.
    /// </summary>
    public bool IsCheck()
    {
        if (System.Math.Abs(topHeight + 1) < 0.01f
            && System.Math.Abs(bottomHeight + 1) < 0.01f
            && System.Math.Abs(thickness + 1) < 0.01f
            && System.Math.Abs(distanceToObject + 1) < 0.01f)
            return false;

        return true;
    }
}
