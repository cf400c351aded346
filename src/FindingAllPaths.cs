/*
 * Precomputes navigation routes with a NavMeshAgent and stores them in AllPaths as lists of corner
 * points, then serializes them to JSON or XML and can replay one route on a test bot. Inspector
 * flags, checked in FixedUpdate, start each action. A search runs as a state machine over several
 * physics ticks. FindPath calls SetDestination until WritePath sets isFind, and the next tick
 * copies the buffered route into the active list and moves to the next checkpoint. When the agent
 * only reaches part of the way, the component raises FindAlternativePathCheck and gathers
 * candidate detours from IntermediatePoint callbacks. After a wait, it routes through the shortest
 * detour instead.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.AI;

public class FindingAllPaths : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the most recently awakened instance.
    /// </summary>
    public static FindingAllPaths instance;

    /// <summary>
    /// Drives the switch at the end of FixedUpdate; it stays NotSearch until a find flag is raised.
    /// </summary>
    private SearchState searchState;

    [Header("Agent")]
    public NavMeshAgent agent;

    [Header("Transforms all points")]
    public Transform transformStartPoint;
    public List<Transform> transformCheckPoints = new List<Transform>();
    public List<Transform> transformIntermediatePoints = new List<Transform>();

    [Header("All ready-made paths")]
    public AllPaths allPaths;

    /// <summary>
    /// Filled by LoadXML and LoadJSON, kept apart from allPaths so loading never replaces the
    /// routes being built.
    /// </summary>
    public AllPaths allPathsFile;

    [Header("View point")]
    public Transform viewPoint;
    private readonly List<GameObject> listViewPoint = new List<GameObject>();

    /// <summary>
    /// Index into transformCheckPoints of the destination being routed; it is reset to 0 when each
    /// origin's list is full.
    /// </summary>
    private int currentPath;
    /// <summary>
    /// Index of the current origin in the intermediate and checkpoint phases; it is reset to 0 when
    /// a phase ends.
    /// </summary>
    private int currentPoint;
    /// <summary>
    /// Raised in the inspector; FixedUpdate clears it after one use, and the same holds for the
    /// other bool flags here.
    /// </summary>
    public bool isFindStartPoints;
    public bool isFindCheckpointPoint;
    /// <summary>
    /// Set by WritePath. On the following tick the state machine stores the route and advances, so
    /// writing and storing never happen on the same tick.
    /// </summary>
    private bool isFind;
    /// <summary>
    /// Detour corners in reverse order. Successive detours append without clearing, and only
    /// WritePath empties the list.
    /// </summary>
    private readonly List<Vector3> intermediatePath = new List<Vector3>();
    /// <summary>
    /// When set, the state machine routes to this detour point instead of the real checkpoint.
    /// </summary>
    private Transform targetAlternativePath;

    [Header("For test")]
    public ThirdPersonAIControl aiControl;
    private Transform tempIntermediateTransform;
    /// <summary>
    /// Length of the best detour offered so far, where 0 means none yet. PathAlternativ and
    /// FindPath both use that meaning.
    /// </summary>
    private float tempIntermediateLength;
    private NavMeshPath tempIntermediatePath;
    /// <summary>
    /// Level time when the detour request was raised; detours are accepted once 5 seconds have
    /// passed.
    /// </summary>
    private float tempTimer;
    /// <summary>
    /// Reused route buffer. AddNewPath copies its points into a new ClassPath, so clearing it
    /// leaves stored routes intact.
    /// </summary>
    private readonly ClassPath tempClassPath = new ClassPath();
    public bool isFindAllLength;

    [Header("Go bot")]
    public int numberPath;
    public Transform startBotPoint;
    public SearchState moveStateBot;
    public bool GoBot;

    public bool isViewPath;

    /// <summary>
    /// Explicit values keep the serialized form of moveStateBot stable even if members are
    /// reordered.
    /// </summary>
    public enum SearchState
    {
        NotSearch = 0,
        SearchStartPoints = 1,
        SearchCheckPoints = 2,
        SearchIntermediatePoints = 3
    }

    [System.Serializable]
    public class AllPaths
    {
        /// <summary>
        /// Routes from the start point, one per checkpoint in transformCheckPoints order, unsorted;
        /// the other two lists hold one entry per origin.
        /// </summary>
        public List<ClassPath> pathsStartCheckPoint = new List<ClassPath>();
        public List<PathsCheckPoints> pathsCheckPoints = new List<PathsCheckPoints>();
        public List<PathsIntermediatePoints> pathsIntermediatePoints = new List<PathsIntermediatePoints>();
    }

    [System.Serializable]
    public class ClassPath
    {
        public string namePoint;
        public float lengthPath;
        public List<Vector3> path = new List<Vector3>();
    }

    [System.Serializable]
    public class PathsCheckPoints
    {
        public string nameStartPoint;
        public List<ClassPath> paths = new List<ClassPath>();
    }

    [System.Serializable]
    public class PathsIntermediatePoints
    {
        public string nameStartPoint;
        public List<ClassPath> paths = new List<ClassPath>();
    }

    [Header("Work File")]
    public bool isSave;
    public bool isLoad;
    public List<ClassPath> pathFromFile = new List<ClassPath>();
    public List<Vector3> pathFromFile2 = new List<Vector3>();
    private string json;

    public delegate void FindAlternativePathEvent(Transform _target);
    /// <summary>
    /// Starts as an empty delegate, so raising it needs no null check when nothing is subscribed;
    /// the same holds for PathFoundCheck.
    /// </summary>
    public static event FindAlternativePathEvent FindAlternativePathCheck = delegate { };

    public delegate void PathFoundEvent();
    public static event PathFoundEvent PathFoundCheck = delegate { };

    /// <summary>
    /// Sums straight distances between consecutive points. For (0,0,0), (3,4,0), (3,4,2) that gives
    /// 5 + 2 = 7. It needs at least one point, and a single point gives 0.
    /// </summary>
    private float LengthPath(List<Vector3> _path)
    {
        Vector3 tempPosition = _path[0];
        float tempLengthPath = 0;
        for (int i = 1; i < _path.Count; ++i)
        {
            Vector3 tempPoint = _path[i];
            tempLengthPath += Vector3.Distance(tempPosition, tempPoint);
            tempPosition = tempPoint;
        }
        return tempLengthPath;
    }
    /// <summary>
    /// Subscribing on enable and unsubscribing on disable keeps PathAlternativ from receiving
    /// detour offers while the component is off.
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
        IntermediatePoint.IntermediatePointCheck += PathAlternativ;
    }
    private void UnSubscribe()
    {
        IntermediatePoint.IntermediatePointCheck -= PathAlternativ;
    }
    private void Awake()
    {
        Init();
    }

    private void Init()
    {
        instance = this;
        // The agent stays disabled until FindPath places it, because it is moved while disabled
        // and then enabled at the new start.
        agent.enabled = false;
    }

    private void Start()
    {
    }

    /// <summary>
    /// Handles inspector flags first and then advances at most one step of the current search per
    /// physics tick.
    /// </summary>
    private void FixedUpdate()
    {
        if (isFindStartPoints)
        {
            allPaths.pathsStartCheckPoint.Clear();
            searchState = SearchState.SearchStartPoints;
            isFindStartPoints = false;
        }

        if (isFindCheckpointPoint)
        {
            // Both lists are rebuilt and each gets one empty entry, since the states index them by
            // currentPoint, which is 0 after any completed phase.
            allPaths.pathsIntermediatePoints.Clear();
            allPaths.pathsCheckPoints.Clear();

            allPaths.pathsIntermediatePoints.Add(new PathsIntermediatePoints());
            allPaths.pathsIntermediatePoints[currentPoint].nameStartPoint = transformIntermediatePoints[currentPoint].name;

            allPaths.pathsCheckPoints.Add(new PathsCheckPoints());

            searchState = SearchState.SearchIntermediatePoints;
            isFindCheckpointPoint = false;
        }

        if (isFindAllLength)
        {
            isFindAllLength = false;
            // Logs each stored length next to a fresh recomputation, so the two can be compared.
            for (int i = 0; i < allPaths.pathsStartCheckPoint.Count; i++)
            {
                Debug.LogError(allPaths.pathsStartCheckPoint[i].namePoint);
                Debug.LogError(allPaths.pathsStartCheckPoint[i].lengthPath);
                Debug.LogError("true lenght = "+ LengthPath(allPaths.pathsStartCheckPoint[i].path));
            }
        }

        if (isSave)
        {
            SaveJSON();
            isSave = false;
        }
        if (isLoad)
        {
            LoadJSON();
            isLoad = false;
        }

        if (GoBot)
        {
            aiControl.listPoint.Clear();
            aiControl.currentListPoint = 0;

            // Start routes are indexed only by numberPath. The other origins are found by matching
            // nameStartPoint to startBotPoint's name.
            if (startBotPoint == transformStartPoint)
            {
                for (int i = 0; i < allPaths.pathsStartCheckPoint[numberPath].path.Count; i++)
                {
                    aiControl.listPoint.Add(allPaths.pathsStartCheckPoint[numberPath].path[i]);
                }
                DrawPath(allPaths.pathsStartCheckPoint[numberPath].path);

                aiControl.transform.position = transformStartPoint.position;
            }
            else if (moveStateBot == SearchState.SearchIntermediatePoints)
            {
                for (int i = 0; i < allPaths.pathsIntermediatePoints.Count; i++)
                {
                    // If several entries share the name, each one appends its points and the last
                    // one sets the bot's position.
                    if (allPaths.pathsIntermediatePoints[i].nameStartPoint == startBotPoint.name)
                    {
                        for (int j = 0; j < allPaths.pathsIntermediatePoints[i].paths[numberPath].path.Count; j++)
                        {
                            aiControl.listPoint.Add(allPaths.pathsIntermediatePoints[i].paths[numberPath].path[j]);
                            Debug.LogError("aiControl.listPoint = " + aiControl.listPoint[j]);
                        }

                        // Half a unit above the first corner, so the bot starts from just over the
                        // surface.
                        aiControl.transform.position = allPaths.pathsIntermediatePoints[i].paths[numberPath].path[0] + Vector3.up * 0.5f;
                        DrawPath(allPaths.pathsIntermediatePoints[i].paths[numberPath].path);
                    }
                }
            }
            else if (moveStateBot == SearchState.SearchCheckPoints)
            {
                for (int i = 0; i < allPaths.pathsCheckPoints.Count; i++)
                {
                    if (allPaths.pathsCheckPoints[i].nameStartPoint == startBotPoint.name)
                    {
                        for (int j = 0; j < allPaths.pathsCheckPoints[i].paths[numberPath].path.Count; j++)
                        {
                            aiControl.listPoint.Add(allPaths.pathsCheckPoints[i].paths[numberPath].path[j]);
                            Debug.LogError("aiControl.listPoint = " + aiControl.listPoint[j]);
                        }
                        aiControl.transform.position = allPaths.pathsCheckPoints[i].paths[numberPath].path[0] + Vector3.up * 0.5f;
                        DrawPath(allPaths.pathsCheckPoints[i].paths[numberPath].path);
                    }
                }
            }
            GoBot = false;
        }
        // Removes existing markers before drawing the chosen start route.
        if (isViewPath)
        {
            for (int i = 0; i < listViewPoint.Count; i++)
            {
                DestroyObject(listViewPoint[i]);
            }
            listViewPoint.Clear();
            DrawPath(allPaths.pathsStartCheckPoint[numberPath].path);
            isViewPath = false;
        }

        switch (searchState)
        {
            case SearchState.NotSearch:

                break;
            case SearchState.SearchStartPoints:
                Debug.LogError("SearchStartCheckPoints");
                // Finishes once the list holds as many routes as there are checkpoints, counting
                // stored routes rather than currentPath.
                if (allPaths.pathsStartCheckPoint.Count < transformCheckPoints.Count)
                {
                    if (currentPath < transformCheckPoints.Count)
                    {
                        // Storing happens a tick after WritePath. The agent is disabled so the
                        // next FindPath moves it back to the origin and records the new target's
                        // name.
                        if(isFind)
                        {
                            Debug.LogError("Zapis puti " + currentPath);
                            AddNewPath(allPaths.pathsStartCheckPoint);
                            agent.enabled = false;
                            isFind = false;

                            ClearTempClassPath();

                            currentPath++;
                        }
                        else if(!targetAlternativePath)
                        {
                            // With no detour, the real checkpoint is the target. Once a detour is
                            // chosen, routing continues toward the detour point from the agent's
                            // current origin.
                            FindPath(transformCheckPoints[currentPath], transformStartPoint.position);
                        }
                        else
                        {
                            FindPath(targetAlternativePath, transformStartPoint.position);
                        }                        
                    }
                }
                else
                {
                    currentPath = 0;
                    Debug.LogError("SearchStartPoints_Finished");
                    searchState = SearchState.NotSearch;
                }
                break;

            case SearchState.SearchIntermediatePoints:
                
                if (currentPoint < transformIntermediatePoints.Count)
                {
                    // Each intermediate origin needs a route to every checkpoint before it is
                    // sorted and the next origin begins.
                    if (allPaths.pathsIntermediatePoints[currentPoint].paths.Count < transformCheckPoints.Count)
                    {
                        if (currentPath < transformCheckPoints.Count)
                        {
                            if (isFind)
                            {
                                Debug.LogError("Zapis puti " + currentPath);
                                AddNewPath(allPaths.pathsIntermediatePoints[currentPoint].paths);
                                agent.enabled = false;
                                isFind = false;
                                ClearTempClassPath();
                                currentPath++;
                            }
                            else if (!targetAlternativePath)
                            {
                                FindPath(transformCheckPoints[currentPath], transformIntermediatePoints[currentPoint].position);
                            }
                            else
                            {
                                FindPath(targetAlternativePath, transformIntermediatePoints[currentPoint].position);
                            }
                        }
                    }
                    else
                    {
                        currentPath = 0;
                        // After sorting, index 0 is the shortest, so numberPath 0 in GoBot picks
                        // the shortest route from that origin.
                        BubbleSort(allPaths.pathsIntermediatePoints[currentPoint].paths);
                        allPaths.pathsIntermediatePoints[currentPoint].nameStartPoint = transformIntermediatePoints[currentPoint].name;

                        currentPoint++;
                        // An entry for the next origin is added only when one exists, so the list
                        // ends with one entry per intermediate point.
                        if (currentPoint < transformIntermediatePoints.Count)
                        {
                            allPaths.pathsIntermediatePoints.Add(new PathsIntermediatePoints());
                        }
                    }
                }
                else
                {
                    // Finishing intermediate points starts the checkpoint phase with currentPoint
                    // at 0 and an entry already added.
                    currentPoint = 0;
                    Debug.LogError("SearchIntermediatePoints_Finished!!!!!!!!");
                    searchState = SearchState.SearchCheckPoints;
                }
                Debug.LogError("SearchIntermediatePoints");
                break;

            case SearchState.SearchCheckPoints:
                // Each checkpoint acts as an origin and is routed to every checkpoint, including
                // itself.
                if (currentPoint < transformCheckPoints.Count)
                {
                    if (allPaths.pathsCheckPoints[currentPoint].paths.Count < transformCheckPoints.Count)
                    {
                        if (currentPath < transformCheckPoints.Count)
                        {
                            if (isFind)
                            {
                                Debug.LogError("Zapis puti " + currentPath);
                                AddNewPath(allPaths.pathsCheckPoints[currentPoint].paths);
                                agent.enabled = false;
                                isFind = false;
                                ClearTempClassPath();
                                currentPath++;
                            }
                            else if (!targetAlternativePath)
                            {
                                FindPath(transformCheckPoints[currentPath], transformCheckPoints[currentPoint].position);
                            }
                            else
                            {
                                FindPath(targetAlternativePath, transformCheckPoints[currentPoint].position);
                            }
                        }
                    }
                    else
                    {
                        currentPath = 0;
                        BubbleSort(allPaths.pathsCheckPoints[currentPoint].paths);
                        // Drops the shortest route after sorting, so each checkpoint keeps one
                        // fewer route than there are checkpoints.
                        allPaths.pathsCheckPoints[currentPoint].paths.RemoveAt(0);
                        allPaths.pathsCheckPoints[currentPoint].nameStartPoint = transformCheckPoints[currentPoint].name;

                        currentPoint++;
                        if (currentPoint < transformCheckPoints.Count)
                        {
                            allPaths.pathsCheckPoints.Add(new PathsCheckPoints());
                        }
                    }
                }
                else
                {
                    currentPoint = 0;
                    Debug.LogError("SearchCheckPoints_Finished!!!!!!!!");
                    Debug.LogError("All time = " + Time.timeSinceLevelLoad);
                    searchState = SearchState.NotSearch;
                }
                Debug.LogError("SearchCheckPoints");
                break;
        }
    }

    /// <summary>
    /// Called every tick until a route is written. SetDestination is repeated and the corners are
    /// checked each time, because the path may not be ready right after the call.
    /// </summary>
    private void FindPath(Transform _target, Vector3 _startPoint)
    {
        // Runs only for a fresh target. The name is recorded here, so a route finished through a
        // detour is still stored under the original checkpoint's name.
        if (!agent.enabled)
        {
            // The agent is placed one unit above the origin before being enabled.
            agent.transform.position = _startPoint + Vector3.up;
            agent.enabled = true;
            tempClassPath.namePoint = _target.name;
        }
        if (_target)
        {
            agent.SetDestination(_target.position);
        }
        else
        {
            return;
        }

        // More than two corners means a bent route, whose status decides the outcome. Two or fewer
        // corners go to the short-route checks below.
        if (agent.path.corners.Length > 2)
        {
            switch (agent.path.status)
            {
                case NavMeshPathStatus.PathComplete:
                    WritePath();
                    break;

                case NavMeshPathStatus.PathPartial:
                    // The first partial result asks for detours and starts the timer. While no
                    // candidate arrives the request repeats and the timer restarts. For example,
                    // if the timer starts at 12.0 and an offer arrives, the detour is taken on the
                    // first tick after 17.0.
                    if (tempIntermediateLength == 0)
                    {
                        FindAlternativePathCheck(_target);
                        tempTimer = Time.timeSinceLevelLoad;
                    }
                    else if (tempTimer + 5f < Time.timeSinceLevelLoad)
                    {
                        AddPathAlternativ();
                    }
                    break;

                case NavMeshPathStatus.PathInvalid:
                    Debug.LogError("PathInvalid!!!!");
                    break;
            }
        }
        else
        {
            if (agent.path.corners.Length > 1)
            {
                // Squared distance under 1 means the last corner lies within one unit of the
                // target. That is treated as complete even when the status says otherwise.
                if ((_target.position - agent.path.corners[agent.path.corners.Length - 1]).sqrMagnitude < 1f)
                {
                    Debug.LogError("PathCompleteShort");
                    WritePath();
                    return;
                }
            }
            // A partial straight route needs the same detour handling as a partial bent one.
            if (agent.path.corners.Length > 1 && agent.path.status == NavMeshPathStatus.PathPartial)
            {
                if (tempIntermediateLength == 0)
                {
                    FindAlternativePathCheck(_target);
                    tempTimer = Time.timeSinceLevelLoad;
                }
                else if (tempTimer + 5f < Time.timeSinceLevelLoad)
                {
                    AddPathAlternativ();
                }
            }
        }
    }
    /// <summary>
    /// Adds the agent's current corners to the buffer. If a detour was taken, its corners follow,
    /// in the candidate path's own order, since they were reversed once when collected and again
    /// here.
    /// </summary>
    private void WritePath()
    {
        if (intermediatePath.Count > 0)
        {
            for (int i = 0; i < agent.path.corners.Length; i++)
            {
                tempClassPath.path.Add(agent.path.corners[i]);
            }
            for (int i = intermediatePath.Count - 1; i >= 0; i--)
            {
                tempClassPath.path.Add(intermediatePath[i]);
            }

            PathFoundCheck();

            // Clearing the detour state means the next target starts with a direct attempt.
            targetAlternativePath = null;
            intermediatePath.Clear();

            tempClassPath.lengthPath = LengthPath(tempClassPath.path);

            DrawPath(tempClassPath.path);

            isFind = true;
        }
        else
        {
            for (int i = 0; i < agent.path.corners.Length; i++)
            {
                tempClassPath.path.Add(agent.path.corners[i]);
            }

            tempClassPath.lengthPath = LengthPath(tempClassPath.path);

            DrawPath(tempClassPath.path);
            isFind = true;
        }
    }

    /// <summary>
    /// Copies point by point into a new entry, so the stored route does not share tempClassPath's
    /// list.
    /// </summary>
    private void AddNewPath(List<ClassPath> _classPath)
    {
        _classPath.Add(new ClassPath());
        _classPath[_classPath.Count - 1].namePoint = tempClassPath.namePoint;
        _classPath[_classPath.Count - 1].lengthPath = tempClassPath.lengthPath;
        for (int i = 0; i < tempClassPath.path.Count; i++)
        {
            _classPath[_classPath.Count - 1].path.Add(tempClassPath.path[i]);
        }
    }

    private void ClearTempClassPath()
    {
        tempClassPath.namePoint = string.Empty;
        tempClassPath.lengthPath = 0;
        tempClassPath.path.Clear();
    }

    private void DrawPath(List<Vector3> _drawPath)
    {
    }
    /// <summary>
    /// Keeps only the shortest candidate offered since the last reset, treating a stored length of
    /// 0 as empty.
    /// </summary>
    private void PathAlternativ(NavMeshPath _path, Transform _transformInremediatePoint, float _legthPath)
    {
        if (_legthPath < tempIntermediateLength || tempIntermediateLength == 0)
        {
            tempIntermediateLength = _legthPath;
            tempIntermediatePath = _path;
            tempIntermediateTransform = _transformInremediatePoint;
        }
    }
    /// <summary>
    /// Resetting the length and timer means the next partial result starts a fresh request. The
    /// chosen corners are stored reversed for WritePath to restore.
    /// </summary>
    private void AddPathAlternativ()
    {
        tempIntermediateLength = 0;
        tempTimer = 0;
        for (int i = tempIntermediatePath.corners.Length - 1; i >= 0; i--)
        {
            intermediatePath.Add(tempIntermediatePath.corners[i]);
        }

        PathFoundCheck();

        // From the next tick, the state machine routes toward this transform.
        targetAlternativePath = tempIntermediateTransform;
    }

    /// <summary>
    /// Sorts routes by ascending length in place. For example, 5, 2, 9 becomes 2, 5, 9. Swaps
    /// happen only on a strict greater-than, so equal lengths keep their order.
    /// </summary>
    private void BubbleSort(List<ClassPath> _classPath)
    {
        for (int i = 0; i < _classPath.Count; i++)
        {
            for (int j = 0; j < _classPath.Count - i - 1; j++)
            {
                if (_classPath[j].lengthPath > _classPath[j + 1].lengthPath)
                {
                    ClassPath temp = _classPath[j];
                    _classPath[j] = _classPath[j + 1];
                    _classPath[j + 1] = temp;
                }
            }
        }
    }

    private void SaveXML()
    {
        XmlSerializer xmlSerializer = new XmlSerializer(typeof(AllPaths));
        // FileMode.Create overwrites any earlier save in the persistent data folder.
        FileStream fileStream = new FileStream(Path.Combine(Application.persistentDataPath, "SaveNN.xml"), FileMode.Create);
        xmlSerializer.Serialize(fileStream, allPaths);


        // Both branches release the file handle, one by Close and one by Dispose.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.OSXPlayer)
        {
            fileStream.Close();
        }
        else
        {
            fileStream.Dispose();
        }
    }
    private void LoadXML()
    {
        XmlSerializer xmlSerializer = new XmlSerializer(typeof(AllPaths));
        FileStream fileStream = new FileStream(Path.Combine(Application.persistentDataPath, "SaveNN.xml"), FileMode.Open);
        // The result goes to allPathsFile, so allPaths stays unchanged.
        allPathsFile = xmlSerializer.Deserialize(fileStream) as AllPaths;
        
       
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.OSXPlayer)
        {
            fileStream.Close();
        }
        else
        {
            fileStream.Dispose();
        }
    }

    private void SaveJSON()
    {
        // JsonUtility writes the public fields of the serializable AllPaths and its nested
        // classes. WriteAllText replaces the file in the streaming assets folder.
        string jsonAll = JsonUtility.ToJson(allPaths);
        string path = Application.streamingAssetsPath + "/mytestsave.json";
        File.WriteAllText(path, jsonAll);
    }
    private void LoadJSON()
    {
        // The time read when loading starts is subtracted from the time read at the end for the
        // final log line.
        float startTime = Time.timeSinceLevelLoad;
        Debug.LogError("time start = " + Time.timeSinceLevelLoad);
        string path = Application.streamingAssetsPath + "/mytestsave.json";
        // If the file is missing, nothing is loaded and the three fields keep their values. The
        // JSON is parsed three times, and the last read is skipped when there is no start route.
        if (File.Exists(path))
        {
            string dataAsJson = File.ReadAllText(path);
            allPathsFile = JsonUtility.FromJson<AllPaths>(dataAsJson);
            pathFromFile = JsonUtility.FromJson<AllPaths>(dataAsJson).pathsStartCheckPoint;
            if (pathFromFile.Count > 0)
            {
                pathFromFile2 = JsonUtility.FromJson<AllPaths>(dataAsJson).pathsStartCheckPoint[0].path;
            }
        }
        Debug.LogError("time end = " + (Time.timeSinceLevelLoad - startTime));
    }
}
