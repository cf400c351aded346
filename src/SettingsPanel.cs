using UnityEngine;

/// <summary>
/// Settings panel of the older menu: ArrowNew listens to its HintChanged.
/// </summary>
public class SettingsPanel : MonoBehaviour
{
    public delegate void HintEvent();
    public static event HintEvent HintChanged = () => { };
}
