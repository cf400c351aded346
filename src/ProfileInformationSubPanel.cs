/*
 * Shows the profile header: the selected character's skin icon, the profile level, experience
 * progress, a VIP marker and an alert. ReviewPanel refreshes both the in-app part and the profile
 * part. The in-app part also reruns on InAppHandler's review event, which is added in
 * SubscribePanel and removed in UnsubscribePanel. The profile button opens the character panel and
 * logs the screen view.
 */
using UnityEngine;
using UnityEngine.UI;
public class ProfileInformationSubPanel : UIManager.SubPanel 
{
	#region Serialize Fields
	[SerializeField]
	private Text[] experienceCount;
	[SerializeField]
	private Image avatar;
	[SerializeField]
	private Text level;
	[SerializeField]
	private Image experienceCountFill;
	[SerializeField]
	private Text bonusExperienceCount;
	[SerializeField]
	private GameObject vip;
	[SerializeField]
	private GameObject alert;
    [SerializeField]
    private Button profileButton;
	#endregion
    #region Methods
    #region Override
    protected override void SubscribePanel()
	{
		base.SubscribePanel();
        InAppHandler.ReviewInformationInAppEvent += ReviewInapp;
        if (profileButton != null)
        {
            profileButton.onClick.AddListener(OpenCharacterScreen);
        }
    }
	protected override void UnsubscribePanel()
	{
		base.UnsubscribePanel();
        InAppHandler.ReviewInformationInAppEvent -= ReviewInapp;
        if (profileButton != null)
        {
            profileButton.onClick.RemoveAllListeners();
        }
	}
    #endregion
    #region Public
    public override void ReviewPanel()
    {
        base.ReviewPanel();
        ReviewInapp();
        ProfileReview();
    }
    #endregion
    #region Private
    private void ReviewInapp()
    {
        if (vip != null)
        {
            // The VIP marker shows when the bought count for VipID is above zero.
            vip.SetActive(GameStats.GetBoughtPurchase(GameStats.VipID) > 0);
        }
        if (alert != null)
        {
            alert.SetActive(GameInfoParser.instance.CanBoughtSkinOrCharacter());
        }
    }
    private void ProfileReview()
	{
		int character = GameStats.GetCharacter();
		int skin = GameStats.GetSkin(GameStats.GetCharacter());
		int profileLevel = GameStats.GetProfileLevel();
		int profileExperience = GameStats.GetProfileExp();
		int levelExperience = GameStats.TotalExperience(profileLevel);
		if (avatar != null)
		{
			avatar.sprite = GameInfoParser.instance.GetSkinIcon((Characters)character, (Skins)skin);
			avatar.SetNativeSize();
			// SetNativeSize first sizes the image to the sprite, then the size is cut to a third.
			// For example, a 300x300 sprite ends up 100x100.
			avatar.gameObject.GetComponent<RectTransform>().sizeDelta = avatar.gameObject.GetComponent<RectTransform>().sizeDelta / 3f;
		}
		if (level != null)
		{
			level.text = profileLevel.ToString();
		}
		// Each assigned text shows the same 'current/needed' string, for example 250/1000. The
		// array itself is read without a null check.
		for (int i = 0; i < experienceCount.Length; i++)
		{
			if (experienceCount[i] != null)
			{
				experienceCount[i].text = profileExperience + "/" + levelExperience;
			}
		}
		if (experienceCountFill != null)
		{
			// Fill is current experience over the experience needed for the level: 250/1000 gives
			// 0.25.
			experienceCountFill.fillAmount = ((float)profileExperience / (float)levelExperience);
		}
	}
    #endregion
    #endregion
    
    #region Calls
    void OpenCharacterScreen()
    {
        UIManager.PanelManager.Instance.OpenPanel(typeof(CharacterPanel), UIManager.PanelPosition.Last);
        Analytics.CharacterScreen_Show();
    }
	#endregion
}
