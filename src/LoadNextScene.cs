/*
 * Waits for CustomResourcesManager to report its plugin ready, then initialises localization and
 * marks the first launch (deleting "gcc_configs" and logging it once). If the tutorial is done it
 * loads the menu. Otherwise it resets location, level, stage and their selections to 0 and opens
 * the game scene.
 */
using CustomCode;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadNextScene : MonoBehaviour
{
    void OnEnable()
    {
        CustomResourcesManager.isInitPlugin(Init);
    }

    void Init()
    {
        Localizator.Init();
        
        if (GameStats.GetFirstLaunch())
        {
            GameStats.SetFirstLaunch(false);
            PlayerPrefs.DeleteKey("gcc_configs");
            Analytics.FirstLaunch();
        }

        if (GameStats.GetTutorialComplete())
        {
            SceneManager.LoadScene("Menu");
        }
        else
        {
            GameStats.SetLocation(0);
            GameStats.SetLevel(0, 0);
            GameStats.SetStage(0, 0);
            GameStats.SetSelectLevel(0, 0);
            GameStats.SetSelectStage(0, 0);
            SceneManager.LoadScene("FREERUN_GAME_UI");
        }
    }
}
