/*
 * A combo-mode checkpoint collected when the player enters its trigger. Collecting stops its child
 * particles, disables the collider, raises the static CheckPoint event, triggers ObjectEffect if
 * one exists and then removes this component.
 */
using UnityEngine;

public class PointForWin_ModeCheckpointsForCombo : MonoBehaviour {

    ParticleSystem[] particle;
    Collider thisCollider;
    
    private void Awake()
    {
        Init();
    }

    private void OnEnable()
    {

    }

    private void OnDisable()
    {

    }

    private void Init()
    {
        particle = GetComponentsInChildren<ParticleSystem>();
        thisCollider = GetComponent<Collider>();
    }

    private void OnTriggerEnter(Collider coll)
    {
        if (coll.CompareTag("Player"))
        {
            for (int i = 0; i < particle.Length; i++)
            {
                particle[i].Stop();
            }
            thisCollider.enabled = false;

            CheckPoint();
            // The effect call is skipped when no ObjectEffect instance exists.
            if (ObjectEffect.instance != null)
            {
                ObjectEffect.instance.Active();
            }
            // Removes only this component, so later trigger contacts do nothing.
            Destroy(this);
        }
    }
    
    public delegate void CheckPointEvent();
    public static event CheckPointEvent CheckPoint = delegate { };
}
