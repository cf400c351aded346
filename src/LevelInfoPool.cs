/*
 * Fills its Bar's LevelInfoPanel and then, after a 0.1 second realtime delay, runs ChangePage. A
 * shared static event makes every enabled pool repeat that delayed step, but only when the
 * selected stage of the current location equals the stage the pool last showed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelInfoPool : BarPool
{
    #region FIELD
    private int currentStage;
    #endregion

    #region EVENT MANAGER

    public delegate void ReviewInformationDelegate();
    public static event ReviewInformationDelegate ReviewInformationEvent;

    #endregion

    #region METHODS

    public void ShowInfoPanel(int location,int stage, int level)
	{
        // Stored so that Delay can compare it with the selected stage.
        currentStage = stage;
		Bar.transform.localScale = Vector3.one;
		Bar.GetComponent<LevelInfoPanel>().ShowLevel(location,stage, level);

        StartReview();
    }
	#endregion

	#region EVENT

	private void OnEnable()
    {
        ReviewInformationEvent += Review;
    }

    private void OnDisable()
    {
        ReviewInformationEvent -= Review;
    }

    public static void ReviewInfo()
    {
        if (ReviewInformationEvent != null)
        {
            ReviewInformationEvent();
        }
    }

    private void Review()
    {
        StartCoroutine(CallAction(Delay, 0.1f));
    }

    private void StartReview()
    {
        StartCoroutine(CallAction(ChangePage, 0.1f));
    }

    IEnumerator CallAction(System.Action action, float delay)
    {
        // A realtime wait, so it still completes while Time.timeScale is 0.
        yield return new WaitForSecondsRealtime(delay);
        if(action != null)
            action();
    }

    private void Delay()
    {
        if (GameStats.GetSelectStage(GameStats.GetLocation()) == currentStage)
        {
            ChangePage();
        }
    }

    private void ChangePage()
    {
       
    }
    #endregion
}
