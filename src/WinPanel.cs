using UnityEngine;

/// <summary>
/// The end-of-session window: on opening it adds the session's experience to the chosen
/// character, one skill point per level gained, and its buttons pass the player's choice on.
/// </summary>
public class WinPanel : MonoBehaviour
{
    public delegate void NoParameterEvent();
    public static event NoParameterEvent OnMenuButton_Check = delegate { };
    public static event NoParameterEvent OnToContinue_Check = delegate { };
    public static event NoParameterEvent OnToFinal_Check = delegate { };
    public static event NoParameterEvent OnRestart_Check = delegate { };
    public static event NoParameterEvent LevelUpCheck = delegate { };

    void OnEnable()
    {
        AddExperience();
    }

    /// <summary>
    /// Level n+1 needs ExperienceForNextLevel * CoefficientLevelUp * (n+1); 1000, 1.2 and level 0
    /// need 1200. The session's experience is cleared so it counts once.
    /// </summary>
    void AddExperience()
    {
        int pers = PlayerPrefsHelper.GetInt("ChosenCharacter");
        string expKey = "tempCurrentExperience_Character" + pers;
        string levelKey = "tempCurrentLevel_Character" + pers;
        string pointsKey = "PointsExperience_Character" + pers;
        int experience = PlayerPrefsHelper.GetInt(expKey) + PlayerPrefsHelper.GetInt("ExperienceForWinCommon") + PlayerPrefsHelper.GetInt("ExperienceForTricks");
        int level = PlayerPrefsHelper.GetInt(levelKey);
        bool levelUp = false;
        while (level < PlayerPrefsHelper.GetInt("MaxLevel"))
        {
            int need = (int)(PlayerPrefsHelper.GetInt("ExperienceForNextLevel") * PlayerPrefsHelper.GetFloat("CoefficientLevelUp") * (level + 1));
            if (need <= 0 || experience < need) break;
            experience -= need;
            level++;
            PlayerPrefsHelper.SetInt(pointsKey, PlayerPrefsHelper.GetInt(pointsKey) + 1);
            levelUp = true;
        }
        PlayerPrefsHelper.SetInt(expKey, experience);
        PlayerPrefsHelper.SetInt(levelKey, level);
        PlayerPrefsHelper.SetInt("ExperienceForWinCommon", 0);
        PlayerPrefsHelper.SetInt("ExperienceForTricks", 0);
        if (levelUp) LevelUpCheck();
    }

    public void OnMenuButton_Click() { OnMenuButton_Check(); }
    public void OnToContinue_Click() { OnToContinue_Check(); }
    public void OnToFinal_Click() { OnToFinal_Check(); }
    public void OnRestart_Click() { OnRestart_Check(); }
}
