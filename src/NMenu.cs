using UnityEngine;

/// <summary>
/// Main menu marker: Instance exists while a menu is loaded; AutoUnlock opens the next level.
/// </summary>
public class NMenu : MonoBehaviour
{
    public static NMenu Instance;
    public static bool AutoUnlock;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }
}
