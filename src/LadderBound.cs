/*
 * Places an optional top and bottom bound transform along the up axis and sets their scale, or
 * hides a bound that is switched off. The values are applied only in OnEnable; ExecuteInEditMode
 * makes that run in the editor as well as in play mode.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class LadderBound : MonoBehaviour
{

    [Serializable]
    public class Bound
    {
        [SerializeField] Transform   bound;
        [SerializeField] bool        active = true;
        /// <summary>
        /// Offset along the up axis: 0.6 puts the bound 0.6 units up, and negative values put it
        /// below.
        /// </summary>
        [SerializeField] [Range(-5f, 5f)] float position = 0.6f;
        [SerializeField]     Vector3 scale     = new Vector3(2.0f, 0.04f, 2.0f);

        public bool        GetActive() { return active; }
        public Transform   GetBound()  { return bound; }
        public float       GetPosition() { return position; }
        public Vector3     GetScale()    { return scale; }
    }

    [Header("Top Bound")]
    [Space(5.0f)]
    [SerializeField] Bound topBound;
    [Space(10.0f)]
    [Header("Bottom Bound")]
    [Space(5.0f)]
    [SerializeField] Bound bottomBound;

    void OnEnable()
    {
        ChangePosition();
    }

    /// <summary>
    /// A bound with no Transform assigned is skipped; an inactive bound is only hidden, keeping its
    /// last position and scale.
    /// </summary>
    void ChangePosition()
    {
        if (topBound.GetBound() != null)
        {
            if (topBound.GetActive())
            {
                topBound.GetBound().gameObject.SetActive(true);
                // Set relative to the bound's parent, so a position of -5 gives a localPosition of
                // (0, -5, 0).
                topBound.GetBound().transform.localPosition = Vector3.up * topBound.GetPosition();
                topBound.GetBound().transform.localScale    = topBound.GetScale();
            }
            else
            {
                topBound.GetBound().gameObject.SetActive(false);
            }
        }

        if (bottomBound.GetBound() != null)
        {
            if (bottomBound.GetActive())
            {
                bottomBound.GetBound().gameObject.SetActive(true);
                bottomBound.GetBound().transform.localPosition = Vector3.up * bottomBound.GetPosition();
                bottomBound.GetBound().transform.localScale    = bottomBound.GetScale();
            }
            else
            {
                bottomBound.GetBound().gameObject.SetActive(false);
            }
        }
    }
}
