/*
 * A checkpoint that counts only while the combo bonus is high enough. It shows redPoint while
 * inactive and bluePoint while active. It listens to BonusControllerFR.factorCheck while enabled
 * and reacts to player contact only in the Normal global state. Every such contact raises
 * CheckPoint with the current active flag.
 */
using UnityEngine;

public class PointForWin_ModeCombo : MonoBehaviour {

    public GameObject redPoint;
    public GameObject bluePoint;
    
    bool isActive;

    ParticleSystem[] particle;
    Collider thisCollider;
    TweenScale textTweenScale;
    
    private void Awake()
    {
        // The collider is cached in Awake because NewCoefficient uses it and can run once OnEnable
        // subscribes, which is before Start.
        thisCollider    = GetComponent<Collider>();
    }

    private void Start()
    {
        Init();
    }

    private void OnEnable()
    {
        Subscribe();
    }

    private void OnDisable()
    {
        UnSubscribe();
    }

    private void Subscribe()
    {
        BonusControllerFR.factorCheck += NewCoefficient;
    }
    
    private void UnSubscribe()
    {
        BonusControllerFR.factorCheck -= NewCoefficient;
    }
    
    private void Init()
    {
        textTweenScale = GetComponentInChildren<TweenScale>();

        isActive = false;

        // A stored threshold of 0 or less means no combo is needed, so the point starts blue and
        // active.
        if (PlayerPrefsHelper.GetInt("FR_ScoresMode_ComboToActiveCheckpoint", 0) > 0)
        {
            ActiveRed();
        }
        else
        {
            ActiveBlue();
            isActive = true;
        }
        // Only bluePoint's particles are collected, since those are the ones stopped on a counted
        // touch.
        particle = bluePoint.GetComponentsInChildren<ParticleSystem>();
    }

    private void OnTriggerEnter(Collider coll)
    {
        if (coll.CompareTag("Player") && GlobalControllerFR.Instance.State == GlobalControllerFR.GlobalControllerFRState.Normal)
        {
            if (isActive)
            {
                for (int i = 0; i < particle.Length; i++)
                {
                    particle[i].Stop();
                }
                textTweenScale.enabled = true;
                thisCollider.enabled = false;

                // Destroy is deferred to the end of the frame, so CheckPoint below still fires; it
                // also triggers OnDisable, which unsubscribes.
                Destroy(this);
            }

            // Raised on every player touch during the Normal state; isActive tells listeners
            // whether it counted.
            CheckPoint(isActive);
        }
    }

    private void NewCoefficient(float _nowBonus)
    {
        // With a threshold of 5, a bonus of 3 turns the point red and inactive, while 5 or more
        // turns it blue and active.
        if (_nowBonus < PlayerPrefsHelper.GetInt("FR_ScoresMode_ComboToActiveCheckpoint", 0))
        {
            isActive = false;
            ActiveRed();
        }
        else
        {
            thisCollider.enabled = false;
            // Turning the collider off and on within the same call resets its trigger contacts, so
            // a player already inside can register again now that the point counts.
            thisCollider.enabled = true;
            isActive = true;
            ActiveBlue();
        }
    }

    private void ActiveRed()
    {
        redPoint.SetActive(true);
        bluePoint.SetActive(false);
    }

    private void ActiveBlue()
    {
        redPoint.SetActive(false);
        bluePoint.SetActive(true);
    }
    
    public delegate void CheckPointEvent(bool _isActive);
    public static event CheckPointEvent CheckPoint = delegate { };
}
