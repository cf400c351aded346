using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads the game's scenes, and remembers an application pause so that the next scene's
/// controller can handle it on arrival.
/// </summary>
public class CustomLevelLoader : MonoBehaviour
{
    public static bool firstLoad;
    public static bool NeedPause;
    public static bool AppPause;

    public string levelName = "menu";

    public void Load()
    {
        LoadLevel(levelName);
    }

    public static void LoadLevel(string name)
    {
        SceneManager.LoadScene(name);
    }

    public static void LoadLevel(int index)
    {
        SceneManager.LoadScene(index);
    }

    void OnApplicationPause(bool pause)
    {
        AppPause = pause;
        if (pause) NeedPause = true;
    }
}
