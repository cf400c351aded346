/*
 * Drives one checkpoint in the scene. On Start it takes a create effect and a destroy effect from
 * ModelManager's effect pool, parents them here and enables the trigger collider. Each time
 * ModelManager raises AddCheckPointEvent the create effect is refreshed: in TimeRace only the
 * checkpoint nearest the character plays, the second nearest uses SecondPlay and the rest stop.
 * When a player or enemy trigger enters, the effect is hidden, the destroy effect plays, the
 * collider is disabled, and ModelManager is asked to remove this transform and raise its
 * checkpoint events. A static cooldown shared by all checkpoints allows one entry per 0.2 seconds.
 */
using System.Collections;
using UnityEngine;

public class TriggerCheckPoint : MonoBehaviour
{
    public Collider myCollider;

    ParticleEffect particleEffectCreate;
    ParticleEffect particleEffectDestroy;

    GameObject effect;
    GameObject destroyEffect;

    /// <summary>
    /// Static, so one checkpoint's cooldown blocks every checkpoint, and OnEnable of any instance
    /// resets it.
    /// </summary>
    static bool readyToCheck = true;

    void OnEnable()
    {
        readyToCheck = true;

        // Paired with the unsubscribe in OnDisable so a disabled checkpoint stops reacting to the
        // event.
        ModelManager.AddCheckPointEvent += CheckPointEvent;
    }

    void OnDisable()
    {
        ModelManager.AddCheckPointEvent -= CheckPointEvent;
    }

    void Start()
    {
        Activate();
    }

    void CheckPointEvent()
    {
        if (ModelManager.instance.GetCurrentModeSetting().locationName == GameMode.TimeRace)
        {
            // A 0.1 tolerance matches this checkpoint against the position ModelManager returns
            // instead of requiring exact equality.
            if (Vector3.Distance(ModelManager.instance.NearestActiveCheckPoints(ModelManager.instance.CharacterTransform().position), gameObject.transform.position) < 0.1f)
            {
                particleEffectCreate.Play();
            }
            else if (Vector3.Distance(ModelManager.instance.SecondNearestActiveCheckPoints(ModelManager.instance.CharacterTransform().position), gameObject.transform.position) < 0.1f)
            {
                particleEffectCreate.SecondPlay();
            }
            else
            {
                particleEffectCreate.Stop();
            }
        }
        else
        {
            particleEffectCreate.Play();
        }
    }

    void Activate()
    {
        effect = ModelManager.instance.effectPool.GetPoolElement(ModelManager.instance.effect, 0);

        effect.transform.parent        = gameObject.transform;
        effect.transform.localPosition = Vector3.zero;
        effect.transform.rotation      = ModelManager.instance.effect.transform.rotation;

        if (effect.GetComponent<ParticleEffect>())
        {
            particleEffectCreate = effect.GetComponent<ParticleEffect>();
        }

        // Run once here so the new create effect gets its play state right away instead of waiting
        // for the next event.
        CheckPointEvent();

        destroyEffect = ModelManager.instance.effectPool.GetPoolElement(ModelManager.instance.destroyEffect, 1);

        destroyEffect.transform.parent        = gameObject.transform;
        destroyEffect.transform.localPosition = Vector3.zero;
        destroyEffect.transform.rotation      = ModelManager.instance.destroyEffect.transform.rotation;

        if (destroyEffect.GetComponent<ParticleEffect>())
        {
            particleEffectDestroy = destroyEffect.GetComponent<ParticleEffect>();
        }

        myCollider.enabled = true;
    }


    void Update()
    {
        if (particleEffectCreate != null)
        {
            particleEffectCreate.UpdateMarkScale();
        }
    }

    void OnTriggerEnter(Collider coll)
    {
        if (readyToCheck)
        {
            // The cooldown starts for any collider that enters, even one with neither tag.
            StartCoroutine(CoolDown());

            if (coll.CompareTag("PlayerTrigger"))
            {
                if (ModelManager.instance.GetCurrentModeSetting().locationName == GameMode.TimeRace)
                {
                    // In TimeRace the player can only collect a checkpoint whose create effect
                    // reports that it is playing.
                    if (particleEffectCreate.isPlaying())
                    {
                        PlayerTrigger();
                    }
                }
                else
                {
                    PlayerTrigger();
                }
            }
            else if (coll.CompareTag("EnemyTrigger"))
            {
                EnemyTrigger();
            }
        }
    }

    IEnumerator CoolDown()
    {
        readyToCheck = false;

        yield return new WaitForSeconds(0.2f);

        readyToCheck = true; 
    }

    void PlayerTrigger()
    {
        effect.SetActive(false);

        particleEffectDestroy.Play();

        myCollider.enabled = false;

        ModelManager.CallRemoveCheckPointTranformEvent(gameObject.transform);

        AudioManager.Instance.PlayCheckPoint();

        ModelManager.CallCheckPointEvent();
        ModelManager.CallCheckPointTimeEvent();
    }

    /// <summary>
    /// Same steps as PlayerTrigger except that no sound plays and only the enemy checkpoint event
    /// is raised.
    /// </summary>
    void EnemyTrigger()
    {
        effect.SetActive(false);

        particleEffectDestroy.Play();

        myCollider.enabled = false;

        ModelManager.CallRemoveCheckPointTranformEvent(gameObject.transform);

        ModelManager.CallEnemyCheckPointEvent();
    }

    /// <summary>
    /// Turns only around Y: the y component is zeroed so the transform faces the point
    /// horizontally.
    /// </summary>
    void LookAtXZ(Transform transform, Vector3 point)
    {
        Vector3 direction = (point - transform.position).normalized;

        direction.y = 0;

        transform.rotation = Quaternion.LookRotation(direction);
    }

    /// <summary>
    /// Like the overload above, but RotateTowards turns by at most speed degrees per call.
    /// </summary>
    void LookAtXZ(Transform transform, Vector3 point, float speed)
    {
        Vector3 direction = (point - transform.position).normalized;

        direction.y = 0;

        transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(direction), speed);
    }
}
