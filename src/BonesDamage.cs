/*
 * Shows floating "+score" popups over the ragdoll in the "game_ragdoll" scene and keeps a total
 * score label up to date. The popups come from a fixed pool of text objects used in turn. Each
 * call places the next popup at the player's screen position, restarts its fade, scale and move
 * tweens with a random start offset, and sets all three durations from the score. Other code
 * reaches it through the static instance.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BonesDamage : MonoBehaviour
{
	public static BonesDamage instance;
	public Camera camera;
	public Transform playerTransform;
	public Transform[] scoreTransform;
	public Text[] scoreText;
	public int scoreNow;
	public int scoreTextNumber;
	public TweenAlphaCanvas[] scoreAlpha;
	public TweenScale[] scoreScale;
	public TweenPosition[] scorePosition;
	private Vector3 fromPosition;
	private Vector3 toPosition = new Vector3(50f, 150f, 0f);
	public Text totalScoreText;
	private Color colorGreen;
	private Color colorOrange;

	private void Awake()
	{
		this.colorGreen = Color.green;
		this.colorOrange = Color.red;
		if (SceneManager.GetActiveScene().name != "game_ragdoll")
		{
			// Destroy runs only after the current update, so the rest of Awake still runs and
			// instance is still assigned.
			UnityEngine.Object.Destroy(base.gameObject);
		}
		BonesDamage.instance = this;
		// The scoreText, scoreAlpha, scoreScale and scorePosition arrays must be at least as long
		// as scoreTransform. They are filled here from each popup's components.
		for (int i = 0; i < this.scoreTransform.Length; i++)
		{
			this.scoreText[i] = this.scoreTransform[i].GetComponent<Text>();
			this.scoreAlpha[i] = this.scoreTransform[i].GetComponent<TweenAlphaCanvas>();
			this.scoreScale[i] = this.scoreTransform[i].GetComponent<TweenScale>();
			this.scorePosition[i] = this.scoreTransform[i].GetComponent<TweenPosition>();
			this.scoreText[i].text = string.Empty;
		}
	}

	private void Start()
	{
		if (!this.playerTransform)
		{
			// If no player is set in the inspector, a scene object named "hips" is used.
			this.playerTransform = GameObject.Find("hips").GetComponent<Transform>();
		}
	}

	private void FixedUpdate()
	{
	}

	public void ShowScore(int score)
	{
		this.scoreTransform[this.scoreTextNumber].position = this.camera.WorldToScreenPoint(this.playerTransform.position);
		this.scoreNow = score;
		this.scoreText[this.scoreTextNumber].text = "+" + score;
		this.scoreAlpha[this.scoreTextNumber].ResetToBeginning();
		this.scoreAlpha[this.scoreTextNumber].enabled = true;
		this.scoreScale[this.scoreTextNumber].ResetToBeginning();
		this.scoreScale[this.scoreTextNumber].enabled = true;
		// The start point is the popup's local position after the screen placement, moved by
		// -100..99 in x and -50..49 in y. z keeps its default of 0.
		this.fromPosition.x = this.scoreTransform[this.scoreTextNumber].localPosition.x + (float)UnityEngine.Random.Range(-100, 100);
		this.fromPosition.y = this.scoreTransform[this.scoreTextNumber].localPosition.y + (float)UnityEngine.Random.Range(-50, 50);
		// Must run before the index moves on, because it sets the durations of the current slot.
		this.RandomSpeed();
		this.scorePosition[this.scoreTextNumber].from = this.fromPosition;
		this.scorePosition[this.scoreTextNumber].to = this.toPosition;
		this.scorePosition[this.scoreTextNumber].ResetToBeginning();
		this.scorePosition[this.scoreTextNumber].enabled = true;
		// Round-robin through the pool: with 3 slots the index goes 0, 1, 2, 0.
		if (this.scoreTextNumber < this.scoreTransform.Length - 1)
		{
			this.scoreTextNumber++;
		}
		else
		{
			this.scoreTextNumber = 0;
		}
		this.totalScoreText.text = string.Empty + GenerateRagdoll.currentScore;
	}

	private void RandomSpeed()
	{
		// A score below 10 moves for a random 1 to 1.5 seconds, exactly 10 for 1.5 and exactly 50
		// for 3. Any other score keeps the slot's previous duration.
		if (this.scoreNow < 10)
		{
			this.scorePosition[this.scoreTextNumber].duration = UnityEngine.Random.Range(1f, 1.5f);
		}
		else if (this.scoreNow == 10)
		{
			this.scorePosition[this.scoreTextNumber].duration = 1.5f;
		}
		else if (this.scoreNow == 50)
		{
			this.scorePosition[this.scoreTextNumber].duration = 3f;
		}
		// Fade and scale get the same duration as the move, so all three finish together.
		this.scoreAlpha[this.scoreTextNumber].duration = this.scorePosition[this.scoreTextNumber].duration;
		this.scoreScale[this.scoreTextNumber].duration = this.scorePosition[this.scoreTextNumber].duration;
	}
}
