/*
 * ShowInfoPanel fills the stage panel last handed out by a create call.
 */
using UnityEngine;
using UnityEngine.UI.Extensions;

public class StageInfoPool : BarPool
{
    public void ShowInfoPanel(int location, int stage)
    {
        Bar.GetComponent<ModeInfoPanel>().ShowMode(location, stage);        
    }    
}
