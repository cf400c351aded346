using UnityEngine;

/// <summary>
/// Settings panel of the older menu: its hint toggle switches the saved "Line" value and raises
/// HintChanged.
/// </summary>
public class SettingsPanel : MonoBehaviour
{
    public delegate void HintEvent();
    public static event HintEvent HintChanged = () => { };

    public void OnHintButton_Click()
    {
        PlayerPrefsHelper.SetInt("Line", PlayerPrefsHelper.GetInt("Line", 0) == 0 ? 1 : 0);
        HintChanged();
    }
}
