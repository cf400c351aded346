/*
 * Drives one entry in the desktop menu. While hovered it plays scale, height and colour tweens and
 * slides its top-score and best-time panels into view. On click it either plays a fail sound or
 * stores its Index in player prefs and raises the inherited sub-state change. Awake caches the
 * tweens and parks both info panels at a closed position. Start and every SetSubState broadcast
 * recompute locking from PayScores and reload stored stats for this element's ActivateSubState,
 * and static events report unlocks, character previews and the chosen character.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class MenuModeElement : MyButton {

    [Space(15f)]
    public bool locked;
    public bool inDevelop;
    /// <summary>
    /// Delay given to the second info panel after the first starts moving; at 0 both panels slide
    /// together.
    /// </summary>
    float infodelay = 0f;

    TweenRectSize tweenRectHeightMain;
    TweenScale tweenScaleMain;

    TweenColorCanvas[] tweenColorInnerComponent;
    TweenScale[] tweenScaleInnerComponent;

    float tweenDuration = 0.3f;
    bool inPointer;

    RectTransform rect;

    float passiveHeight;
    /// <summary>
    /// Hover target height, 20% above the height read in Awake, e.g. 100 becomes 120.
    /// </summary>
    float activeHeight;

    public bool hasTopScore = false;
    public bool hasBestTime = false;

    [Space(15f)]
    public RectTransform TopScorePanel;
    public Text TopScoreValue;
    public RectTransform BestTimePanel;
    public Text BestTimeValue;
    TweenPosition Score_TweenPos;
    TweenPosition Time_TweenPos;
    /// <summary>
    /// Two open slots built from the panels' authored positions; SetInfoBlock picks a slot by how
    /// many panels are shown.
    /// </summary>
    Vector3[] openPosition;
    Vector3 closePosition;

    [Space(15f)]
    public GameObject LockedPanel;
    public Text ValueElement;
    public int ValueToUnlock;

    [Space(15f)]
    public GameObject inDevelopPanel;
    /// <summary>
    /// Number of locations scanned when summarising a mode's stats.
    /// </summary>
    int locationCount = 2;

    enum Info
    {
        BestTime, TopScore
    };

    /// <summary>
    /// Initialised with empty delegates, so raising these events with no subscribers does not
    /// throw.
    /// </summary>
    public static event ChangeCharacterEvent ChangeCharacter = delegate { };
    public delegate void ChangeCharacterEvent(bool _setactive, int _index);

    public static event UnlockEvent UnlockMode = delegate { };
    public static event UnlockEvent UnlockCharacter = delegate { };
    public delegate void UnlockEvent();
    public static event ChosenCharacterEvent ChosenCharacter = delegate { };
    public delegate void ChosenCharacterEvent(int characterIndex);


    void Awake()
    {
        Buffer();
        ResetInfoPosition();
    }

    void Start()
    {
        InitLocked();
        StartPreferences();
    }

    /// <summary>
    /// SetSubState handler; the broadcast sub-state is ignored and the element re-checks locking
    /// and stats against its own ActivateSubState, so a changed PayScores shows on the next screen
    /// change.
    /// </summary>
    void StartInit(ManagerMenuDesktop.SubMenuState _substate)
    {
        InitLocked();
        StartPreferences();
    }

    void OnEnable()
    {
        Subscribe();
    }

    /// <summary>
    /// Removing the handler keeps the static SetSubState event from calling into a disabled or
    /// destroyed element.
    /// </summary>
    void OnDisable()
    {
        UnSubscribe();
    }

    void Subscribe()
    {
        SetSubState += StartInit;
    }

    void UnSubscribe()
    {
        SetSubState -= StartInit;
    }

    void Update()
    {

    }

    void Buffer()
    {
        rect = GetComponent<RectTransform>();
        passiveHeight = rect.sizeDelta.y;
        activeHeight = passiveHeight * 1.2f;

        // The height tween is optional and PlayTween skips it when absent; only its target height
        // is set here.
        if (GetComponent<TweenRectSize>())
        {
            tweenRectHeightMain = GetComponent<TweenRectSize>();
            tweenRectHeightMain.duration = tweenDuration;
            tweenRectHeightMain.to.y = activeHeight;
        }

        tweenScaleMain = GetComponent<TweenScale>();
        tweenScaleMain.duration = tweenDuration;

        tweenColorInnerComponent = GetComponentsInChildren<TweenColorCanvas>();
        tweenScaleInnerComponent = GetComponentsInChildren<TweenScale>();

        //SetScoreInfo
        Score_TweenPos = TopScorePanel.GetComponent<TweenPosition>();
        Time_TweenPos = BestTimePanel.GetComponent<TweenPosition>();

        PlayerPrefsHelper.SetString("GameMode", "FreeRun");
    }

    void InitLocked()
    {
        if (!inDevelop)
        {
            // Locked while the stored PayScores is below ValueToUnlock, e.g. 40 against 50 stays
            // locked and 50 unlocks; in-development elements keep the locked value set in the
            // inspector.
            locked = PlayerPrefsHelper.GetInt("PayScores", 0) < ValueToUnlock ? true : false;
            CheckUnlockMode();
            CheckUnlockCharacter();
        }
    }

    void CheckUnlockMode()
    {
        // Unlocked entries leading to location choice, other than Index 3, raise UnlockMode each
        // time locking is evaluated, not just once.
        if (ActivateSubState == ManagerMenuDesktop.SubMenuState.ChooseLocation && Index != 3 && !locked)
            UnlockMode();
    }

    void CheckUnlockCharacter()
    {
        // Likewise unlocked entries leading to Loading with Index above 0 raise UnlockCharacter.
        if (ActivateSubState == ManagerMenuDesktop.SubMenuState.Loading && Index > 0 && !locked)
            UnlockCharacter();
    }

    void StartPreferences()
    {
        if (!inDevelop)
        {
            if (locked)
            {
                // A locked element shows the required PayScores value instead of stats; hover
                // never opens its info panels because it checks locked.
                ValueElement.text = string.Empty + ValueToUnlock;
                ActivatePanel(LockedPanel);
            }
            else
            {
                DeactivatePanel(LockedPanel);
                InitInfoBlock();
            }
            DeactivatePanel(inDevelopPanel);
        }
        else
        {
            DeactivatePanel(LockedPanel);
            ActivatePanel(inDevelopPanel);
        }
    }

    void InitInfoBlock()
    {
        // Flags are cleared first so stats from an earlier evaluation do not linger when the
        // stored values are now zero.
        hasTopScore = false;
        hasBestTime = false;

        CheckInfoBlock(ActivateSubState);
    }

    void CheckInfoBlock(ManagerMenuDesktop.SubMenuState _subMenuState)
    {
        int currentValue = 0;
        int maxValue = 0;

        float currentTime = 0;
        float bestTime = Mathf.Infinity;

        switch (_subMenuState)
        {
            case ManagerMenuDesktop.SubMenuState.ChooseMode:
                break;

            // Index is the mode here (Save stores it as ChosenMode for this screen), so keys read
            // TopScore_<location>_<mode>; the highest score and shortest time over all locations
            // are shown, e.g. times 0 and 75 give 00:01:15.
            case ManagerMenuDesktop.SubMenuState.ChooseLocation:

                for (int i = 0; i < locationCount; i++)
                {
                    currentValue = PlayerPrefsHelper.GetInt("TopScore_" + i + "_" + Index, 0);
                    if (currentValue > maxValue)
                    {
                        hasTopScore = true;
                        maxValue = currentValue;
                        TopScoreValue.text = string.Empty + currentValue;
                    }
                    // Times are whole seconds; 0 means none recorded, and 1 or below is skipped as
                    // well.
                    currentTime = PlayerPrefsHelper.GetInt("BestTime_" + i + "_" + Index, 0);
                    if (currentTime > 1 && currentTime < bestTime)
                    {
                        hasBestTime = true;
                        bestTime = currentTime;
                        BestTimeValue.text = SetBestTimeValue(currentTime);
                    }
                }

                break;

            case ManagerMenuDesktop.SubMenuState.ChooseCharacter:

                // Here Index is a location and the mode comes from prefs, giving the same
                // TopScore_<location>_<mode> key layout.
                int modeIndex = PlayerPrefsHelper.GetInt("ChosenMode", 0);

                currentValue = PlayerPrefsHelper.GetInt("TopScore_" + Index + "_" + modeIndex, 0);
                if (currentValue > 0)
                {
                    hasTopScore = true;
                    TopScoreValue.text = string.Empty + currentValue;
                }

                bestTime = Mathf.Infinity;
                currentTime = PlayerPrefsHelper.GetInt("BestTime_" + Index + "_" + modeIndex, 0);
                if (currentTime > 1 && currentTime < bestTime)
                {
                    hasBestTime = true;
                    BestTimeValue.text = SetBestTimeValue(currentTime);
                }
                break;

            case ManagerMenuDesktop.SubMenuState.Loading:
                break;
        }
    }

    /// <summary>
    /// Formats seconds as hh:mm:ss, e.g. 3725 gives 01:02:05; TimeSpan.Hours excludes whole days,
    /// so 90000 seconds shows 01:00:00.
    /// </summary>
    string SetBestTimeValue(float _sec)
    {
        TimeSpan timeSpan = TimeSpan.FromSeconds(_sec);
        return string.Format("{0:D2}:{1:D2}:{2:D2}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
    }

    string GetInfoBlock(Info _info, int _index)
    {
        string str = string.Empty;

        if (_info == Info.BestTime)
        {
            switch (_index)
            {
                case 0:
                    break;

                case 1:
                    break;

                case 2:
                    break;

                case 3:
                    break;
            }
        }
        else
        {
            switch (_index)
            {
                case 0:
                    break;

                case 1:
                    break;

                case 2:
                    break;

                case 3:
                    break;
            }
        }

        return str;
    }

    /// <summary>
    /// Authored positions scaled by 1.1 become the open slots, e.g. (0, 50, 0) gives (0, 55, 0);
    /// both panels share one closed point at y -170 with the score panel's x and z.
    /// </summary>
    void ResetInfoPosition()
    {
        closePosition = TopScorePanel.localPosition;
        closePosition.y = -170;

        openPosition = new Vector3[2];
        openPosition[0] = TopScorePanel.localPosition * 1.1f;
        openPosition[1] = BestTimePanel.localPosition * 1.1f;

        TopScorePanel.localPosition = closePosition;
        BestTimePanel.localPosition = closePosition;
    }

    enum Play { Forward, Reverse }

    void PlayTween(UITweener tween, Play _play)
    {
        if (!tween) return;

        if (_play == Play.Forward)
            tween.PlayForward();
        else
            tween.PlayReverse();
    }

    /// <summary>
    /// Each duration is overwritten with tweenDuration before playing, replacing any inspector
    /// value on the child tweens.
    /// </summary>
    void PlayTween(UITweener[] tween, Play _play)
    {
        if (_play == Play.Forward)
        {
            for (int i = 0; i < tween.Length; i++)
            {
                tween[i].duration = tweenDuration;
                tween[i].PlayForward();
            }
        }
        else
        {
            for (int i = 0; i < tween.Length; i++)
            {
                tween[i].duration = tweenDuration;
                tween[i].PlayReverse();
            }
        }
    }

    public void OnPointerEnter()
    {
        PlayTween(tweenScaleMain, Play.Forward);
        PlayTween(tweenRectHeightMain, Play.Forward);

        PlayTween(tweenColorInnerComponent, Play.Forward);
        PlayTween(tweenScaleInnerComponent, Play.Forward);

        if (!locked)
        {
            SetInfoBlock(Play.Forward);
            IfChangeCharacter(true, Index);
        }

        inPointer = true;
	}

	public void OnPointerExit()
	{
        PlayTween(tweenScaleMain, Play.Reverse);
        PlayTween(tweenRectHeightMain, Play.Reverse);

        PlayTween(tweenColorInnerComponent, Play.Reverse);
        PlayTween(tweenScaleInnerComponent, Play.Reverse);

        if (!locked)
        {
            SetInfoBlock(Play.Reverse);
            IfChangeCharacter(false, Index);
        }

        inPointer = false;
	}

    void ChangeRectHeight(float newHeight)
    {
        Vector2 size = rect.sizeDelta;
        size.y = newHeight;
        rect.sizeDelta = size;	
	}

    void SetInfoBlock(Play _play)
    {
        // infoIndex is the number of shown panels minus one: with both flags it is 1, so the score
        // panel takes slot 1 and, after the decrement, the time panel slot 0; a lone panel takes
        // slot 0.
        int infoIndex = -1;
        infoIndex = hasTopScore ? infoIndex + 1 : infoIndex;
        infoIndex = hasBestTime ? infoIndex + 1 : infoIndex;

        float delta = 0;

        if (_play == Play.Forward)
        {
            if (hasTopScore)
            {
                // Resetting before assigning from and to restarts the tween from its start even if
                // a previous slide is still running.
                Score_TweenPos.ResetToBeginning();
                Score_TweenPos.from = closePosition;
                Score_TweenPos.to = openPosition[infoIndex];
                Score_TweenPos.duration = tweenDuration;
                Score_TweenPos.delay = delta;
                PlayTween(Score_TweenPos, _play);

                delta = infodelay;
                infoIndex--;
            }

            if (hasBestTime)
            {
                Time_TweenPos.ResetToBeginning();
                Time_TweenPos.from = closePosition;
                Time_TweenPos.to = openPosition[infoIndex];
                Time_TweenPos.duration = tweenDuration;
                Time_TweenPos.delay = delta;
                PlayTween(Time_TweenPos, _play);
            }
        }
        else
        {
            if (hasTopScore)
            {
                // Closing plays forward from the panel's current position, so a slide interrupted
                // midway returns from where it stopped instead of jumping.
                Score_TweenPos.ResetToBeginning();
                Score_TweenPos.from = TopScorePanel.localPosition;
                Score_TweenPos.to = closePosition;
                Score_TweenPos.duration = tweenDuration;
                Score_TweenPos.delay = delta;
                PlayTween(Score_TweenPos, Play.Forward);

                delta = infodelay;
                infoIndex--;
            }

            if (hasBestTime)
            {
                Time_TweenPos.ResetToBeginning();
                Time_TweenPos.from = BestTimePanel.localPosition;
                Time_TweenPos.to = closePosition;
                Time_TweenPos.duration = tweenDuration;
                Time_TweenPos.delay = delta;
                PlayTween(Time_TweenPos, Play.Forward);
            }
        }
    }

    public override void ChangeSubState()
    {
        // Locked or in-development entries only play the fail sound; the sub-state never changes.
        if (locked || inDevelop)
        {
            SoundPlayer.Instance.PlayFail();
        }
        else
        {
            // Saving before the base call means any SetSubState handler that reads player prefs
            // already sees this choice.
            Save();

            base.ChangeSubState();
        }
    }

    void ActivatePanel(GameObject _panel)
    {
        if (_panel) _panel.SetActive(true);
    }

    void DeactivatePanel(GameObject _panel)
    {
        if (_panel) _panel.SetActive(false);
    }

    void Save()
    {
        // Only buttons with no menu state save, keyed by where the click leads: ChooseLocation
        // stores a mode, ChooseCharacter a location, and Loading a character, which is also
        // announced through ChosenCharacter.
        if (ActivateState == ManagerMenuDesktop.MenuState.None)
        {
            if (ActivateSubState == ManagerMenuDesktop.SubMenuState.ChooseLocation)
            {
                PlayerPrefsHelper.SetInt("ChosenMode", Index);
            }
            else if (ActivateSubState == ManagerMenuDesktop.SubMenuState.ChooseCharacter)
            {
                PlayerPrefsHelper.SetInt("ChosenLocation", Index);
            }
            else if (ActivateSubState == ManagerMenuDesktop.SubMenuState.Loading)
            {
                PlayerPrefsHelper.SetInt("ChosenCharacter", Index);

                ChosenCharacter(Index);
            }
        }
    }

    void IfChangeCharacter(bool _setactive, int _index)
    {
        // Character previews come only from entries leading to Loading, true on hover and false on
        // leave.
        if (ActivateSubState == ManagerMenuDesktop.SubMenuState.Loading)
        {
            ChangeCharacter(_setactive, _index);
        }
    }
}
