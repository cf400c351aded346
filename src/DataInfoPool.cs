/*
 * ShowInfoPanel fills the panel last handed out by a create call.
 */
using UnityEngine;

public class DataInfoPool : BarPool
{
    public void ShowInfoPanel(int character, CharacterData type)
    {
        Bar.GetComponent<DataInfoPanel>().ShowMode(character, type);
    }
}
