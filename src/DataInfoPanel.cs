/*
 * Fills one info panel for a character's data entry from GameInfoParser: its name, a fill bar, and
 * a current/max label, e.g. current 4 with max 10 shows "4/10".
 */
using UnityEngine;
using UnityEngine.UI;

public class DataInfoPanel : MonoBehaviour
{
    public Text dataName;
    public Image progress;
    public Text textProgress;

    public void ShowMode(int character, CharacterData type)
    {
        dataName.text = GameInfoParser.instance.GetNameDataFromCharacter(type);
        progress.fillAmount = GameInfoParser.instance.GetProgressDataFromCharacter(character, type);

        textProgress.text = GameInfoParser.instance.GetDataFromCharacter(character, type) + "/" +
        GameInfoParser.instance.GetMaxLevelDataFromCharacter(type);
    }
}
