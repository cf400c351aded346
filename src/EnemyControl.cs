/*
 * Moves an AI runner forward along z and steers it between three lanes. Awake reads the saved
 * level and map to pick a speed and a lane centre, and Start caches the score labels and resets
 * the shared statics. FixedUpdate then measures distance, pays a one-time finish bonus, advances
 * the body according to the current animator state, eases it toward its lane and toggles effects.
 * Other components share the static fields: EnemyMovement changes `way` and EnemyTrick adds to
 * `Scores`.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class EnemyControl : MonoBehaviour
{
	public static EnemyControl instance;
	public static Animator animator;
	#region Positions

	public static int Scores = 0;
	/// <summary>
	/// Lane index from 1 to 3, with 2 as the centre lane; EnemyMovement keeps it in that range.
	/// </summary>
	public static int way = 2;
	public static bool lerp = true;
	Vector3 targetPosition;
	public static float level = 0.064f;

	AnimatorStateInfo stateInfo;
	AnimatorStateInfo playerInfoState;
	float smooth=10f;
	float start_pos;

	/// <summary>
	/// X of the centre lane; the outer lanes sit 1.4 units to either side.
	/// </summary>
	public static float startXpos = 0f;

	/// <summary>
	/// Whole units travelled along z since Start, truncated toward zero; it stays at its last value
	/// while the body is behind its start.
	/// </summary>
	public static int dist = 0;
	private float _buf_ForwardPerc = 0f;
	/// <summary>
	/// Forward amount used in the start and End_Run states; `_buf_ForwardPerc` keeps the base value
	/// of 3.
	/// </summary>
	private float ForwardPerc = 0f;

	public GameObject progressBar;
	private float levelDistance;
	private int Level;


	UnityEngine.UI.Text label;
	UnityEngine.UI.Text bonus;
	#endregion

	#region Effects


	public TrailRenderer trail2;

	public ParticleSystem particle;

	#endregion

	#region Movement

	Vector3 tempPos = Vector3.zero;
	
	Rigidbody body;

	Vector3 bodyMove;

	private string map;

	/// <summary>
	/// Every timed forward move divides by this; at 1 the speeds pass through unchanged.
	/// </summary>
	private float rootMotionCoef = 1f;

	private float koef = 2f;

	Transform _transform;

	#endregion

	private float SpeedBalance;
	private float SpeedRunnerCoefBalance_A;
	private float SpeedRunnerCoefBalance_B;
	private float SpeedRunnerCoef;

	/// <summary>
	/// Runners mode multiplies the runner base speed by a random factor in [A, B], so a base of 10
	/// with 0.9 and 1.1 gives 9 to 11. Other modes read the per-level table at index Level - 1, or
	/// its first entry at level 0. Without CustomeBalance the speed is a fixed 9.
	/// </summary>
	void Init()
	{
		instance = this;
		if (CustomeBalance.instance)
		{
			if (GAME_CONTROLLER.GameMode == "Runners") {
				
				SpeedRunnerCoefBalance_A = CustomeBalance.RunnersSpeedCoefA;
				SpeedRunnerCoefBalance_B = CustomeBalance.RunnersSpeedCoefB;
				SpeedRunnerCoef = UnityEngine.Random.Range(SpeedRunnerCoefBalance_A, SpeedRunnerCoefBalance_B);
				SpeedBalance = CustomeBalance.EnemySpeedRunners * SpeedRunnerCoef;
			
			
			} else {
				SpeedRunnerCoef = 1f;
				if (Level > 0)
				{
					SpeedBalance = CustomeBalance.EnemySpeed[GAME_CONTROLLER.Level - 1];
				}
				else
				{
					SpeedBalance = CustomeBalance.EnemySpeed[0];
				}

			}
		}
		else
		{

			SpeedBalance =9f;
			SpeedRunnerCoefBalance_A =1f;
			SpeedRunnerCoefBalance_B =1f;
			SpeedRunnerCoef =1f;

		}
	}

	void Awake()
	{
		// Level must be loaded before Init, because Init branches on it.
		Level = PlayerPrefsHelper.GetInt("Level", 0);
		Init();

		_transform = transform;

		animator = gameObject.GetComponent<Animator>();


		koef = 2f;

		map = PlayerPrefsHelper.GetString("Map", "");

		dist = 0;

		// A map name not listed here leaves startXpos at the value it held before, since the field
		// is static.
		if (GAME_CONTROLLER.GameType == 0)
		{
			switch (map)
			{
				case "Street":
					startXpos = -6f;
					break;

				case "Port":
					startXpos = -7f;
					break;

				case "Roof":
					startXpos = -6.1f;
					break;

				case "":
					startXpos = -6.1f;
					break;
			}
		}

		if (GAME_CONTROLLER.GameType == 3)
		{
			startXpos = 0;
		}
	}

	void Start()
	{
		body = gameObject.GetComponent<Rigidbody>();

		if (GameObject.FindGameObjectWithTag("ScoreEnemy") != null)
		{
			label = GameObject.FindGameObjectWithTag("ScoreEnemy").GetComponent<UnityEngine.UI.Text>();
			labelTweenColorCanvas = label.GetComponent<TweenColorCanvas>();
			labelTweenScale = label.GetComponent<TweenScale>();
			labelTweenRotation = label.GetComponent<TweenRotation>();
		}

		if (GameObject.FindGameObjectWithTag("ScoreEnemyBonus") != null)
		{
			bonus = GameObject.FindGameObjectWithTag("ScoreEnemyBonus").GetComponent<UnityEngine.UI.Text>();
			bonusTweenAlphaCanvas = bonus.GetComponent<TweenAlphaCanvas>();
			bonusTweenScale = bonus.GetComponent<TweenScale>();
		}

		Scores = 0;
		way = 2;


		lerp = true;

		level = 0.064f;
		smooth = 10.0f;

		// Origin for `dist`.
		start_pos = transform.position.z;

		if (GAME_CONTROLLER.GameType != 3)
		{
			EnemyControl.animator.speed = 1f;
		}
		else
		{
			EnemyControl.animator.speed = 0.3f;
		}

		ForwardPerc = 3;

		_buf_ForwardPerc = ForwardPerc;

		levelDistance = GAME_CONTROLLER.Distance;

		EnemyControl.animator.SetBool("start", true);

		if (GAME_CONTROLLER.GameMode == "Story" && GAME_CONTROLLER.GameType == 3)
		{
			gameObject.AddComponent<MeshFlicker>();
		}

	}

	

	private TweenColorCanvas labelTweenColorCanvas;
	private TweenScale labelTweenScale;
	private TweenScale bonusTweenScale;
	private TweenRotation labelTweenRotation;
	private TweenAlphaCanvas bonusTweenAlphaCanvas;

	#region Update
	void FixedUpdate()
	{
		// Each step runs in order: distance, finish check, forward move by state, lane easing,
		// effects.
		if (_transform.position.z > start_pos)
		{
			dist = (int)(_transform.position.z - start_pos);
		}

		// Finishing needs dist strictly above Distance. The shared whoisfirst flag limits the
		// reward to one award overall. The score gains Level*300 + 100, so Level 2 adds 700, while
		// the bonus text shows only Level*200 + 100, which is 500.
		if (dist > GAME_CONTROLLER.Distance)
		{
			animator.SetBool("End", true);

			if (!GAME_CONTROLLER.whoisfirst)
			{
				GAME_CONTROLLER.whoisfirst = true;

				Scores = Scores + GAME_CONTROLLER.Level * 200 + 100 + GAME_CONTROLLER.Level * 100;
				label.text = "" + Scores;

				labelTweenColorCanvas.ResetToBeginning();
				labelTweenColorCanvas.Play();
				labelTweenScale.ResetToBeginning();
				labelTweenScale.Play();
				labelTweenRotation.ResetToBeginning();
				labelTweenRotation.Play();

				bonus.enabled = true;
				bonus.text = "\n\n+" + (GAME_CONTROLLER.Level * 200 + 100);

				SoundPlayer.Instance.Play("is_that_all_youve_got");

				bonusTweenAlphaCanvas.ResetToBeginning();
				bonusTweenAlphaCanvas.PlayForward();
			bonusTweenScale.ResetToBeginning();
			bonusTweenScale.PlayForward();
			}
		}
		

		stateInfo = animator.GetCurrentAnimatorStateInfo(0);

		playerInfoState = NewBehaviourScript.animator.GetCurrentAnimatorStateInfo(0);

		if (GAME_CONTROLLER.GameType == 0)
		{
			// In running states the body moves SpeedBalance units per second; JumpRoof moves at a
			// third of that.
			if (!stateInfo.IsName("JumpRoof") && (stateInfo.IsName("Run") || stateInfo.IsName("Slide")
				|| stateInfo.IsName("StrafeLeft") || stateInfo.IsName("StrafeRight") || stateInfo.IsName("Jump")))
			{
				ForwardPerc = _buf_ForwardPerc * 3;
				_transform.Translate(Vector3.forward * Time.deltaTime * SpeedBalance / rootMotionCoef);
			}
			else if (stateInfo.IsName("JumpRoof"))
			{
				ForwardPerc = _buf_ForwardPerc;
				_transform.Translate(Vector3.forward * Time.deltaTime * (SpeedBalance * 0.33f) / rootMotionCoef);
			}
			else if (stateInfo.IsName("start"))
			{
				// On entering start, ForwardPerc is still 3 or 9 from earlier, so it drops to 0.
				// It then creeps toward 3 by 0.0001 of the gap per step, and with no deltaTime it
				// acts as a distance per step.
				if (ForwardPerc > 2)
				{
					ForwardPerc = 0;
				}

				if (GAME_CONTROLLER.GameType != 3)
				{
					ForwardPerc = Mathf.Lerp(ForwardPerc, _buf_ForwardPerc, 0.0001f);
				}

				_transform.Translate(Vector3.forward * ForwardPerc);
			}
			else if (stateInfo.IsName("End_Run"))
			{
				// Forward speed decays toward 0 at a rate of deltaTime*2.5 per step.
				ForwardPerc = Mathf.Lerp(ForwardPerc, 0f, Time.deltaTime * 2.5f);
				_transform.Translate(Vector3.forward * Time.deltaTime * ForwardPerc);
			}
			else
			{
				ForwardPerc = 0f;
				_transform.Translate(Vector3.forward * Time.deltaTime * ForwardPerc);
			}
		}

		if (GAME_CONTROLLER.GameType == 3)
		{
			if (stateInfo.IsName("Jump") || stateInfo.IsName("Run") || stateInfo.IsName("Slide")
			   || stateInfo.IsName("StrafeLeft") || stateInfo.IsName("StrafeRight"))
			{
				// When the player is faster, the enemy keeps 95% of the player's speed for the
				// first 20% of the level. With a level distance of 1000, that lasts until dist
				// reaches 200, and after that it uses its own speed.
				if (SpeedBalance < NewBehaviourScript.instance.SpeedBalance)
				{
					if (dist < 0.2f * levelDistance)
					{
						_transform.Translate(Vector3.forward * Time.deltaTime * (NewBehaviourScript.instance.SpeedBalance * 0.95f) / rootMotionCoef);
					}
					else
					{
						_transform.Translate(Vector3.forward * Time.deltaTime * SpeedBalance / rootMotionCoef);
					}
				}
				else
				{
					_transform.Translate(Vector3.forward * Time.deltaTime * SpeedBalance / rootMotionCoef);
				}
			}
		}

		targetPosition = _transform.position;
		// Only x changes; with a way value outside 1 to 3, the current x is kept.
		switch (way)
		{
			case 1:
				targetPosition.x = startXpos - 1.4f;
				break;

			case 2:
				targetPosition.x = startXpos;
				break;

			case 3:
				targetPosition.x = startXpos + 1.4f;
				break;
		}

		// Covers deltaTime*2 of the remaining gap each step; with a 0.02 s step that is 4%.
		_transform.position = Vector3.Lerp(_transform.position, targetPosition, Time.deltaTime * 2);

		

		Effect();
		
	}




	#endregion

	#region Effects


	/// <summary>
	/// Turns the running particles and trail on while running,
	/// off while jumping, starting, finishing or after death
	/// </summary>
	void Effect()
	{
		if (!stateInfo.IsName("Jump") && !stateInfo.IsName("JumpRoof") && !stateInfo.IsName("start") && !stateInfo.IsName("End_Run") && !CollideControl.death)
		{
			if (particle != null)
			{
				particle.Play();
			}

			if (trail2 != null)
			{
				trail2.enabled = true;
			}
		}
		else
		{
			if (particle != null)
			{
				particle.Stop();
			}

			if (trail2 != null)
			{
				trail2.enabled = false;
			}
		}
	}

	#endregion

	#region Sound

	/// <summary>
	/// These handlers are empty, so calling any of them has no effect.
	/// </summary>
	void SoundJump()
	{
	}

	void SoundSalto()
	{
	}


	void SoundStep1()
	{
	}

	void SoundStep2()
	{
	}

	void SoundWall()
	{
	}


	void SoundSlide1()
	{
	}

	void SoundSlide2()
	{
	}

	void SoundSlide3()
	{
	}

	void JumpConcrete()
	{
	}

	#endregion

	#region Methods

	/// <summary>
	/// True when the points lie closer than about 0.0316, since 0.0316² ≈ 0.001.
	/// </summary>
	public bool V3Equal(Vector3 a, Vector3 b)
	{
		return Vector3.SqrMagnitude(a - b) < 0.001;
	}

	public bool V2Equal(Vector2 a, Vector2 b)
	{
		return Vector2.SqrMagnitude(a - b) < 0.001;
	}


	#endregion

	#region Animation

	/// <summary>
	/// Empty handlers; calling them changes nothing.
	/// </summary>
	void ColOn()
	{
	}

	void ColOff()
	{
	}


	void ColliderUp()
	{
	}

	void ColliderDown()
	{
	}


	void FlagOff()
	{
	}

	void FlagOn()
	{
	}


	void StrafeOn()
	{
	}

	void StrafeOff()
	{
	}

	#endregion
}
