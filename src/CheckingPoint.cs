/*
 * A trigger volume that reports the player's entry with its own Transform and the player's facing,
 * and the player's facing on exit, through static events that CheckPoinController listens to.
 */
using UnityEngine;

public class CheckingPoint : MonoBehaviour
{
    public static event CheckPointEvent NewCheckPoint = (Transform a, Vector3 b) => { };
    public static event CheckRotateEvent NewCheckRotateOnExit = (Vector3 a) => { };

    public delegate void CheckPointEvent(Transform checkPointTransform, Vector3 checkRotate);
    public delegate void CheckRotateEvent(Vector3 checkRotate);



    void OnTriggerEnter(Collider coll)
	{
		if (coll.CompareTag("Player"))
        {
			NewCheckPoint(transform, coll.transform.forward);
		}
	}

	void OnTriggerExit(Collider coll)
	{
		if (coll.CompareTag("Player"))
		{
			NewCheckRotateOnExit(coll.transform.forward);
		}
	}

}
