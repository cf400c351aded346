/*
 * Shows a floating score text at the player's screen position each time FREERUN_GAME raises
 * CheckpointCheck. scoreTransform is a pool of text objects whose Text and Animator are cached in
 * Awake. ShowCheckpoint fills the next one in the pool, triggers its Active animation and advances
 * scoreTextNumber round-robin. The player transform to follow comes from the InstantiatePlayer
 * event.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class CheckpointAnimation : MonoBehaviour {

	public static CheckpointAnimation instance;
	public Camera globalCamera;
	public Transform playerTransform;
	Vector3 toPosition;
	Vector3 fromPosition;

	public int scoreNow;
	public int scoreTextNumber;
	public List<Transform> scoreTransform = new List<Transform>();
	List<Text> scoreText = new List<Text>();
	List<Animator> scoreAnimator = new List<Animator>();
	List<GameObject> pointsSecond2 = new List<GameObject>();
    
	void Awake()
    {
		instance = this;
		NewPositionToFinish(0);
		for (int i = 0; i < scoreTransform.Count; i++)
        {
			scoreText.Add(scoreTransform[i].GetComponent<Text>());
			scoreAnimator.Add(scoreTransform[i].GetComponent<Animator>());
			scoreText[i].text = string.Empty;
		}
        // Subscribed from Awake until OnDestroy, regardless of enable state.
        Subscribe();
    }
	void NewPositionToFinish (float screenResolution)
    {
		// Depends only on the current screen size; for example 1920x1080 gives (-512, 252, 0).
		toPosition = new Vector3(Screen.width * -0.8f / 3, Screen.height * 0.7f / 3, 0);
	}
    void OnDestroy()
    {
        UnSubscribe();
    }
    void OnEnable()
    {
       
    }
	void OnDisable()
    {
	}
    void Subscribe()
    {
        GraphicSettings.ChangeGraphics += NewPositionToFinish;

		FREERUN_GAME.CheckpointCheck += ShowCheckpoint;

        FREERUN_GAME.InstantiatePlayer += InitPLayer;
    }

    void UnSubscribe()
    {
        GraphicSettings.ChangeGraphics -= NewPositionToFinish;

		FREERUN_GAME.CheckpointCheck -= ShowCheckpoint;

        FREERUN_GAME.InstantiatePlayer -= InitPLayer;
    }
    void Start ()
    {
		if(!globalCamera)
        globalCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
    }

    void InitPLayer(Transform player)
    {
		// Follows the first child of the character's rig, so that rig needs at least one child.
		playerTransform = player.GetComponent<ThirdPersonCharacter>().m_Rig.transform.GetChild(0);
    }

    public void ShowCheckpoint ()
    {
		// WorldToScreenPoint gives pixel coordinates, which are assigned as the position of the
		// pooled UI text.
		scoreTransform[scoreTextNumber].position = globalCamera.WorldToScreenPoint (playerTransform.position);
		// In mode 3, the current round's timeMode entry decides the text: a timer round shows the
		// added seconds, any other round shows the checkpoint count, and a round beyond the list
		// also shows the count.
		if (PlayerPrefsHelper.GetInt("ChosenMode", 0) == 3) {
    		if (CustomeBalance.timeMode.Count >  PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_Round", 0)){
    			if (CustomeBalance.timeMode [PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_Round", 0)].timer) {
    				scoreText [scoreTextNumber].text = "+" + CustomeBalance.timeMode [PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_Round", 0)].addTime + " sec";
    			} else {
    				scoreText[scoreTextNumber].text = PlayerPrefsHelper.GetInt ("FR_ModeCheckpointForOneCombo_CheckpointCurrent", 0) + " " + (Localizator.Localize ("[Point]"));
    			}
    		} else {
    			scoreText[scoreTextNumber].text = PlayerPrefsHelper.GetInt ("FR_ModeCheckpointForOneCombo_CheckpointCurrent", 0) + " " + (Localizator.Localize ("[Point]"));
    		}
		} else {
			scoreText[scoreTextNumber].text = PlayerPrefsHelper.GetInt ("FR_CheckpointCurrent", 0) + " " + (Localizator.Localize ("[Point]"));
		}
		scoreAnimator [scoreTextNumber].SetTrigger ("Active");

		// Adds jitter of -20 to 19 and -10 to 9, because the int overload of Random.Range excludes
		// its maximum.
		fromPosition.x = scoreTransform [scoreTextNumber].localPosition.x + Random.Range (-20, 20);
		fromPosition.y = scoreTransform [scoreTextNumber].localPosition.y + Random.Range (-10, 10);

		RandomSpeed ();
		// Wraps to 0 after the last pooled text; with 3 texts the order is 0, 1, 2, 0.
		if (scoreTextNumber < scoreTransform.Count - 1)
        {
			scoreTextNumber++;
		}
        else
        {
			scoreTextNumber = 0;
		}
	}

    void RandomSpeed()
    {


    }


}
