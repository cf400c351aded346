using UnityEngine;

/// <summary>
/// State of one runner race, shared as statics: mode, type and level come from the menu's choice,
/// heartCount counts lives lost, whoisfirst marks that someone has finished.
/// </summary>
public class GAME_CONTROLLER : MonoBehaviour
{
    public static GAME_CONTROLLER instance;
    public static int heartCount;
    public static bool whoisfirst;
    public static bool helpJump;

    public static string GameMode => LevelSelect.GameMode;
    public static int GameType => PlayerPrefsHelper.GetInt("GameType", 0);
    public static int Level => PlayerPrefsHelper.GetInt("Level", 0);
    public static int Distance => CustomeBalance.LevelDistance[Mathf.Max(Level, 1) - 1];
    public static Transform HeroTransform => NewBehaviourScript.instance.transform;

    public GameObject buttons;

    void Awake()
    {
        instance = this;
        heartCount = 0;
        whoisfirst = false;
        helpJump = false;
    }

    public void ShowButtons()
    {
        buttons.SetActive(true);
    }
}
