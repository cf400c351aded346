/*
 * Shows a start window that pauses the game while it is open and holds GlobalControllerFR in its
 * Waiting state each frame. Awake hides it at once for some modes that are past their first round,
 * going by values read through PlayerPrefsHelper, and switches off the Escape shortcut for modes 8
 * and 9. Closing it by button or by Escape raises CheckCloseStartWindow, resets Time.timeScale to
 * 1 and hides the object; only the button path also calls the controller's OnPlayBackButton_Click.
 */
using UnityEngine;

public class StartWindow : MonoBehaviour
{
	public delegate void CloseStartWindowEvent();
	public static event CloseStartWindowEvent CheckCloseStartWindow = delegate {};

    private bool EscapeEnable;
    private int mode;

    private void Awake()
    {
        mode = PlayerPrefsHelper.GetInt("ChosenMode", 0);

        // Modes 3 and 7 skip the window after round 1. Mode 1 skips it once the stored round for
        // the chosen location is nonzero.
        if ((mode == 3 && PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_Round", 0) > 1)
                        || 
            (mode == 7 && PlayerPrefsHelper.GetInt("FR_ModeCheckpointForOneCombo_Round", 0) > 1)
                        || 
            (mode == 1 && PlayerPrefsHelper.GetInt("FR_ScoresMode_Loc_" + PlayerPrefsHelper.GetInt("ChosenLocation", 0) + "_Round", 0) != 0))
        {           
            gameObject.SetActive(false);
        }

        if (mode == 8 || mode == 9)         
            EscapeEnable = false;
        else
            EscapeEnable = true; 
	}
    /// <summary>
    /// Hides the window first and then raises the close event, the reverse of the order in
    /// GoToStart.
    /// </summary>
    private void Deactivate()
    {
        gameObject.SetActive(false);

        CheckCloseStartWindow();
    }

    private void OnEnable()
    {
        // Pauses game time for as long as the window is shown; both close methods set it back to
        // 1.
        Time.timeScale = 0;
    }

	void Start()
	{
        GlobalControllerFR.Instance.OnWaiting(); 
	}

    void Update()
	{
        // Unity calls Update even at timeScale 0, so this keeps the controller in Waiting and
        // still reads Escape while paused.
        if (GlobalControllerFR.Instance.State != GlobalControllerFR.GlobalControllerFRState.Waiting)
            GlobalControllerFR.Instance.OnWaiting();

        if(EscapeEnable && Input.GetKeyDown(KeyCode.Escape))
        {  
            GoToStart_Esc();
        } 
	}

    public void GoToStart()
    { 
        CheckCloseStartWindow();
        Time.timeScale = 1;

        GlobalControllerFR.Instance.OnPlayBackButton_Click();

        gameObject.SetActive(false); 
        Time.timeScale = 1;
    }

    public void GoToStart_Esc()
    {
        CheckCloseStartWindow();
        Time.timeScale = 1; 
        gameObject.SetActive(false); 
    }
}
