using UnityEngine;

/// <summary>
/// In-game menu canvas: holds the menu and pause panels for other scripts.
/// </summary>
public class GameMenuCanvas : MonoBehaviour
{
    public static GameMenuCanvas Instance;
    public GameObject menuPanel;
    public GameObject pausePanel;

    void Awake()
    {
        Instance = this;
    }
}
