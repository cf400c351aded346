/*
 * Marks a checkpoint pickup that the player collects by entering its trigger. Collecting stops its
 * particles, turns off its collider, destroys or activates the linked objects and raises the
 * static CheckPoint event. The same steps can also be run from outside through CollectCheckpoint.
 */
using UnityEngine;

public class PointForWin : MonoBehaviour {

    [Header("Deactivate objects after TriggerEnter")]
    public GameObject[] destroyAnotherPoint;
    [Header("Activate objects after TriggerEnter")]
    public GameObject[] activeAnotherPoint;

    ParticleSystem[] particle;
    Collider thisCollider;

    public bool isDeactiveToStart;

    private void Awake()
    {
        Init();
    }

    private void Init()
    {
        particle      = GetComponentsInChildren<ParticleSystem>();
        thisCollider  = GetComponent<Collider>();

        // Runs in Awake, so a point flagged this way starts hidden until something such as another
        // point's activeAnotherPoint list enables it.
        if (isDeactiveToStart)
        {
            gameObject.SetActive(false);
        }
    }

    public void OnTriggerEnter(Collider coll)
    {
        if (coll.CompareTag("Player"))
        {
            CollectCheckpoint();
        }
    }

    public void CollectCheckpoint()
    {
        for (int i = 0; i < particle.Length; i++)
        {
            particle[i].Stop();
        }
        thisCollider.enabled = false;

        if (destroyAnotherPoint.Length > 0)
        {
            for (int j = 0; j < destroyAnotherPoint.Length; j++)
            {
                Destroy(destroyAnotherPoint[j]);
            }
        }
        
        if (activeAnotherPoint.Length > 0)
        {
            for (int m = 0; m < activeAnotherPoint.Length; m++)
            {
                activeAnotherPoint[m].SetActive(true);
            }
        }

        CheckPoint();
        // Removes only this component; the GameObject and its stopped particles remain.
        Destroy(this);
    }
    
    public delegate void CheckPointEvent();
    /// <summary>
    /// Static, so one subscription hears every point; the empty delegate lets it be raised without
    /// a null check.
    /// </summary>
    public static event CheckPointEvent CheckPoint = delegate { };
}
