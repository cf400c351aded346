using UnityEngine;

public class BotMovePoint : MonoBehaviour {

    public Transform bot;
    Transform thisTransform;

    void Awake(){
        thisTransform = transform;
        // Snaps onto the bot at load, so bot must be assigned beforehand.
        thisTransform.position = bot.position;
        InvokeRepeating("NewPos", 1f, 1f);
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


    void NewPos() {
    }
}
