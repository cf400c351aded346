/*
 * Marks a checkpoint that reacts when something enters its trigger. It stops its child particle
 * systems, plays a sound and effect for the player, and reports who touched it through NewWayPoint
 * before deactivating. When isActive is switched back on, Update announces this transform through
 * NewWayPoint2, which navmeshnavigator takes as its next target.
 */
using UnityEngine;

public class NewPointToBot : MonoBehaviour
{
    private bool isOldisActive;
    private ParticleSystem[] particle;
    public bool isActive = true;

    public delegate void NewWayPointEvent(string _pers, string _namePoint, bool _active);
    public static event NewWayPointEvent NewWayPoint = (_pers, _namePoint, _active) => {};

    public delegate void NewWayPointEvent2(Transform trans);
    public static event NewWayPointEvent2 NewWayPoint2 = (trans) => {};


    private void Awake()
    {
        isOldisActive = isActive;
        particle = GetComponentsInChildren<ParticleSystem>();
    }

    // Use this for initialization
    void Start () {
		
	}

    // Update is called once per frame
    void Update()
    {
        // Only a change to true is broadcast; switching off is silent.
        if(NewNavmeshPath.instance && isOldisActive != isActive){
            isOldisActive = isActive;
            if(isActive){
                NewWayPoint2.Invoke(transform);
            }
        }
    }

    void OnTriggerEnter(Collider col){
        for(int i = 0; i < particle.Length; i++){
            particle[i].Stop();
        }
        if(BotGameControl.instance){
            if(col.tag == "Enemy"){
                GetComponent<Collider>().enabled = false;
            }
            if(col.tag == "Player" && isActive){
                SoundPlayer.Instance.Play("points", 1f);
                if(ObjectEffect.instance != null){
                    ObjectEffect.instance.Active();
                }
            }
            // Reports the isActive value from before this contact, so listeners can tell a first
            // touch from a repeat.
            NewWayPoint.Invoke(col.tag, name, isActive);
            isActive = false;
        }
    }
}
