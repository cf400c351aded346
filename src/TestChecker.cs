/*
 * Probe that once per real-time second casts six rays along the object's local up, down, forward,
 * back, right and left axes. Each ray reaches up to lenght units against layerMask, and each hit
 * logs the collider's name and draws a blue line to the hit point.
 */
using System.Collections;
using UnityEngine;

public class TestChecker : MonoBehaviour
{
    public LayerMask layerMask;
    /// <summary>
    /// Maximum ray distance in world units, shared by all six casts.
    /// </summary>
    public float lenght = 10f;

    private void Start()
    {
        StartCoroutine(Checking());
    }

    private void Check()
    {
        RaycastHit hitInfo;
        hitInfo = new RaycastHit();
        if (Physics.Raycast(transform.position, transform.up, out hitInfo, lenght, layerMask))
        {
            Debug.Log("UpName = " + hitInfo.collider.name);
            // DrawLine without a duration lasts a single frame and shows only in the Scene view or
            // with gizmos on.
            Debug.DrawLine(transform.position, hitInfo.point, Color.blue);
        }
        RaycastHit hitInfo2;
        hitInfo2 = new RaycastHit();
        if (Physics.Raycast(transform.position, -transform.up, out hitInfo2, lenght, layerMask))
        {
            Debug.Log("BottomName = " + hitInfo2.collider.name);
            Debug.DrawLine(transform.position, hitInfo2.point, Color.blue);
        }
        RaycastHit hitInfo3;
        hitInfo3 = new RaycastHit();
        if (Physics.Raycast(transform.position, transform.forward, out hitInfo3, lenght, layerMask))
        {
            Debug.Log("ForwardName = " + hitInfo3.collider.name);
            Debug.DrawLine(transform.position, hitInfo3.point, Color.blue);
        }
        RaycastHit hitInfo4;
        hitInfo4 = new RaycastHit();
        if (Physics.Raycast(transform.position, -transform.forward, out hitInfo4, lenght, layerMask))
        {
            Debug.Log("BackwardName = " + hitInfo4.collider.name);
            Debug.DrawLine(transform.position, hitInfo4.point, Color.blue);
        }
        RaycastHit hitInfo5;
        hitInfo5 = new RaycastHit();
        if (Physics.Raycast(transform.position, transform.right, out hitInfo5, lenght, layerMask))
        {
            Debug.Log("RightName = " + hitInfo5.collider.name);
            Debug.DrawLine(transform.position, hitInfo5.point, Color.blue);
        }
        RaycastHit hitInfo6;
        hitInfo6 = new RaycastHit();
        if (Physics.Raycast(transform.position, -transform.right, out hitInfo6, lenght, layerMask))
        {
            Debug.Log("LeftName = " + hitInfo6.collider.name);
            Debug.DrawLine(transform.position, hitInfo6.point, Color.blue);
        }
        // Flips the component's enabled flag on every check. The checks go on every second either
        // way, because disabling a MonoBehaviour does not stop its coroutines.
        enabled = !enabled;
    }

    private void FixedUpdate()
    {
    }

    private IEnumerator Checking()
    {
        while (true)
        {
            Check();
            // Waiting in real time keeps the one-second interval even when Time.timeScale is 0.
            yield return new WaitForSecondsRealtime(1f);
        }
    }
}
