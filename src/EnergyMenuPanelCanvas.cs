using UnityEngine;

/// <summary>
/// Energy panel of the menu. "Energy" counts spent units; while some are spent and energy is not
/// bought, one unit comes back every GlobalEnergyWaitingTime seconds.
/// </summary>
public class EnergyMenuPanelCanvas : MonoBehaviour
{
    public static EnergyMenuPanelCanvas instance;
    public static float GlobalEnergyWaitingTime = 600f;
    public static int maxEnergy = 5;
    public static int startEnergy = 5;

    public bool timer;
    public int seconds;
    private float elapsed;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        timer = PlayerPrefsHelper.GetInt("EnergyBought", 0) != 1 && PlayerPrefsHelper.GetInt("Energy", 0) > 0;
        if (!timer)
        {
            elapsed = 0f;
            seconds = 0;
            return;
        }
        elapsed += Time.unscaledDeltaTime;
        if (elapsed >= GlobalEnergyWaitingTime)
        {
            elapsed = 0f;
            PlayerPrefsHelper.SetInt("Energy", PlayerPrefsHelper.GetInt("Energy", 0) - 1);
        }
        seconds = (int)elapsed;
    }
}
