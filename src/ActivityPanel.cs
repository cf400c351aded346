/*
 * Groups references to UI elements (texts, images, animators, objects and a button) into four
 * plain holders for a location button, a location panel, a respect counter and a player profile.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Without this attribute Unity does not serialize a plain class, so these fields would neither
/// appear in the inspector nor keep their assigned references.
/// </summary>
[System.Serializable]
public class LocationButtonInfo
{
    public Text name;
    public Image progress;
    public Image locationSign;
    public Animator stateAnim;
    public GameObject alert;
    public GameObject fullProgress;
    public Button button;
}
[System.Serializable]
public class LocationPanelInfo
{
    public Text name;
    public Image icon;
    public Text stagesName;
    public StageInfoPool stageInfoPool;
}
[System.Serializable]
public class RespectPanelInfo
{
    public Text respectCount;
    public Text bonusRespectCount;
    public GameObject alert;
    public Animator anim;
    public Animator plusAnim;
}
[System.Serializable]
public class ProfilePanelInfo
{
    public Image avatar;
    public Text level;
    public Text experienceCount;
    public Image experienceCountFill;
    public Text bonusExperienceCount;
}
