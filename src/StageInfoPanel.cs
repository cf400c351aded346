/*
 * Shows one stage of the current location, with its levels, prices and unlock state, and buys it
 * with respect. ReviewInfo raises a static event that redraws every enabled panel for its stored
 * stage. A successful purchase updates GameStats and refreshes the related panels. With too little
 * respect the shop opens, or the no-internet panel when the store is not initialized.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageInfoPanel : MonoBehaviour
{
	public delegate void ReviewInformationDelegate();

	public ModeInfoPanel modeInfo;

	public GameObject newStage;

	public GameObject oldStage;

	public LevelInfoPool levelInfoPool;

	public GameObject levelPrefab;

	public Text buttonText;

	public Text priceRespect;

	public Text priceStar;

	public GameObject alert;

	/// <summary>
	/// Set at the end of ShowStage, and Review and Buy both act on this stage.
	/// </summary>
	private int currentStage;

	public static event ReviewInformationDelegate ReviewInformationEvent;

	private void OnEnable()
	{
		// Subscribing only while enabled keeps disabled panels out of ReviewInfo broadcasts.
		ReviewInformationEvent += Review;
	}

	private void OnDisable()
	{
		ReviewInformationEvent -= Review;
	}

	public static void ReviewInfo()
	{
		if (ReviewInformationEvent != null)
		{
			ReviewInformationEvent();
		}
	}

	private void Review()
	{
		ShowStage(GameStats.GetLocation(), currentStage);
	}

	public void ShowStage(int location, int stage)
	{
		modeInfo.ShowMode(location, stage);
		// Having enough stars counts as owning the stage: the purchase is saved and the new-stage
		// view hidden, without spending any respect.
		if (GameStats.GetBoughtStage(location, stage) || GameInfoParser.instance.GetStar() >= GameInfoParser.instance.GetStageStarPrice(location, stage))
		{
			GameStats.SetBoughtStage(location, stage, bought: true);
			oldStage.SetActive(value: true);
			newStage.SetActive(value: false);
		}
		else
		{
			oldStage.SetActive(value: true);
			newStage.SetActive(value: true);
		}
		alert.SetActive(GameInfoParser.instance.CanBoughtStage(location, stage));
		levelInfoPool.DestroyAllBars();
		// The list is cleared and rebuilt with one bar for each mode entry of the stage, each
		// shown with its index.
		for (int i = 0; i < GameInfoParser.instance.GetLocation()[location].stageInfo[stage].modeInfo.Count; i++)
		{
			levelInfoPool.CreateBar(0, levelPrefab);
			levelInfoPool.ShowInfoPanel(location, stage, i);
		}
		priceRespect.text = GameInfoParser.instance.GetStageStringPriceRespect(location, stage);
		priceStar.text = (Localizator.Localize("[Earn]") + " " + GameInfoParser.instance.GetStageStringPriceStar(location, stage)).ToUpper();
		// Stages are numbered from 1 on the button, so stage 0 reads as mission 1.
		buttonText.text = (Localizator.Localize("[Unblock mission]") + " " + (stage + 1)).ToUpper();
		currentStage = stage;
		LevelInfoPool.ReviewInfo();
	}

	public void Buy()
	{
		if (AudioManager.Instance != null)
		{
			AudioManager.Instance.PlayTap();
		}
		// With 150 respect and a price of 100, the stage is bought and 50 remains. At 99 the shop
		// opens instead.
		if (GameStats.GetRespect() >= GameInfoParser.instance.GetStagePrice(GameStats.GetLocation(), currentStage))
		{
			GameStats.SetBoughtStage(GameStats.GetLocation(), currentStage, bought: true);
			Analytics.Menu_Unlock_Stage(currentStage);
			GameStats.SetRespect(GameStats.GetRespect() - GameInfoParser.instance.GetStagePrice(GameStats.GetLocation(), currentStage));
			GameStats.RespectReview(-GameInfoParser.instance.GetStagePrice(GameStats.GetLocation(), currentStage));
			GameStats.SetSelectStage(GameStats.GetLocation(), currentStage);
			GameStats.SetSelectLevel(GameStats.GetLocation(), 0);
			GameStats.SetStage(GameStats.GetLocation(), currentStage);
			GameStats.SetLevel(GameStats.GetLocation(), 0);
			// The bought stage becomes both selected and current, starting at level 0, before
			// every related panel refreshes.
			GameStats.SetIsSelectedLevel(GameStats.GetLocation(), isSelectedLevel: true);
			LevelInfoPanel.ReviewInfo();
			LevelInfoPool.ReviewInfo();
			StageBigInfoPool.ReviewInfo();
			ReviewInfo();
		}
		else
		{
			OpenShopScreen();
		}
	}

	public void OpenShopScreen()
	{
		// Returns before logging or opening anything when gameInfo.paid is set.
		if (GameInfoParser.instance.gameInfo.paid)
		{
			return;
		}
		// Instance creates a StoreManager object if none exists in the scene.
		if (GenericSingletonClass<StoreManager>.Instance.isInitialized)
		{
			ShopSuccess();
		}
		else
		{
			InternetFail();
		}
		Analytics.Open_Shop("stageScreen");
	}

	private void ShopSuccess()
	{
		Analytics.Menu_Shop();
		PanelManager.instance.OpenCooperativePanel(PanelID.ShopScreen);
		// With autoInappCall on, a purchase of the large gold pack starts as soon as the shop
		// opens.
		if (GenericSingletonClass<BalancerManager>.Instance.adsSettings.autoInappCall)
		{
			GenericSingletonClass<StoreManager>.Instance.Buy(GameStats.large_gold_packID, "Stage");
		}
	}

	private void InternetFail()
	{
		PanelManager.instance.OpenCooperativePanel(PanelID.NoInternetScreen);
	}
}
