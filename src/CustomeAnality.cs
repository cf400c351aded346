/*
 * Gathers analytics state for the game. Awake keeps the first instance and destroys the
 * GameObjects of later copies. It copies max into the static _max and counts completed story
 * levels from the saved level keys. While enabled, it listens for scene changes: entering the
 * FREERUN_GAME scene records the start time, and raising CalculateTime stores the elapsed whole
 * seconds in freerunPlayTime. The static AddTypicalParameters methods fill an event dictionary
 * with the control, ads, energy, hints and progress fields shared by the events.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;

public class CustomeAnality : MonoBehaviour {

    public delegate void CalculateEvent();
    /// <summary>
    /// Starts with an empty delegate, so raising it with no subscribers does not throw.
    /// </summary>
    public static event CalculateEvent CalculateTime = delegate { };

    public static CustomeAnality instance;
    public static string ControlType;
    public static int history_completion;
    public static string ads_status;
    public static string energy_status;

    [Header("Level Count")]
    public int LevelCount;

    [Header("Energy Maximum")]
    public int max;
    /// <summary>
    /// Static copy of max, set in Awake, so the static methods can compute energy_count.
    /// </summary>
    public static int _max;

    // ends_forever
    public static int count_freerunstarting;

    // crumble_the_glass
    public static int count_freerun_game_of_glasses;

    // chain_combo
    public static int count_freerun_checkpoint_for_combo;

    // bot_runs
    public static int count_run_with_bot;
    public static int count_freerun_checkpoint_for_one_combo;

    // total_running_time
    DateTime timeStart;
    DateTime timeEnd;
    /// <summary>
    /// Whole seconds between the freerun start and the last CalculateTime; fractions are dropped,
    /// so 95.8 seconds becomes 95.
    /// </summary>
    public static int freerunPlayTime;

    void Subscribe() {
        // Paired with Unsubscribe in OnDisable, so a disabled object neither reacts to scene
        // changes nor to CalculateTime.
        SceneManager.activeSceneChanged += SceneManager_activeSceneChanged;
        CalculateTime += Freerun_PlayTime;
    }

    void Unsubscribe() {
        SceneManager.activeSceneChanged -= SceneManager_activeSceneChanged;
        CalculateTime -= Freerun_PlayTime;
    }

    private void OnEnable() {
        Subscribe();
    }

    void OnDisable() {
        Unsubscribe();
    }

    void OnApplicationQuit()
    {
    }

    void SceneManager_activeSceneChanged(Scene arg0, Scene arg1) {
        // Only an activation of the scene named FREERUN_GAME starts the timer; leaving that scene
        // does nothing.
        int buildIndex = SceneManager.GetSceneByName("FREERUN_GAME").buildIndex;
        if (arg1.buildIndex == buildIndex) {
            //Enter freerun scene
            Freerun_StartTimer();
        } else if (arg0.buildIndex == buildIndex) {
            //Exit freerun scene
        }
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        // Runs for destroyed duplicates too, since Destroy takes effect only after Awake finishes.
        _max = max;
        HistoryComplition();
    }
    void Start()
    {

    }

    void HistoryComplition()
    {
        history_completion = 0;
        // Counts levels 1 to LevelCount whose completion key is saved as 1; a LevelCount of 0
        // leaves the count at 0.
        for (int i = 1; i <= LevelCount; i++)
        {
            if (PlayerPrefsHelper.GetInt("level" + i + "complete", 0) == 1)
            {
                history_completion++;
            }
        }
    }

    /// <summary>
    /// Adds the same fields as the overload without a handle, then resolves the handle to its
    /// method and logs that method's name through Debug.LogError.
    /// </summary>
    public static void AddTypicalParameters(Dictionary<string, string> param, RuntimeMethodHandle handle)
    {
        //typical parameters
        param.Add("history_completion", history_completion.ToString());

        if (PlayerPrefsHelper.GetInt("Control", 0) == 0)
        {
            param.Add("control_type", "swipe");
        }
        else
        {
            param.Add("control_type", "buttons");
        }

        if (!AMEvents.Ad.Banner.IsAdDisabled())
        {
            param.Add("ads_status", "enable");
        }
        else
        {
            param.Add("ads_status", "disable");
        }

        if (PlayerPrefsHelper.GetInt("EnergyBought", 0) == 1)
        {
            param.Add("energy_status", "disable");
        }
        else
        {
            param.Add("energy_status", "enable");
        }

        // The Unity bool conversion is false for a missing or destroyed panel, so energy_count is
        // only added while that panel exists.
        if ((bool)EnergyMenuPanelCanvas.instance)
        {
            // Spent energy is the maximum minus the stored value: with max 5 and Energy 2, this
            // adds "3".
            param.Add("energy_count", (_max - PlayerPrefsHelper.GetInt("Energy", 0)).ToString());
        }

        if (PlayerPrefsHelper.GetInt("Line", 0) == 1)
        {
            param.Add("hints_status", "enable");
        }
        else
        {
            param.Add("hints_status", "disable");
        }

        //call method
        System.Reflection.MethodBase method = System.Reflection.MethodBase.GetMethodFromHandle(handle);
        Debug.LogError("Call Method - " + method.Name);
    }

    public static void AddTypicalParameters(Dictionary<string, string> param)
    {
        //typical parameters
        param.Add("history_completion", history_completion.ToString());

        if (PlayerPrefsHelper.GetInt("Control", 0) == 0)
        {
            param.Add("control_type", "swipe");
        }
        else
        {
            param.Add("control_type", "buttons");
        }

        if (!AMEvents.Ad.Banner.IsAdDisabled())
        {
            param.Add("ads_status", "enable");
        }
        else
        {
            param.Add("ads_status", "disable");
        }

        if(PlayerPrefsHelper.GetInt("EnergyBought", 0) == 1)
        {
            param.Add("energy_status", "disable");
        }
        else
        {
            param.Add("energy_status", "enable");
        }

        if ((bool)EnergyMenuPanelCanvas.instance)
        {
            param.Add("energy_count", (_max - PlayerPrefsHelper.GetInt("Energy", 0)).ToString());
        }

        if (PlayerPrefsHelper.GetInt("Line", 0) == 1)
        {
            param.Add("hints_status", "enable");
        }
        else
        {
            param.Add("hints_status", "disable");
        }
    }

    public void StartEvents()
    {
        if (GAME_CONTROLLER.GameMode == "Story")
        {
            if(GAME_CONTROLLER.Level == 0)
            {
                // Only the first story level, level 0, reports a tutorial start.
                Analytics.TutorialStart();
            }
        }
        else if (GAME_CONTROLLER.GameMode == "Runners")
        {
        }
        else if (GAME_CONTROLLER.GameMode == "Ragdoll")
        {
        }
    }

    public void WinEvents()
    {
        // Recounted so that a level saved as complete just before this call is included in
        // history_completion.
        HistoryComplition();

        if (GAME_CONTROLLER.GameMode == "Story")
        {
        }
        else if (GAME_CONTROLLER.GameMode == "Runners")
        {
        }
        else if (GAME_CONTROLLER.GameMode == "Ragdoll")
        {
        }
    }

    public void LoseEvents()
    {
        if (GAME_CONTROLLER.GameMode == "Story")
        {
            if (GAME_CONTROLLER.heartCount == 3)
            {
            }
        }
        else if (GAME_CONTROLLER.GameMode == "Runners")
        {
        }
        else if (GAME_CONTROLLER.GameMode == "Ragdoll")
        {
        }
    }

    void Freerun_StartTimer() {
        timeStart = DateTime.Now;
    }

    void Freerun_PlayTime() {
        timeEnd = DateTime.Now;
        // Uses the time stamped when FREERUN_GAME last became the active scene.
        freerunPlayTime = (int)((timeEnd - timeStart).TotalSeconds);
    }

}
