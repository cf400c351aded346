/*
 * Offers the player extra time in exchange for watching a rewarded ad, and pauses the game while
 * the panel is open. ShowPanel reads the current level's timer settings to fill in the offered
 * seconds, saves Time.timeScale and sets it to zero; HidePanel writes the saved scale back. The
 * reward button plays a rewarded ad whose success callback raises the add-time event and closes
 * the panel. The close button closes the panel without a reward.
 */
using UnityEngine;
using UnityEngine.UI;

public class AddTimeSubPanel : UIManager.SubPanel 
{
	#region Serialize Fields
	[SerializeField]
	private Button rewardButton;
	[SerializeField]
	private Button closeButton;
	[SerializeField]
	private Text addTimeText;
	#endregion
	#region Fields
	private LevelsInfo currentModeSettings;
	private TimerSettings currentTimerSettings;
	/// <summary>
	/// Holds the scale that ShowPanel found, so each HidePanel relies on a ShowPanel having run
	/// before it.
	/// </summary>
	private float currentTimeScale;
	#endregion
	#region Override
	protected override void SubscribePanel()
	{
		base.SubscribePanel();
		if (rewardButton != null)
		{
			rewardButton.onClick.AddListener(CallReward);
		}
		if (closeButton != null)
		{
			closeButton.onClick.AddListener(Close);
		}
	}
	protected override void UnsubscribePanel()
	{
		base.UnsubscribePanel();
		if (rewardButton != null)
		{
			rewardButton.onClick.RemoveAllListeners();
		}
		if (closeButton != null)
		{
			closeButton.onClick.RemoveAllListeners();
		}
	}
	#endregion
	#region Methods
	#region Private
	void ModeReview()
	{
		currentModeSettings = GameInfoParser.instance.LevelInfo (GameStats.GetFreeRunMode (),
			GameStats.GetLocation (),
			GameStats.GetStage (GameStats.GetLocation ()),
			GameStats.GetLevel (GameStats.GetLocation ()));
		currentTimerSettings = currentModeSettings.timerSettings;
		string addTime = LocalizeSpace.Localizator.Instance.GetWord("AddXseconds");
		// The localized phrase carries a '#' placeholder, and every '#' is replaced: with
		// addTimeFromAddTimePanel of 10, each '#' becomes '10'.
		addTime = addTime.Replace("#", currentTimerSettings.addTimeFromAddTimePanel + string.Empty);
		addTimeText.text = addTime;
	}
	void Close()
	{
		AudioManager.Instance.PlayTap();
		Analytics.CloseAddTimePanel ();
		UIManager.PanelManager.Instance.ClosePanel (typeof (AddTimePanel));
	}
	#endregion
	#region Override
	public override void ShowPanel()
	{
		base.ShowPanel();
		Analytics.OpenAddTimePanel();
		ModeReview();
		// The scale must be saved before it is zeroed; saving it afterwards would store 0, and
		// HidePanel would keep the game paused.
		currentTimeScale = Time.timeScale;
		Time.timeScale = 0;
	}
	#endregion
	#endregion
	#region Override
	public override void HidePanel()
	{
		base.HidePanel();
		Time.timeScale = currentTimeScale;
	}
	#endregion
	#region Calls
	void CallReward()
	{
		AudioManager.Instance.PlayTap ();
		InterstitialManager.Instance.ShowReward ("AddTimePanel", null, SuccessReward);
	}

	/// <summary>
	/// This is the success callback handed to InterstitialManager. It raises the add-time event and
	/// then goes through Close, which also plays the tap sound and logs the close.
	/// </summary>
	void SuccessReward()
	{
		ModelManager.CallAddTimePanelEvent ();
		Close ();
	}
	#endregion
}
