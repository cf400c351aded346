using UnityEngine;

/// <summary>
/// In-game menu of the runner; its State tells the hero scripts whether the run goes on, is
/// paused, won or lost. The third life lost loses the run.
/// </summary>
public class NGameMenu : MonoBehaviour
{
    public enum NGameMenuState
    {
        Normal,
        Pause,
        Win,
        Loss
    }

    public static NGameMenu Instance;
    public NGameMenuState State;

    void Awake()
    {
        Instance = this;
    }

    void OnEnable()
    {
        Collisions.HeroFall += HeroFall;
    }

    void OnDisable()
    {
        Collisions.HeroFall -= HeroFall;
    }

    void HeroFall(int lives)
    {
        if (lives >= 3)
            State = NGameMenuState.Loss;
    }

    public void OnPlayBackButton_Click()
    {
        State = NGameMenuState.Normal;
    }
}
