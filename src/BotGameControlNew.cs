/*
 * Runs a checkpoint race between the player and a spawned AI bot over up to three rounds. Start
 * picks and spawns a bot, then loads precomputed paths from a JSON file in StreamingAssets.
 * ViewRound then runs a timed countdown through chained Invoke calls before it places the round's
 * 21 checkpoints and sends the bot down its first path. Each NewPointToBot.NewWayPoint event goes
 * to NewCheckpoint, which removes that checkpoint, updates scores and picks the bot's next path by
 * botMode. When no checkpoints remain, NewRound tallies the round and either restarts the
 * countdown or schedules CheckFinish, which awards score and calls Win or Lose.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.UI;
using System.IO;
using UnityEngine.SocialPlatforms;
using Heyzap;


public class BotGameControlNew : MonoBehaviour {


    /// <summary>
    /// Assigned in Init, which runs from Start, so code reading it during Awake sees no instance
    /// from this object yet.
    /// </summary>
    public static BotGameControlNew instance;

    #region EVENTS
    public delegate void ViewBotEvent(Transform _trasformBot, bool _isBot);
    /// <summary>
    /// Each event starts with an empty delegate, so it can be raised without a null check even with
    /// no subscribers.
    /// </summary>
    public static event ViewBotEvent ViewBotCheck = delegate { };
    public delegate void CameraLookAtEvent(Vector3 _point);
    public static event CameraLookAtEvent CameraLookAtCheck = delegate { };
    public delegate void CheckpointEvent();
    public static event CheckpointEvent CheckpointCheck = delegate { };
    public static event CheckpointEvent CounterFinished = delegate { };
    public delegate void InstantiateEvent(Transform _transform);
    public static event InstantiateEvent InstantiateBot = delegate { };
    #endregion

    public enum BotMode
    {
        Non,
        EazyMode,
        RandomMode,
        HardMode,
        NextToThePlayer
    }

    /// <summary>
    /// Checkpoints reached this round by each side. They are reset to 0 at the end of every
    /// countdown. currentRound counts finished rounds, starting at 0.
    /// </summary>
    int scoreBot = 0;
    int scorePlayer = 0;
    int currentRound = 0;

    private GameObject bot;
    /// <summary>
    /// Checkpoints still to be reached this round. Entries are removed by name as they are hit, and
    /// the bot's path choices only target names still in this list.
    /// </summary>
    [HeaderAttribute("Checkpoints")]
    [SerializeField]
    private List<GameObject> checkPoints = new List<GameObject>();
    /// <summary>
    /// All checkpoint objects spawned for the current round. Unlike checkPoints, nothing is removed
    /// from it, so CreateCheckpoints can destroy them all when the next round spawns.
    /// </summary>
    [SerializeField]
    private List<GameObject> checkPointsNew = new List<GameObject>();
    /// <summary>
    /// Candidate starting checkpoints. StartPath picks one at random and matches its name against
    /// pathsStartCheckPoint.
    /// </summary>
    [SerializeField]
    private List<GameObject> startCheckPoints = new List<GameObject>();


    private List<GameObject> listViewPoint = new List<GameObject>();
    /// <summary>
    /// Falls back to NavmeshServant in SetPoints when left empty in the inspector, and is hidden in
    /// Init.
    /// </summary>
    [SerializeField]
    private GameObject pointsInScene;

    /// <summary>
    /// Set only in NextToThePlayer mode, to the last checkpoint the player reached. NextToThePlayer
    /// clears it after routing the bot, so the next choice falls back to ShortPath.
    /// </summary>
    [SerializeField]
    private string closestToThePlayer;

    public ThirdPersonAIControl aiControl;

    public BotMode botMode = BotMode.Non;

    [HeaderAttribute("View point")]
    public Transform viewPoint;



    private string dataAsJson;
    private FindingAllPaths.AllPaths allPaths;
    private string fileName;
    /// <summary>
    /// Chooses how the match is decided in NewRound and CheckFinish: best of three rounds when
    /// true, raw checkpoint score when false.
    /// </summary>
    public bool isRoundMode = false;
    private string nextPointToBot;

    /// <summary>
    /// Rounds won by each side. Two wins ends the match early.
    /// </summary>
    int winsBot = 0;
    int winsPlayer = 0;

    private float sliderValue = 0;
    private bool isMoveSlider = false;
    /// <summary>
    /// Step of the ViewRound countdown. It runs from 0 to 5 and is reset to 0 once the round
    /// starts.
    /// </summary>
    private int counter = 0;

    private ThirdPersonUserControl playerUserControl;
    private Animator playerAnimator;
    private Animator botAnimator;

    /// <summary>
    /// Subscription follows the enabled state, so a disabled controller ignores checkpoint events.
    /// </summary>
    private void OnEnable()
    {
        Subscribe();
    }

    private void OnDisable()
    {
        UnSubscribe();
    }

    void Subscribe()
    {
        NewPointToBot.NewWayPoint += NewCheckpoint;
    }

    void UnSubscribe()
    {
        NewPointToBot.NewWayPoint -= NewCheckpoint;
    }

    void Awake()
    {
    }

    void Start()
    {
        // SetPoints must come first: Init hides pointsInScene, and the first countdown later calls
        // StartPath, which reads startCheckPoints.
        SetPoints();
        Init();
    }



    /// <summary>
    /// Picks a bot prefab index, reusing the stored "RandomBot" index when present. Three index and
    /// ChosenCharacter pairings are rejected (0 with 0, 1 with 1, 2 with 4); &amp;&amp; binds
    /// tighter than ||, so each line is one pair. On a rejection, a fresh index drawn from all
    /// prefabs is stored and the method recurses, so the same index can come up again. On
    /// acceptance, it spawns the bot at a fixed position, caches its components, loads the path
    /// file and raises both events with the bot's transform.
    /// </summary>
    void RandomBot()
    {
        int rand = 0;
        if (PlayerPrefsHelper.HasKey("RandomBot"))
            rand = PlayerPrefsHelper.GetInt("RandomBot", 0);
        else
            rand = Random.Range(0, FREERUN_GAME.instance.botPrefab.Count);

        if (rand == 0 && PlayerPrefsHelper.GetInt("ChosenCharacter", 0) == 0 ||
            rand == 1 && PlayerPrefsHelper.GetInt("ChosenCharacter", 0) == 1 ||
            rand == 2 && PlayerPrefsHelper.GetInt("ChosenCharacter", 0) == 4)
        {
            PlayerPrefsHelper.SetInt("RandomBot", Random.Range(0, FREERUN_GAME.instance.botPrefab.Count));
            RandomBot();
        }
        else
        {
            bot = Instantiate(FREERUN_GAME.instance.botPrefab[rand], new Vector3(24, 2.3f, -90), Quaternion.identity);
            aiControl = bot.GetComponent<ThirdPersonAIControl>();
            botAnimator = bot.GetComponent<Animator>();
            ButtonJson1();
            ViewBotCheck(bot.transform, true);
            PlayerPrefsHelper.SetInt("RandomBot", rand);
            InstantiateBot(bot.transform);
        }
    }

    void ActivatedGreetingAnim(bool _isGreeting)
    {
        botAnimator.SetBool("Greeting", _isGreeting);
        botAnimator.SetInteger("RandomGreeting",
            Random.Range(0, 4));
        botAnimator.SetBool("Male", true);
    }

    void Init()
    {
        instance = this;

        // The bot is spawned and the paths are loaded before anything else, because the countdown
        // started below ends by sending aiControl along a path.
        RandomBot();

        // Both stored values are reset to 0 at the start of each match. NewRound keeps them
        // updated after every round.
        PlayerPrefsHelper.SetInt("CurrentRoundForBots", 0);
        PlayerPrefsHelper.SetInt("PlayerCheckPoint", 0);
        // The player components fetched below are in place by the time ViewRound first runs one
        // second later.
        Invoke("ViewRound", 1);
        pointsInScene.SetActive(false);
        isRoundMode = true;
        playerUserControl = GameObject.FindGameObjectWithTag("Player").GetComponent<ThirdPersonUserControl>();
        playerAnimator = GameObject.FindGameObjectWithTag("Player").GetComponent<Animator>();
    }

    void SetPoints()
    {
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
        
        // Needs at least one entry in the inspector list. A missing or destroyed first entry
        // replaces the whole list with NavmeshServant's start checkpoints.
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

    void ReadJSON()
    {
        string filePath = Path.Combine(Application.streamingAssetsPath, fileName);
        if (filePath.Contains("://"))
        {
            WWW www = new WWW(filePath);
            while (!www.isDone) { }
            dataAsJson = www.text;
        }
        else
        {
            using (StreamReader reader = File.OpenText(filePath))
            {
                dataAsJson = reader.ReadToEnd();
            }
        }
        allPaths = JsonUtility.FromJson<FindingAllPaths.AllPaths>(dataAsJson);
    }

    void CreateCheckpoints(int _round)
    {
        checkPoints.Clear();
        // Round r uses entries 21r through 21r+20 of pathsStartCheckPoint. For example, round 1
        // uses 21 to 41, and round 3 would need at least 84 entries.
        for (int i = 21 * _round; i < 21 + 21 * _round; i++)
        {
            // Each checkpoint sits at the last point of its start path. It takes the path's name
            // so path lookups can match it by name.
            checkPoints.Add(Instantiate(FREERUN_GAME.instance.checkPointBotPrefab,
                allPaths.pathsStartCheckPoint[i].path[allPaths.pathsStartCheckPoint[i].path.Count - 1],
                Quaternion.identity).gameObject);
            checkPoints[i - 21 * _round].name = allPaths.pathsStartCheckPoint[i].namePoint;

            // Destroys the previous round's object at the same offset, which assumes the old list
            // also held 21 objects. On round 0 the list is empty unless the inspector filled it.
            if (checkPointsNew.Count != 0)
            {
                Destroy(checkPointsNew[i - 21 * _round]);
            }
        }
        // A copy is taken, so later RemoveAt calls on checkPoints leave this record of spawned
        // objects intact.
        checkPointsNew = new List<GameObject>(checkPoints);
    }

    /// <summary>
    /// _active true means _pers reached the checkpoint: that side scores and, for the bot, a new
    /// path is chosen by mode. With _active false, only an "Enemy" event does anything: it
    /// re-routes the bot with ShortPath and scores nothing. In both cases the named checkpoint is
    /// first removed from the remaining list.
    /// </summary>
    void NewCheckpoint(string _pers, string _namePoint, bool _active)
    {
        nextPointToBot = _namePoint;

        for (int i = 0; i < checkPoints.Count; i++)
        {
            if (checkPoints[i].name == nextPointToBot)
                checkPoints.RemoveAt(i);
        }

        if (_active)
        {
            if (_pers == "Player")
            {
                if (botMode == BotMode.NextToThePlayer)
                    closestToThePlayer = nextPointToBot;
                

                CheckpointCheck();
                scorePlayer++;
            }
            else if (_pers == "Enemy")
            {
                scoreBot++;
                if (checkPoints.Count > 0)
                    FindNewPath();
            }
        }
        else if (_pers == "Enemy")
        {
            if (checkPoints.Count > 0)
                ShortPath(nextPointToBot);
        }

        // With one checkpoint left, the bot slows to 0.9. NewRound sets it back to 1.1.
        if (checkPoints.Count == 1 && _active == true)
        {
            aiControl.GetComponent<ThirdPersonCharacter>().m_MoveSpeedMultiplier = .9f;
        }
        // Only a reached checkpoint can end the round. An inactive event that empties the list
        // does not call NewRound.
        if (checkPoints.Count == 0 && _active == true)
        {
            NewRound();
        }
    }

    void NewRound()
    {
        // Restores the bot's speed after the 0.9 slowdown used for the last checkpoint.
        aiControl.GetComponent<ThirdPersonCharacter>().m_MoveSpeedMultiplier = 1.1f;
        CameraLookAtCheck(Vector3.zero);
        currentRound++;
        PlayerPrefsHelper.SetInt("CurrentRoundForBots", currentRound);
        PlayerPrefsHelper.SetInt("PlayerCheckPoint", scorePlayer);

        if (isRoundMode == true)
        {
            // A tied round counts as a player win. For example, 10 to 10 gives winsPlayer one
            // more.
            if (scorePlayer >= scoreBot)
                winsPlayer++;
            else
                winsBot++;
        }

        // The match ends after three rounds or as soon as either side has two wins. Otherwise the
        // player is frozen and the countdown runs again.
        if (currentRound == 3 || winsPlayer == 2 || winsBot == 2)
        {
            Invoke("CheckFinish", 1);
        }
        else
        {
            playerUserControl.enabled = false;
            playerAnimator.SetFloat("Forward", 0);
            Invoke("ViewRound", 1);
            isMoveSlider = true;
            sliderValue = 0.5f;
        }
    }

    void FindNewPath()
    {
        // BotMode.Non matches no case, so in that mode the bot gets no new path and keeps its last
        // one.
        switch (botMode)
        {
            case BotMode.EazyMode:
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

    void StartPath()
    {
        // Random.Range with ints excludes the upper bound, so any start checkpoint can be picked.
        // If no path name matches, the bot's waypoints stay as they are.
        string from = startCheckPoints[Random.Range(0, startCheckPoints.Count)].name;
        for (int i = 0; i < allPaths.pathsStartCheckPoint.Count; i++)
        {
            if (allPaths.pathsStartCheckPoint[i].namePoint == from)
            {
                ActiveBot(allPaths.pathsStartCheckPoint[i].path);
                return;
            }
        }
    }

    /// <summary>
    /// Scans the stored paths leaving _name in list order and takes the first one that ends at a
    /// checkpoint still remaining. LongPath scans the same list from the end, so both depend on how
    /// paths are ordered in the JSON.
    /// </summary>
    void ShortPath(string _name)
    {
        for (int i = 0; i < allPaths.pathsCheckPoints.Count; i++)
        {
            if (allPaths.pathsCheckPoints[i].nameStartPoint == _name)
            {
                for (int j = 0; j < allPaths.pathsCheckPoints[i].paths.Count; j++)
                {
                    for (int k = 0; k < checkPoints.Count; k++)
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

    void LongPath(string _name)
    {
        float start = Time.timeSinceLevelLoad;
        for (int i = 0; i < allPaths.pathsCheckPoints.Count; i++)
        {
            if (allPaths.pathsCheckPoints[i].nameStartPoint == _name)
            {
                for (int j = allPaths.pathsCheckPoints[i].paths.Count - 1; j >= 0 ; j--)
                {
                    for (int k = 0; k < checkPoints.Count; k++)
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

    /// <summary>
    /// Picks one remaining checkpoint at random and routes to it only if a path from _name to it
    /// exists. Otherwise the bot keeps its current path. Callers check that checkPoints is
    /// non-empty first.
    /// </summary>
    void RandomPath(string _name)
    {
        float start = Time.timeSinceLevelLoad;
        for (int i = 0; i < allPaths.pathsCheckPoints.Count; i++)
        {
            if (allPaths.pathsCheckPoints[i].nameStartPoint == _name)
            {
                int rand = Random.Range(0, checkPoints.Count);
                for (int j = 0; j < allPaths.pathsCheckPoints[i].paths.Count; j++)
                {
                    if (allPaths.pathsCheckPoints[i].paths[j].namePoint == checkPoints[rand].name)
                    {
                        ActiveBot(allPaths.pathsCheckPoints[i].paths[j].path);
                        return;
                    }
                }
                
            }
        }
    }

    /// <summary>
    /// Takes the first listed path leaving the player's last checkpoint that ends at a remaining
    /// checkpoint. That endpoint becomes the target, and PathPointToPoint then routes the bot from
    /// its own checkpoint _name to it.
    /// </summary>
    void NextToThePlayer(string _name)
    {
        if (closestToThePlayer == string.Empty)
        {
            ShortPath(_name);
        }
        else
        {
            for (int i = 0; i < allPaths.pathsCheckPoints.Count; i++)
            {
                if (allPaths.pathsCheckPoints[i].nameStartPoint == closestToThePlayer)
                {
                    for (int j = 0; j < allPaths.pathsCheckPoints[i].paths.Count; j++)
                    {
                        for (int k = 0; k < checkPoints.Count; k++)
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

    /// <summary>
    /// Finds the stored path from _from to _to and hands it to the bot. It then clears
    /// closestToThePlayer, so the next NextToThePlayer choice uses ShortPath until the player
    /// reaches another checkpoint.
    /// </summary>
    void PathPointToPoint(string _from, string _to)
    {
        for (int i = 0; i < allPaths.pathsCheckPoints.Count; i++)
        {
            if (allPaths.pathsCheckPoints[i].nameStartPoint == _from)
            {
                for (int j = 0; j < allPaths.pathsCheckPoints[i].paths.Count; j++)
                {
                    for (int k = 0; k < checkPoints.Count; k++)
                    {
                        if (allPaths.pathsCheckPoints[i].paths[j].namePoint == _to)
                        {
                            ActiveBot(allPaths.pathsCheckPoints[i].paths[j].path);
                            closestToThePlayer = string.Empty;
                            return;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Restarts the bot on _path from its first point. The bot gets a copy, so its later changes to
    /// listPoint leave the path data in allPaths untouched.
    /// </summary>
    void ActiveBot(List<Vector3> _path)
    {
        aiControl.listPoint.Clear();
        aiControl.currentListPoint = 0;
        aiControl.listPoint = new List<Vector3>(_path);

        DrawPath(_path);
    }

    /// <summary>
    /// The mode set by these UI hooks is read at every path choice and again in ActiveWin to size
    /// the score bonus.
    /// </summary>
    public void ButtonEazyMode()
    {
        botMode = BotMode.EazyMode;
    }

    public void ButtonRandomMode()
    {
        botMode = BotMode.RandomMode;
    }

    public void ButtonHardMode()
    {
        botMode = BotMode.HardMode;
    }

    public void ButtonNextToThePlayerdMode()
    {
        botMode = BotMode.NextToThePlayer;
    }

    /// <summary>
    /// A countdown driven by counter, with each step scheduling the next through Invoke. In round 0
    /// the delays are 1, 2, 1, 1 and 1 seconds, so step 5 runs 6 s after step 0. In later rounds
    /// the first delay is 2, making 7 s. The camera reset at step 2 happens only in round 0,
    /// because NewRound already resets it for later rounds.
    /// </summary>
    void ViewRound()
    {
        if (counter == 0)
        {
            playerUserControl.enabled = false;
            playerAnimator.SetFloat("Forward", 0);

            if (currentRound == 0)
            {
                counter++;
                Invoke("ViewRound", 1);
            }
            else
            {
                counter++;
                Invoke("ViewRound", 2);
            }
        }
        else if (counter == 1)
        {
            counter++;
            Invoke("ViewRound", 2);
        }
        else if (counter < 5)
        {
            if (currentRound == 0 && counter == 2)
            {
                CameraLookAtCheck(Vector3.zero);
            }
            counter++;
            Invoke("ViewRound", 1);
        }
        else if (counter == 5)
        {
            // Step 5 starts the round: it returns control to the player, spawns the round's
            // checkpoints, and sends the bot off from a random start (first round) or from its
            // current checkpoint by mode. Scores are zeroed only after that.
            playerUserControl.enabled = true;
            if (currentRound == 0)
                CounterFinished();
            CreateCheckpoints(currentRound);
            if (currentRound == 0)
                StartPath();
            else
                FindNewPath();
            scorePlayer = 0;
            scoreBot = 0;
            counter = 0;
        }
    }

    void DrawPath(List<Vector3> _drawPath)
    {
    }

    public void ButtonJson1()
    {
        // Only locations 0 and 1 map to a path file. Any other value leaves fileName unchanged
        // before it is read.
        int location = PlayerPrefsHelper.GetInt("ChosenLocation", 0);
        switch (location)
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

    /// <summary>
    /// Loads a different path file and spawns a checkpoint for every start path at once, instead of
    /// 21 per round. It appends to checkPoints without clearing it first.
    /// </summary>
    public void ButtonJson2()
    {
        fileName = "mytestsave2.json";
        ReadJSON();
        for (int i = 0; i < allPaths.pathsStartCheckPoint.Count; i++)
        {
            checkPoints.Add(Instantiate(FREERUN_GAME.instance.checkPointBotPrefab,
                allPaths.pathsStartCheckPoint[i].path[allPaths.pathsStartCheckPoint[i].path.Count - 1], 
                Quaternion.identity).gameObject);
            checkPoints[i].name = allPaths.pathsStartCheckPoint[i].namePoint;
        }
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

    void JsonPars()
    {
        ReadJSON();
        // Puts the bot one unit above the first start path's first point and seeds that point as
        // its waypoint, so it has a target before the countdown ends.
        bot.transform.position = allPaths.pathsStartCheckPoint[0].path[0] + Vector3.up;
        aiControl.listPoint.Add(allPaths.pathsStartCheckPoint[0].path[0]);
    }

    /// <summary>
    /// In round mode, the result comes from wins. If round mode stays on for the whole match, three
    /// rounds always leave one side with two, so one branch runs. Otherwise the last round's scores
    /// decide, and a tie is a loss because the comparison is strict. In every branch the camera is
    /// put into Wait and the result follows 3 s later.
    /// </summary>
    void CheckFinish()
    {
        if (isRoundMode)
        {
            if (winsPlayer == 2)
            {
                Invoke("ActiveWin", 3);
                GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraController>().state = CameraController.CameraState.Wait;
                GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraController>().waitIdle = 0;
            }
            else if (winsBot == 2)
            {
                Invoke("ActiveLose", 3);
                GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraController>().state = CameraController.CameraState.Wait;
                GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraController>().waitIdle = 0;
            }
        }
        else
        {
            if (scorePlayer > scoreBot)
            {
                Invoke("ActiveWin", 3);
                GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraController>().state = CameraController.CameraState.Wait;
                GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraController>().waitIdle = 0;
            }
            else
            {
                Invoke("ActiveLose", 3);
                GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraController>().state = CameraController.CameraState.Wait;
                GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraController>().waitIdle = 0;
            }
        }
    }

    void ActiveLose()
    {
        playerUserControl.enabled = false;
        playerAnimator.SetFloat("Forward", 0);
        FREERUN_GAME.instance.Lose();
    }

    void ActiveWin()
    {
        playerUserControl.enabled = false;
        playerAnimator.SetFloat("Forward", 0);
        // The bonus added to the stored global score grows with difficulty: 1000, 5000, 10000 or
        // 20000. BotMode.Non adds nothing.
        switch (botMode)
        {
            case BotMode.EazyMode:
                PlayerPrefsHelper.SetFloat("FR_ScoreGlobal", PlayerPrefsHelper.GetFloat("FR_ScoreGlobal", 0) + 1000);
                break;

            case BotMode.RandomMode:
                PlayerPrefsHelper.SetFloat("FR_ScoreGlobal", PlayerPrefsHelper.GetFloat("FR_ScoreGlobal", 0) + 5000);
                break;

            case BotMode.NextToThePlayer:
                PlayerPrefsHelper.SetFloat("FR_ScoreGlobal", PlayerPrefsHelper.GetFloat("FR_ScoreGlobal", 0) + 10000);
                break;

            case BotMode.HardMode:
                PlayerPrefsHelper.SetFloat("FR_ScoreGlobal", PlayerPrefsHelper.GetFloat("FR_ScoreGlobal", 0) + 20000);
                break;
        }
        FREERUN_GAME.instance.Win();
    }
}
