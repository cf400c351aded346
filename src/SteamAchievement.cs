/*
 * Records achievement state in PlayerPrefsHelper: a flag set to 1 per ID, with a log line on the
 * first unlock only, and a progress count stored under the ID plus "_count".
 */
using UnityEngine;

public class SteamAchievement : MonoBehaviour 
{
  public void UnlockAchievement(string steamID)
   {     
      if(PlayerPrefsHelper.GetInt(steamID, 0) != 1)
      {
         PlayerPrefsHelper.SetInt(steamID, 1);
         Debug.Log("SteamAchievement: Unlock - " + steamID);
      }
   }

  public void SetAchievementProgress(string steamID, int currentProgress, int MaxProgress)
   {
        // Only currentProgress is stored, and an earlier value for the same ID is overwritten.
        PlayerPrefsHelper.SetInt(steamID + "_count", currentProgress);
   }
}
