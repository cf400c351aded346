/*
 * Measures the height of a wall in front of the character when Check is called. It casts stacked
 * forward rays upward from a shifted start. Each time the centre ray hits, rays 0.4 units to the
 * left and right also fire, and the horizontally nearest hit is kept. The height of the stacked
 * points up to the first horizontal jump becomes TopHeight, and isCheck is set when that height
 * reaches 2.5; -1 means no usable wall.
 */
using System.Collections.Generic;
using UnityEngine;

using Luminosity.IO;

public class WallDetector : MonoBehaviour
{
    public LayerMask targetLayers;
    public bool isCheck;
    public Vector3 shift = new Vector3(0, 0.3f, 0);
    public int countHits = 10;
    public float checkingHeight = 3f;

    private float lengthHorizantalRayCast = 3f;
    public float horizontalSensitivityChecker = 0.3f;

    [SerializeField]
    private float topHeight;
    public float TopHeight { get => topHeight; }
    private int checkCount = 0;

    public void Check()
    {
        Checking();
    }

    /// <summary>
    /// Compares points on the ground plane only, ignoring height.
    /// </summary>
    private float GetHorizontalDistance(Vector3 pointOne, Vector3 pointTwo)
    {
        float distance = 0;
        pointOne.y = 0;
        pointTwo.y = 0;

        distance = Vector3.Distance(pointOne, pointTwo);

        return distance;
    }

    private void Checking()
    {
        RaycastHit hit = new RaycastHit();
        checkCount = 0;

        Vector3 positionStartHit = transform.position + shift;

        // Example: a checkingHeight of 3 over 10 rays gives a 0.3 step, so with the default shift
        // the starts run from 0.3 to 3.0 above the transform.
        float targetStepHit = checkingHeight / countHits;

        List<Vector3> pointsWall = new List<Vector3>();

        for (int i = 0; i < countHits; i++)
        {
            List<RaycastHit> hits = new List<RaycastHit>();

            // Side rays are cast only when the centre ray hits, so a centre miss counts as a miss
            // for the whole level.
            if (Physics.Raycast(positionStartHit, transform.forward, out hit, lengthHorizantalRayCast, targetLayers))
            {
                Debug.DrawLine(positionStartHit, hit.point, Color.red);
                hits.Add(hit);
                
                if (Physics.Raycast(positionStartHit + transform.right * 0.4f, transform.forward, out hit, lengthHorizantalRayCast, targetLayers))
                {
                    Debug.DrawLine(positionStartHit + transform.right * 0.4f, hit.point, Color.white);
                    hits.Add(hit);
                }
                if (Physics.Raycast(positionStartHit - transform.right * 0.4f, transform.forward, out hit, lengthHorizantalRayCast, targetLayers))
                {
                    Debug.DrawLine(positionStartHit - transform.right * 0.4f, hit.point, Color.white);
                    hits.Add(hit);
                }

                float minDistance = float.MaxValue;
                int minDistanceIndex = 0;
                for (var j = 0; j < hits.Count; j++)
                {
                    float distance = GetHorizontalDistance(hits[j].point, transform.position);
                    if (distance < minDistance)
                    {
                        minDistance = distance;
                        minDistanceIndex = j;
                    }
                }

                pointsWall.Add(hits[minDistanceIndex].point);
                checkCount = 0;
            }
            else
            {
                checkCount++;
                // Six misses in a row, with any hit resetting the count, abort the scan and clear
                // isCheck and TopHeight even if lower rays hit.
                if (checkCount > 5)
                {
                    isCheck = false;
                    topHeight = -1;
                    return;
                }
            }
            positionStartHit += transform.up * targetStepHit;
        }

        if (pointsWall.Count > 0)
        {
            Vector3 pointOne = pointsWall[0];
            Vector3 pointTwo = pointsWall[0];

            float maxHeightWall = 0;

            // pointOne and pointTwo trail the loop by one point. The height of point i is kept
            // while points i-2 and i-1 lie within horizontalSensitivityChecker of each other
            // horizontally; both are point 0 for the first two passes. The scan stops at the first
            // larger gap.
            for (var i = 0; i < pointsWall.Count; i++)
            {
                float distancePoints = GetHorizontalDistance(pointOne, pointTwo);

                if (distancePoints < horizontalSensitivityChecker)
                {
                    maxHeightWall = Mathf.Abs(transform.position.y - pointsWall[i].y);
                }
                else
                {
                    break;
                }
                pointTwo = pointOne;
                pointOne = pointsWall[i];
            }

            topHeight = maxHeightWall;
            if (topHeight >= 2.5f)
            {
                isCheck = true;
            }
            else
            {
                isCheck = false;
            }
        }
        else
        {
            topHeight = -1;
            isCheck = false;
        }
    }
}
