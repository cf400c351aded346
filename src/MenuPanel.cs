/*
 * Drives the main menu: location buttons, the stored location's stage list, the respect counter
 * and a profile card with avatar, level and experience. OnShow draws everything through OnReview
 * and wires the location buttons. PanelManager also calls OnReview alone when a panel above the
 * menu closes, so the menu refreshes without adding listeners twice. Picking a location stores it
 * and redraws only the location parts.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuPanel : BasePanel
{
    [SerializeField]
    public ProfilePanelInfo profilePanelinfo;
    [SerializeField]
    public RespectPanelInfo respectPanelInfo;
    [SerializeField]
    public LocationPanelInfo locationInfo;
    [SerializeField]
    public GameObject modePrefab;
    [SerializeField]
    public List<LocationButtonInfo> locationButtonsInfos = new List<LocationButtonInfo>();

    private int currentNum;

    public override void OnShow()
    {
        base.OnShow();
        OnReview();
        Subscribe();
    }

    public override void OnReview()
    {
        base.OnReview();
        LocationButtonInfoReview();
        LocationInfoReview();
        RespectReview();
        ProfileReview();
    }

    public void OpenCharacterScreen()
    {
        PanelManager.instance.OpenPanel(PanelID.CharacterScreen);
    }

    public void OpenStageScreen()
    {
        PanelManager.instance.OpenPanel(PanelID.StageScreen);
    }

    /// <summary>
    /// Clears the menu flags and replaces every open panel with the loading screen, which hides the
    /// menu and unbinds its buttons.
    /// </summary>
    public void Play()
    {
        GameStats.inMenu = false;
        GameStats.fullLoading = false;
        PanelManager.instance.OpenPanel(PanelID.LoadingScreen);
    }

    private void LocationButtonInfoReview()
    {
        // The i == j check fills only indexes below both counts: with 5 buttons and 3 locations,
        // buttons 0 to 2 are set and 3 and 4 are left untouched.
        for (int i = 0; i < locationButtonsInfos.Count; i++)
        {
            for (int j = 0; j < GameInfoParser.instance.GetLocation().Count; j++)
            {
                if (i == j)
                {
                    locationButtonsInfos[i].name.text = GameInfoParser.instance.GetLocationName(i);
                    locationButtonsInfos[i].progress.fillAmount = GameInfoParser.instance.GetStarProgressFromLocation(i);
                    locationButtonsInfos[i].locationSign.sprite = GameInfoParser.instance.GetLocationSign(i);
                    // The Active bool is true only on the button of the stored location.
                    locationButtonsInfos[i].stateAnim.SetBool("Active", GameStats.GetLocation() == i);
                    // The full-progress mark shows once the location's stars reach or pass its
                    // maximum.
                    locationButtonsInfos[i].fullProgress.SetActive(GameInfoParser.instance.GetStarFromLocation(i) >= GameInfoParser.instance.GetMaxStarFromLocation(i));
                    locationButtonsInfos[i].alert.SetActive(false);
                }
            }
        }
    }

    private void LocationInfoReview()
    {
        // Name, icon and stage list all follow the stored location index, which must be valid for
        // GetLocation().
        locationInfo.name.text = GameInfoParser.instance.GetLocationName(GameStats.GetLocation());
        locationInfo.icon.sprite = GameInfoParser.instance.GetLocationIcon(GameStats.GetLocation());
        locationInfo.stagesName.text = "Stages";

        // Clearing first keeps exactly one bar per stage of the stored location after every
        // redraw.
        locationInfo.stageInfoPool.DestroyAllBars();

        for (int i = 0; i < GameInfoParser.instance.GetLocation()[GameStats.GetLocation()].stageInfo.Count; i++)
        {
            locationInfo.stageInfoPool.CreateBar(0, modePrefab);
            locationInfo.stageInfoPool.ShowInfoPanel(GameStats.GetLocation(), i);
        }
    }

    private void Subscribe()
    {
        // Uses the same index pairing as LocationButtonInfoReview, so only buttons with a matching
        // location get a Select listener.
        for (int i = 0; i < locationButtonsInfos.Count; i++)
        {
            for (int j = 0; j < GameInfoParser.instance.GetLocation().Count; j++)
            {
                if (i == j)
                {
                    Sub(i);
                }
            }
        }
    }

    private void Sub(int val)
    {
        locationButtonsInfos[val].button.onClick.AddListener(delegate { Select(val); });
    }

    private void Unsubscribe()
    {
        for (int i = 0; i < locationButtonsInfos.Count; i++)
        {
            for (int j = 0; j < GameInfoParser.instance.GetLocation().Count; j++)
            {
                if (i == j)
                {
                    Unsub(i);
                }
            }
        }
    }

    private void Unsub(int val)
    {
        locationButtonsInfos[val].button.onClick.RemoveAllListeners();
    }

    public override void OnHide()
    {
        base.OnHide();
        Unsubscribe();
    }

    public override void Back()
    {
        base.Back();
        // The exit screen opens on top of the menu rather than replacing it.
        PanelManager.instance.OpenCooperativePanel(PanelID.ExitScreen);
    }

    private void Select(int location)
    {
        GameStats.SetLocation(location);
        LocationButtonInfoReview();
        LocationInfoReview();
    }

    private void RespectReview()
    {
        string respectString = GameStats.GetRespect().ToString("00000000");

        respectPanelInfo.respectCount.text = GameStats.RescpectTextFormat(respectString);
        respectPanelInfo.alert.SetActive(false);
    }

    private void ProfileReview()
    {
        int character = GameStats.GetCharacter();
        int skin = GameStats.GetSkin(GameStats.GetCharacter());
        int currentLevel = GameStats.GetProfileLevel();
        int currentExp = GameStats.GetProfileExp();
        int currentMaxExp = GameStats.TotalExperience(currentLevel);

        profilePanelinfo.avatar.sprite = GameInfoParser.instance.GetSkinIcon((Characters)character, (Skins)skin);
        profilePanelinfo.avatar.SetNativeSize();
        // After the native size is set, the avatar shrinks to a quarter per side: 400 by 600
        // becomes 100 by 150.
        profilePanelinfo.avatar.gameObject.GetComponent<RectTransform>().sizeDelta = profilePanelinfo.avatar.gameObject.GetComponent<RectTransform>().sizeDelta * 0.25f;
        profilePanelinfo.level.text = " LVL " + currentLevel;
        profilePanelinfo.experienceCount.text = currentExp + "/" + currentMaxExp;
        // Float division gives the bar fraction: 30 of 120 experience fills it to 0.25.
        profilePanelinfo.experienceCountFill.fillAmount = (float)currentExp / (float)currentMaxExp;
    }
}
