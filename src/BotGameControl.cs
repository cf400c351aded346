/*
 * Runs a checkpoint race between the player and one AI bot over up to three rounds. Start gathers
 * scene points and spawns a bot whose prefab index is read from or saved to player prefs. It then
 * loads precomputed paths from a JSON file in streaming assets and begins a countdown that
 * ViewRound drives by rescheduling itself with Invoke. Each round spawns 21 checkpoints from the
 * path data. The static NewWayPoint event reports checkpoint hits: each hit removes that
 * checkpoint, updates scores and the slider, and picks the bot's next path according to botMode.
 * When no checkpoints remain, NewRound tallies the round, and CheckFinish ends the match after
 * round three or after two wins by either side.
 */
using System;
using System.Collections.Generic;
using System.IO;
using static FindingAllPaths;
using UnityEngine;
using UnityEngine.UI;

public class BotGameControl : MonoBehaviour
{
	/// <summary>
	/// Paired with OnDisable so the static NewWayPoint event does not keep invoking NewCheckpoint
	/// on a disabled or destroyed instance.
	/// </summary>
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
		NewPointToBot.NewWayPoint += NewCheckpoint;
	}

	private void UnSubscribe()
	{
		NewPointToBot.NewWayPoint -= NewCheckpoint;
	}

	private void Awake()
	{
	}

	private void Start()
	{
		// SetPoints comes first because Init deactivates pointsInScene, and the countdown it
		// starts later picks from startCheckPoints.
		SetPoints();
		Init();
	}

	//recursions random one value from a list
	private void RandomBot(bool _useSaved = true)
	{
		// Takes the saved "RandomBot" index when allowed and present, otherwise a uniform index in
		// [0, botPrefab.Count).
		int botID;

		if (_useSaved && PlayerPrefsHelper.HasKey("RandomBot"))
		{
			botID =PlayerPrefsHelper.GetInt("RandomBot");
		}
		else
		{
			botID = UnityEngine.Random.Range(0, FREERUN_GAME.instance.botPrefab.Count);
		}

		// Three index and ChosenCharacter pairs are rejected. For example, a saved 1 with
		// ChosenCharacter 1 recurses with _useSaved false, which forces a fresh random draw until
		// an accepted index comes up.
		if ((botID ==0 && PlayerPrefsHelper.GetInt("ChosenCharacter") ==0)||
		    (botID ==1 && PlayerPrefsHelper.GetInt("ChosenCharacter") ==1)||
		    (botID ==2 && PlayerPrefsHelper.GetInt("ChosenCharacter") ==4))
		{
			RandomBot(false);
		}
		else
		{
			// The bot and aiControl must exist before ButtonJson1, because JsonPars moves the bot
			// and queues its first waypoint.
			bot = Instantiate(FREERUN_GAME.instance.botPrefab[botID], new Vector3(24, 2.3f, -90), Quaternion.identity);
			aiControl = bot.GetComponent<ThirdPersonAIControl>();
			botAnimator = bot.GetComponent<Animator>();
			
			ButtonJson1();
			
			ViewBotCheck(bot.transform, true);
			// The accepted index is stored, so the next game reuses the same bot unless that pair
			// is rejected.
			PlayerPrefsHelper.SetInt("RandomBot", botID);
			
			InstantiateBot( bot.transform);
		}
	}

	private void ActivatedGreetingAnim(bool _isGreeting)
	{
		botAnimator.SetBool("Greeting", _isGreeting);
		// The integer overload of Random.Range excludes its maximum, so the greeting variant is 0
		// to 3.
		botAnimator.SetInteger("RandomGreeting", UnityEngine.Random.Range(0, 4));
		botAnimator.SetBool("Male", true);
	}

	private void Init()
	{
		// instance is assigned only here, in Start, not in Awake.
		instance = this;

		// RandomBot creates the bot and fills allPaths, which the countdown's final step needs for
		// checkpoints and paths.
		RandomBot();

		textRound.text = string.Empty;
		textRound2.text = string.Empty;

		InitTweens();

		ViewBotScore();
		ViewPlayerScore();

		// Clears the persisted round and checkpoint values at the start of every match.
		PlayerPrefsHelper.SetInt("CurrentRoundForBots", 0);
		PlayerPrefsHelper.SetInt("PlayerCheckPoint", 0);

		// Begins the ViewRound chain one second after start; each step schedules the next.
		Invoke("ViewRound", 1f);

		pointsInScene.SetActive(false);

		isRoundMode = true;

		// Requires an object tagged Player that carries both components; ViewRound uses them to
		// freeze and release the player.
		playerUserControl = GameObject.FindGameObjectWithTag("Player").GetComponent<ThirdPersonUserControl>();
		playerAnimator = GameObject.FindGameObjectWithTag("Player").GetComponent<Animator>();
	}

	private void SetPoints()
	{
		// Inspector-assigned values are kept; only missing references are taken from
		// NavmeshServant.
		if (!pointsInScene)
		{
			if (NavmeshServant.instance)
			{
				pointsInScene = NavmeshServant.instance.PointsInScene;
			}
			else
			{
				Debug.LogError("pointsInScene: NavmeshServant.instance not ready!!!");
			}
		}

		// Indexing [0] requires at least one entry; a null or destroyed first entry replaces the
		// whole list.
		if (!startCheckPoints[0])
		{
			startCheckPoints.Clear();
			if (NavmeshServant.instance)
			{
				startCheckPoints = NavmeshServant.instance.StartCheckpoints;
			}
			else
			{
				Debug.LogError("startCheckPoints: NavmeshServant.instance not ready!!!");
			}
		}
	}

	private void InitTweens()
	{
		//Tween's
		checkpointsTextTweenScale = textAllPoints.GetComponent<TweenScale>();
		scorePlayerTweenRotation = textScorePlayer.GetComponent<TweenRotation>();
		scoreBotTweenRotation = textScoreBot.GetComponent<TweenRotation>();
		scorePlayerTweenTweenColor = textScorePlayer.GetComponent<TweenColorCanvas>();
		scoreBotTweenTweenColor = textScoreBot.GetComponent<TweenColorCanvas>();
		scorePlayerTweenScale = textScorePlayer.GetComponent<TweenScale>();
		scoreBotTweenScale = textScoreBot.GetComponent<TweenScale>();
		textRoundTweenAlpha = textRound.GetComponent<TweenAlphaCanvas>();
		textRound2TweenAlpha = textRound2.GetComponent<TweenAlphaCanvas>();
		textRound2TweenScale = textRound2.GetComponent<TweenScale>();
	}

	private void ReadJSON()
	{
		var filePath = Path.Combine(Application.streamingAssetsPath, fileName);

		// Paths with a URL scheme cannot be opened with File, so WWW is used and the empty loop
		// blocks the frame until the download is done.
		if (filePath.Contains("://"))
		{
			var www = new WWW(filePath);
			while (!www.isDone)
			{
			}

			dataAsJson = www.text;
		}
		else
		{
			using (var reader = File.OpenText(filePath))
			{
				dataAsJson = reader.ReadToEnd();
			}
		}

		// The parsed AllPaths holds both the start paths (pathsStartCheckPoint) and the
		// point-to-point path tables (pathsCheckPoints).
		allPaths = JsonUtility.FromJson<AllPaths>(dataAsJson);
	}

	private void CreateCheckpoints(int _round)
	{
		checkPoints.Clear();

		// Each round owns a block of 21 start-path entries: round 0 uses indices 0–20, round 1
		// uses 21–41 and round 2 uses 42–62. Each checkpoint is placed at the last vertex of its
		// path.
		for (var i = 21 * _round; i < 21 + 21 * _round; i++)
		{
			checkPoints.Add(Instantiate(FREERUN_GAME.instance.checkPointBotPrefab,
				allPaths.pathsStartCheckPoint[i].path[allPaths.pathsStartCheckPoint[i].path.Count - 1],
				Quaternion.identity).gameObject);


			// Checkpoints are matched to path data by this name in every path-choosing method.
			checkPoints[i - 21 * _round].name = allPaths.pathsStartCheckPoint[i].namePoint;

			// checkPointsNew still holds the previous round's objects, which are destroyed at the
			// same offset; this expects that list to have at least 21 entries once it is
			// non-empty.
			if (checkPointsNew.Count != 0)
			{
				DestroyObject(checkPointsNew[i - 21 * _round]);
			}
		}

		// The copy keeps every object of this round even as checkPoints shrinks on hits, so the
		// next round can destroy them.
		checkPointsNew = new List<GameObject>(checkPoints);

		ViewAllPoints();
	}

	private void Update()
	{
		if (isMoveSlider)
		{
			// Lerp with deltaTime*2 eases toward the target; movement stops only when the value
			// equals sliderValue exactly.
			if (sliderPlayer.value != sliderValue)
			{
				sliderPlayer.value = Mathf.Lerp(sliderPlayer.value, sliderValue, Time.deltaTime * 2);
			}
			else
			{
				isMoveSlider = false;
			}
		}
	}

	private void ViewAllPoints()
	{
		textAllPoints.text = checkPoints.Count.ToString();

		checkpointsTextTweenScale.ResetToBeginning();
		checkpointsTextTweenScale.enabled = true;

		// The colour tween plays once at 4 or 5 remaining, loops at 3 and plays once at 0; at 1, 2
		// or above 5 it is left untouched.
		if (checkPoints.Count > 3 && checkPoints.Count <= 5)
		{
			checkpointsTweenColor.style = UITweener.Style.Once;
			checkpointsTweenColor.ResetToBeginning();
			checkpointsTweenColor.enabled = true;
		}
		else if (checkPoints.Count == 3)
		{
			checkpointsTweenColor.style = UITweener.Style.Loop;
			checkpointsTweenColor.ResetToBeginning();
			checkpointsTweenColor.enabled = true;
		}
		else if (checkPoints.Count == 0)
		{
			checkpointsTweenColor.style = UITweener.Style.Once;
			checkpointsTweenColor.ResetToBeginning();
			checkpointsTweenColor.enabled = true;
		}
	}
	
	/// <summary>
	/// _pers is "Player" or "Enemy", and _namePoint is the checkpoint reached. An active hit scores
	/// for that side. An inactive Enemy report only reroutes the bot from that point with
	/// ShortPath.
	/// </summary>
	private void NewCheckpoint(string _pers, string _namePoint, bool _active)
	{
		nextPointToBot = _namePoint;

		for (var i = 0; i < checkPoints.Count; i++)
		{
			// Removal is by name, so the point stops being a target for every path search below.
			if (checkPoints[i].name == nextPointToBot)
			{
				checkPoints.RemoveAt(i);
			}
		}

		if (_active)
		{
			ViewAllPoints();
		}
		
		
		if (_active)
		{
			//checkpoint for the player
			if (_pers == "Player")
			{
				if (botMode == BotMode.NextToThePlayer)
				{
					// Recording the player's last checkpoint lets NextToThePlayer aim the bot at a
					// point reachable from there.
					closestToThePlayer = nextPointToBot;
				}

				CheckpointCheck();

				scorePlayer++;
				ViewPlayerScore();
			}
			//checkpoint for the enemy
			else if (_pers == "Enemy")
			{
				scoreBot++;
				ViewBotScore();

				if (checkPoints.Count > 0)
				{
					// The Count check avoids searching for a path when the bot's hit was the last
					// checkpoint.
					FindNewPath();
				}
			}
		}
		else
		{
			if (_pers == "Enemy" && checkPoints.Count > 0)
			{
				ShortPath(nextPointToBot);
			}
		}

		if (checkPoints.Count == 1 && _active)
		{
			// The bot slows to 0.9 for the final checkpoint; NewRound restores it to 1.1.
			aiControl.GetComponent<ThirdPersonCharacter>().m_MoveSpeedMultiplier = .9f;
		}


		if (checkPoints.Count == 0 && _active)
		{
			// Clearing the last checkpoint ends the round.
			NewRound();
		}
	}

	private void NewRound()
	{
		aiControl.GetComponent<ThirdPersonCharacter>().m_MoveSpeedMultiplier = 1.1f;

		CameraLookAtCheck(Vector3.zero);

		currentRound++;

		PlayerPrefsHelper.SetInt("CurrentRoundForBots", currentRound);
		PlayerPrefsHelper.SetInt("PlayerCheckPoint", scorePlayer);

		if (isRoundMode)
		{
			// Ties go to the player here.
			if (scorePlayer >= scoreBot)
			{
				winsPlayer++;
			}
			else
			{
				winsBot++;
			}

			ViewWinLabel();
		}

		// The match ends after the third round or at two wins for either side; for example, 2–0
		// after round two ends early. Outside round mode wins are not counted, so only the round
		// limit applies.
		if (currentRound == 3 || winsPlayer == 2 || winsBot == 2)
		{
			Invoke("CheckFinish", 1f);
		}
		else
		{
			// currentRound was just incremented, so the finished round is reported as currentRound
			// - 1.
			Analytics.Level_End((currentRound - 1).ToString(), scorePlayer.ToString(),
				scorePlayer >= scoreBot ? "Win" : "Lose");
			Analytics.Level_Start(currentRound.ToString());

			AdsManager.instance.ShowUsualBeggar();

			playerUserControl.enabled = false;
			playerAnimator.SetFloat("Forward", 0f);

			Invoke("ViewRound", 1f);

			isMoveSlider = true;
			// The slider eases back to the centre for the next round.
			sliderValue = .5f;
		}
	}

	private void FindNewPath()
	{
		// BotMode.Non matches no case, so no new path is assigned.
		switch (botMode)
		{
			case BotMode.EazyMode: //old mode
				LongPath(nextPointToBot);
				break;
			case BotMode.RandomMode:
				RandomPath(nextPointToBot);
				break;
			case BotMode.NextToThePlayer:
				NextToThePlayer(nextPointToBot);
				break;
			case BotMode.HardMode:
				ShortPath(nextPointToBot);
				break;
		}
	}

	private void StartPath()
	{
		// Picks a random start checkpoint and routes the bot along the start path with the same
		// name.
		var startPoint = startCheckPoints[UnityEngine.Random.Range(0, startCheckPoints.Count)].name;

		for (var i = 0; i < allPaths.pathsStartCheckPoint.Count; i++)
		{
			if (allPaths.pathsStartCheckPoint[i].namePoint == startPoint)
			{
				ActiveBot(allPaths.pathsStartCheckPoint[i].path);
				return;
			}

			textScoreBot.text = "not find random name";
		}
	}

	private void ShortPath(string _name)
	{
		// Finds the table for _name and takes the first stored path whose target is still an open
		// checkpoint. LongPath runs the same search over that table in reverse order.
		for (var i = 0; i < allPaths.pathsCheckPoints.Count; i++)
		{
			if (allPaths.pathsCheckPoints[i].nameStartPoint == _name)
			{
				for (var j = 0; j < allPaths.pathsCheckPoints[i].paths.Count; j++)
				{
					for (var k = 0; k < checkPoints.Count; k++)
					{
						if (allPaths.pathsCheckPoints[i].paths[j].namePoint == checkPoints[k].name)
						{
							ActiveBot(allPaths.pathsCheckPoints[i].paths[j].path);
							return;
						}
					}
				}
			}
		}
	}

	private void LongPath(string _name)
	{
		for (var i = 0; i < allPaths.pathsCheckPoints.Count; i++)
		{
			if (allPaths.pathsCheckPoints[i].nameStartPoint == _name)
			{
				for (var j = allPaths.pathsCheckPoints[i].paths.Count - 1; j >= 0; j--)
				{
					for (var k = 0; k < checkPoints.Count; k++)
					{
						if (allPaths.pathsCheckPoints[i].paths[j].namePoint == checkPoints[k].name)
						{
							ActiveBot(allPaths.pathsCheckPoints[i].paths[j].path);
							return;
						}
					}
				}
			}
		}
	}

	private void RandomPath(string _name)
	{
		for (var i = 0; i < allPaths.pathsCheckPoints.Count; i++)
		{
			if (allPaths.pathsCheckPoints[i].nameStartPoint == _name)
			{
				// The target is drawn from the remaining checkpoints; if _name has no stored path
				// to it, no path is assigned. Callers only reach this with checkPoints non-empty.
				var randName = UnityEngine.Random.Range(0, checkPoints.Count);

				for (var j = 0; j < allPaths.pathsCheckPoints[i].paths.Count; j++)
				{
					if (allPaths.pathsCheckPoints[i].paths[j].namePoint == checkPoints[randName].name)
					{
						ActiveBot(allPaths.pathsCheckPoints[i].paths[j].path);
						return;
					}
				}
			}
		}
	}

	private void NextToThePlayer(string _name)
	{
		// With no recorded player point, the bot falls back to ShortPath.
		if (closestToThePlayer == string.Empty)
		{
			ShortPath(_name);
		}
		else
		{
			// Chooses the first open checkpoint listed in the table of the player's last point,
			// then routes the bot from _name to that checkpoint.
			for (var i = 0; i < allPaths.pathsCheckPoints.Count; i++)
			{
				if (allPaths.pathsCheckPoints[i].nameStartPoint == closestToThePlayer)
				{
					for (var j = 0; j < allPaths.pathsCheckPoints[i].paths.Count; j++)
					{
						for (var k = 0; k < checkPoints.Count; k++)
						{
							if (allPaths.pathsCheckPoints[i].paths[j].namePoint == checkPoints[k].name)
							{
								PathPointToPoint(_name, checkPoints[k].name);
								return;
							}
						}
					}
				}
			}
		}
	}

	private void PathPointToPoint(string _from, string _to)
	{
		//go new point from start
		for (var i = 0; i < allPaths.pathsCheckPoints.Count; i++)
		{
			if (allPaths.pathsCheckPoints[i].nameStartPoint == _from)
			{
				for (var j = 0; j < allPaths.pathsCheckPoints[i].paths.Count; j++)
				{
					for (var k = 0; k < checkPoints.Count; k++)
					{
						if (allPaths.pathsCheckPoints[i].paths[j].namePoint == _to)
						{
							ActiveBot(allPaths.pathsCheckPoints[i].paths[j].path);
							// Clearing the player point makes the next NextToThePlayer call use
							// ShortPath until the player reports another checkpoint.
							closestToThePlayer = string.Empty;
							return;
						}
					}
				}
			}
		}
	}

	private void ActiveBot(List<Vector3> _path)
	{
		// Resets the waypoint index and copies _path, so the bot follows this route from its first
		// vertex.
		aiControl.listPoint.Clear();
		aiControl.currentListPoint = 0;

		aiControl.listPoint = new List<Vector3>(_path);

		DrawPath(_path);
	}

	/// <summary>
	/// UI handlers only set botMode and report it; FindNewPath and ActiveWin read it later.
	/// </summary>
	public void ButtonEazyMode()
	{
		botMode = BotMode.EazyMode;

		Analytics.Menu_Choose_Duel(botMode.ToString());
	}

	public void ButtonRandomMode()
	{
		botMode = BotMode.RandomMode;

		Analytics.Menu_Choose_Duel(botMode.ToString());
	}

	public void ButtonHardMode()
	{
		botMode = BotMode.HardMode;
		Analytics.Menu_Choose_Duel(botMode.ToString());
	}

	public void ButtonNextToThePlayerdMode()
	{
		botMode = BotMode.NextToThePlayer;
		Analytics.Menu_Choose_Duel(botMode.ToString());
	}

	private void ViewBotScore()
	{
		textScoreBot.text = scoreBot.ToString();

		if (scoreBot > 0)
		{
			scoreBotTweenRotation.enabled = true;
			// The integer overload of Random.Range excludes its maximum, so the start tilt is
			// between -10 and 9 degrees.
			scoreBotTweenRotation.from = new Vector3(0f, 0f, UnityEngine.Random.Range(-10, 10));
			scoreBotTweenScale.enabled = true;
			scoreBotTweenTweenColor.enabled = true;


			scoreBotTweenRotation.ResetToBeginning();
			scoreBotTweenScale.ResetToBeginning();
			scoreBotTweenTweenColor.ResetToBeginning();
		}

		MoveSlider();
	}

	private void ViewPlayerScore()
	{
		if (scorePlayer > 0)
		{
			// When CheckpointAnimation.instance exists, the score display update is delayed by 1.5
			// seconds.
			if (CheckpointAnimation.instance == null)
			{
				ViewPlayerScoreAnimation();
			}
			else
			{
				Invoke("ViewPlayerScoreAnimation", 1.5f);
			}
		}
		else if (scorePlayer == 0)
		{
			textScorePlayer.text = scorePlayer.ToString();
		}

		MoveSlider();
	}

	private void ViewPlayerScoreAnimation()
	{
		textScorePlayer.text = scorePlayer.ToString();

		scorePlayerTweenRotation.enabled = true;
		scorePlayerTweenRotation.from = new Vector3(0f, 0f, UnityEngine.Random.Range(-10, 10));
		scorePlayerTweenScale.enabled = true;
		scorePlayerTweenTweenColor.enabled = true;


		scorePlayerTweenRotation.ResetToBeginning();
		scorePlayerTweenScale.ResetToBeginning();
		scorePlayerTweenTweenColor.ResetToBeginning();
	}

	private void MoveSlider()
	{
		if (scorePlayer == 0 && scoreBot == 0)
		{
			// With both scores at zero the slider snaps to 0.5; this also avoids dividing by zero
			// below.
			sliderPlayer.value = .5f;
		}
		else
		{
			if (!isRoundMode)
			{
				// The slider shows the player's share of points. Outside round mode, 21 per
				// completed round is added to the total: in round 1 with scores 6 and 4, that
				// gives 6/31 ≈ 0.19, against 0.6 in round mode.
				sliderValue = (float) scorePlayer / (scorePlayer + scoreBot + 21 * currentRound);
			}
			else
			{
				sliderValue = (float) scorePlayer / (scorePlayer + scoreBot);
			}

			isMoveSlider = true;
		}
	}

	private void ViewRound()
	{
		// counter is the countdown step, from 0 to 5. Step 0 freezes the player; in round 0 it
		// skips the result banner, and in later rounds it shows the previous round's result from
		// scores that are reset only at step 5.
		if (counter == 0)
		{
			playerUserControl.enabled = false;
			playerAnimator.SetFloat("Forward", 0f);

			if (currentRound == 0)
			{
				counter++;
				Invoke("ViewRound", 1f);
			}
			else
			{
				if (scorePlayer >= scoreBot)
				{
					textRound.text = Localizator.Localize("[round_victory]");
					textRound2.text = Localizator.Localize("[round_victory]");
				}
				else
				{
					textRound.text = Localizator.Localize("[round_loss]");
					textRound2.text = Localizator.Localize("[round_loss]");
				}

				textRound.color = Color.white;

				textRound2TweenAlpha.ResetToBeginning();
				textRound2TweenAlpha.enabled = true;

				textRound2TweenScale.ResetToBeginning();
				textRound2TweenScale.enabled = true;

				counter++;
				Invoke("ViewRound", 2f);
			}
		}
		else if (counter == 1)
		{
			if (currentRound == 0)
			{
				// Inserts round number 1 into the localized first-round title.
				textRound.text = string.Format(Localizator.Localize("[parkour_4]"), 1);
				textRound2.text = string.Format(Localizator.Localize("[parkour_4]"), 1);
			}
			else if (currentRound < 2)
			{
				textRound.text = Localizator.Localize("[ps_nextround]");
				textRound2.text = Localizator.Localize("[ps_nextround]");
			}
			else if (currentRound == 2)
			{
				textRound.text = Localizator.Localize("[ps_finround]");
				textRound2.text = Localizator.Localize("[ps_finround]");
			}

			textRound2TweenAlpha.ResetToBeginning();
			textRound2TweenAlpha.enabled = true;

			textRound2TweenScale.ResetToBeginning();
			textRound2TweenScale.enabled = true;

			counter++;
			Invoke("ViewRound", 2f);
		}
		else if (counter < 5)
		{
			// Steps 2, 3 and 4 display 3, 2 and 1 (5 - counter).
			if (currentRound == 0 && counter == 2)
			{
				CameraLookAtCheck(Vector3.zero);
			}

			textRound.text = (5 - counter).ToString();
			textRound2.text = (5 - counter).ToString();

			textRound2TweenAlpha.ResetToBeginning();
			textRound2TweenAlpha.enabled = true;

			textRound2TweenScale.ResetToBeginning();
			textRound2TweenScale.enabled = true;

			counter++;
			Invoke("ViewRound", 1f);
		}
		else if (counter == 5)
		{
			// Step 5 releases the player, spawns checkpoints, gives the bot a path and resets
			// counter for the next round.
			playerUserControl.enabled = true;

			if (currentRound == 0)
			{
				// CounterFinished is raised only when the first round starts.
				CounterFinished();
			}

			textRound.text = Localizator.Localize("[goracing]");
			textRound2.text = Localizator.Localize("[goracing]");

			textRoundTweenAlpha.ResetToBeginning();
			textRoundTweenAlpha.enabled = true;

			textRound2TweenAlpha.ResetToBeginning();
			textRound2TweenAlpha.enabled = true;

			textRound2TweenScale.ResetToBeginning();
			textRound2TweenScale.enabled = true;

			// Checkpoints are created before path selection because every path search matches
			// against checkPoints.
			CreateCheckpoints(currentRound);
			
			
			//start game choice path
			
			if (currentRound == 0)
			{
				// Round 0 starts from a random start point; later rounds continue from
				// nextPointToBot, the last reported checkpoint.
				StartPath();
			}
			else
			{
				FindNewPath();
			}

			// Scores reset after the path is set; this round's totals were already used by
			// NewRound and the result banner.
			scorePlayer = 0;
			scoreBot = 0;

			ViewPlayerScore();
			ViewBotScore();

			counter = 0;
		}
	}

	private void ViewWinLabel() //for mulptyply rounds 
	{
		// One star is lit per win; the match ends at two wins, so each side has two stars.
		if (winsBot == 1)
		{
			starBotBack1.GetComponentInChildren<TweenAlphaCanvas>().enabled = true;
			starBotBack1.GetComponentInChildren<TweenScale>().enabled = true;
			starBotBack1.color = Color.red;
		}
		else if (winsBot == 2)
		{
			starBotBack2.GetComponentInChildren<TweenAlphaCanvas>().enabled = true;
			starBotBack2.GetComponentInChildren<TweenScale>().enabled = true;
			starBotBack2.color = Color.red;
		}

		if (winsPlayer == 1)
		{
			starPlayerBack1.GetComponentInChildren<TweenAlphaCanvas>().enabled = true;
			starPlayerBack1.GetComponentInChildren<TweenScale>().enabled = true;
			starPlayerBack1.color = Color.blue;
		}
		else if (winsPlayer == 2)
		{
			starPlayerBack2.GetComponentInChildren<TweenAlphaCanvas>().enabled = true;
			starPlayerBack2.GetComponentInChildren<TweenScale>().enabled = true;
			starPlayerBack2.color = Color.blue;
		}
	}

	private void DrawPath(List<Vector3> _drawPath)
	{
	}


	public void ButtonJson1()
	{
		int locationType = PlayerPrefsHelper.GetInt("ChosenLocation");
		// Locations 0 and 1 map to path files; any other value keeps the current fileName.
		switch (locationType)
		{
			case 0:
				fileName = "BotPaths_0_8.json";
				break;
			case 1:
				fileName = "BotPaths_1_9.json";
				break;
		}
		
		JsonPars();
	}

	public void ButtonJson2()
	{
		// Loads another file and spawns a checkpoint for every start path at once, rather than a
		// 21-entry block per round.
		fileName = "mytestsave2.json";

		ReadJSON();


		for (var i = 0; i < allPaths.pathsStartCheckPoint.Count; i++)
		{
			checkPoints.Add(Instantiate(FREERUN_GAME.instance.checkPointBotPrefab,
				allPaths.pathsStartCheckPoint[i].path[allPaths.pathsStartCheckPoint[i].path.Count - 1],
				Quaternion.identity).gameObject);

			checkPoints[i].name = allPaths.pathsStartCheckPoint[i].namePoint;
		}

		//copy start CheckPoints
		checkPointsNew = new List<GameObject>(checkPoints);

		bot.transform.position = allPaths.pathsStartCheckPoint[0].path[0] + Vector3.up;
		aiControl.listPoint.Add(allPaths.pathsStartCheckPoint[0].path[0]);
	}

	public void ButtonRoundModeTrue()
	{
		isRoundMode = true;
	}

	public void ButtonRoundModeFalse()
	{
		isRoundMode = false;
	}

	private void JsonPars()
	{
		ReadJSON();

		// Places the bot one unit above the first vertex of the first start path and queues that
		// vertex as its first waypoint.
		bot.transform.position = allPaths.pathsStartCheckPoint[0].path[0] + Vector3.up;
		aiControl.listPoint.Add(allPaths.pathsStartCheckPoint[0].path[0]);
	}

	private void CheckFinish()
	{
		textRound.color = Color.white;

		// In round mode a result is shown only when one side has two wins.
		if (isRoundMode)
		{
			if (winsPlayer == 2)
			{
				// The win or loss screen follows three seconds after the banner.
				Invoke("ActiveWin", 3f);

				textRound.text = Localizator.Localize("[youWin]");
				textRound2.text = Localizator.Localize("[youWin]");
				textRound2.color = Color.green;

				// Sets the main camera to its Wait state with waitIdle at zero once the match
				// result is shown.
				GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraController>().state = CameraController.CameraState.Wait;
				GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraController>().waitIdle = 0;
			}
			else if (winsBot == 2)
			{
				Invoke("ActiveLose", 3f);

				textRound.text = Localizator.Localize("[youlosegame]");
				textRound2.text = Localizator.Localize("[youlosegame]");
				textRound2.color = Color.red;

				GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraController>().state = CameraController.CameraState.Wait;
				GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraController>().waitIdle = 0;
			}
		}
		else
		{
			// Outside round mode the comparison is strict, so a tie counts as a loss, unlike
			// NewRound where a tie wins the round.
			if (scorePlayer > scoreBot)
			{
				Invoke("ActiveWin", 3f);

				textRound.text = Localizator.Localize("[youWin]");
				textRound2.text = Localizator.Localize("[youWin]");
				textRound2.color = Color.green;

				GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraController>().state = CameraController.CameraState.Wait;
				GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraController>().waitIdle = 0;
			}
			else
			{
				Invoke("ActiveLose", 3f);

				textRound.text = Localizator.Localize("[youlosegame]");
				textRound2.text = Localizator.Localize("[youlosegame]");
				textRound2.color = Color.red;
				
				GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraController>().state = CameraController.CameraState.Wait;
				GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraController>().waitIdle = 0;
			}
		}

		textRound2TweenAlpha.ResetToBeginning();
		textRound2TweenAlpha.enabled = true;

		textRound2TweenScale.ResetToBeginning();
		textRound2TweenScale.enabled = true;
	}


	private void ActiveLose()
	{
		playerUserControl.enabled = false;
		playerAnimator.SetFloat("Forward", 0f);

		FREERUN_GAME.instance.Lose();
	}

	private void ActiveWin()
	{
		playerUserControl.enabled = false;
		playerAnimator.SetFloat("Forward", 0f);

		// The reward added to FR_ScoreGlobal grows with the mode: 1000, 5000, 10000 or 20000; Non
		// adds nothing.
		switch (botMode)
		{
			case BotMode.EazyMode:
				PlayerPrefsHelper.SetFloat("FR_ScoreGlobal", PlayerPrefsHelper.GetFloat("FR_ScoreGlobal") + 1000);
				break;
			case BotMode.RandomMode:
				PlayerPrefsHelper.SetFloat("FR_ScoreGlobal", PlayerPrefsHelper.GetFloat("FR_ScoreGlobal") + 5000);
				break;
			case BotMode.NextToThePlayer:
				PlayerPrefsHelper.SetFloat("FR_ScoreGlobal", PlayerPrefsHelper.GetFloat("FR_ScoreGlobal") + 10000);
				break;
			case BotMode.HardMode:
				PlayerPrefsHelper.SetFloat("FR_ScoreGlobal", PlayerPrefsHelper.GetFloat("FR_ScoreGlobal") + 20000);
				break;
		}

		FREERUN_GAME.instance.Win();
	}

	public static BotGameControl instance;

	[Header("Labels")] public Text textScoreBot;
	public Text textScorePlayer;
	public Text textRound;
	public Text textRound2;
	public Text textAllPoints;

	[Header("Tweens")] public TweenColorCanvas checkpointsTweenColor;

	private TweenScale checkpointsTextTweenScale;
	private TweenRotation scorePlayerTweenRotation;
	private TweenRotation scoreBotTweenRotation;
	private TweenColorCanvas scorePlayerTweenTweenColor;
	private TweenColorCanvas scoreBotTweenTweenColor;
	private TweenScale scorePlayerTweenScale;
	private TweenScale scoreBotTweenScale;
	private TweenAlphaCanvas textRoundTweenAlpha;
	private TweenAlphaCanvas textRound2TweenAlpha;
	private TweenScale textRound2TweenScale;

	[Header("Stars")] public Image starBotBack1;
	public Image starBotBack2;
	public Image starPlayerBack1;
	public Image starPlayerBack2;

	[Header("Sliders")] public Slider sliderPlayer;

	private int scoreBot;
	private int scorePlayer;
	/// <summary>
	/// Counts completed rounds and selects each round's 21-entry block of start paths.
	/// </summary>
	private int currentRound;

	private GameObject bot;


	public enum BotMode
	{
		Non,
		EazyMode,
		RandomMode,
		HardMode,
		NextToThePlayer
	}

	[SerializeField] private GameObject pointsInScene;

	/// <summary>
	/// Name of the player's last checkpoint, or empty once NextToThePlayer has used it.
	/// </summary>
	[SerializeField] private string closestToThePlayer;

	public ThirdPersonAIControl aiControl;


	public BotMode botMode; //main bot mode

	[Header("View point")] public Transform viewPoint;


	public delegate void ViewBotEvent(Transform _trasformBot, bool _isBot);

	/// <summary>
	/// Events start with an empty delegate, so raising them without subscribers does not throw.
	/// </summary>
	public static event ViewBotEvent ViewBotCheck = delegate { };


	public delegate void CameraLookAtEvent(Vector3 _point);

	public static event CameraLookAtEvent CameraLookAtCheck = delegate { };

	public delegate void CheckpointEvent();

	public static event CheckpointEvent CheckpointCheck = delegate { };


	public static event CheckpointEvent CounterFinished = delegate { };

	private string dataAsJson;
	private AllPaths allPaths;
	private string fileName;

	[Header("Checkpoints")] 	[SerializeField]
	private List<GameObject> checkPoints = new List<GameObject>();

	/// <summary>
	/// All checkpoint objects of the current round, kept so the next round can destroy them.
	/// </summary>
	[SerializeField] private List<GameObject> checkPointsNew = new List<GameObject>();


	[SerializeField] private List<GameObject> startCheckPoints = new List<GameObject>();


	public bool isRoundMode;
	/// <summary>
	/// Last checkpoint reported by NewWayPoint; the bot's next path starts from it.
	/// </summary>
	private string nextPointToBot;
	private int winsBot;
	private int winsPlayer;
	/// <summary>
	/// Target value for the slider easing in Update, active while isMoveSlider is true.
	/// </summary>
	private float sliderValue;
	private bool isMoveSlider;

	public delegate void InstantiateEvent(Transform _transform);

	public static event InstantiateEvent InstantiateBot = delegate { };

	private List<GameObject> listViewPoint = new List<GameObject>();

	/// <summary>
	/// Current ViewRound step, from 0 to 5; reset to 0 after each countdown.
	/// </summary>
	private int counter;

	private ThirdPersonUserControl playerUserControl;
	private Animator playerAnimator;
	private Animator botAnimator;
}
