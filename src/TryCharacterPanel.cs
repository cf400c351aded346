/*
 * Offers a character to try, in one of two modes chosen by whether GameStats.tryGame equals the
 * balancer's current game number. The free mode loads the level with the character active; the
 * paid mode buys the character for respect. OnShow picks the character, fills the panel, pauses
 * the game by setting Time.timeScale to 0 and subscribes to respect changes. OnHide restores the
 * saved time scale and unsubscribes. The mode test is repeated in OnShow, CharacterReview, Close
 * and TryCharacter, so tryGame must stay unchanged until the player acts.
 */
using UnityEngine;
using UnityEngine.UI;




public class TryCharacterPanel : BasePanel
{
    #region FIELD
    public RespectPanelInfo respectPanelInfo;

	public TryCharacterPanelInfo characterPanelInfo;

	public GameObject dataPrefab;

	public Image characterImage;

    public Text tryText;

    public Text mainButtonText;

    int currentTryCharacter;
    int currentLocation;
    int currentStage;
    int currentLevel;
    float currentTimeScale;
    #endregion

    #region METHOD
    public override void OnShow()
	{
		base.OnShow();

        RespectReview();

        currentLocation = GameStats.GetLocation();
        currentStage = GameStats.GetStage(currentLocation);
        currentLevel = GameStats.GetLevel(currentLocation);

        // A stored 0 becomes 1 before the paid branch below reads it.
        if(GameStats.tryCharacter == 0)
        {
            GameStats.tryCharacter = 1;
        }

        if (GameStats.tryGame == BalancerManager.Instance.currentNumberOfGame())
        {
            // The CharacterForTry counter defaults to -1, so the first free offer stores 0. It
            // wraps at the not-bought count: with 3 not-bought characters, a stored 2 becomes 3
            // and is reset to 0.
            int tryCharacterCounter = PlayerPrefs.GetInt("CharacterForTry", -1);
            tryCharacterCounter++;
            if(tryCharacterCounter >= GameInfoParser.instance.NotBoughtCharacter().Count)
            {
                tryCharacterCounter = 0;
            }
            PlayerPrefs.SetInt("CharacterForTry", tryCharacterCounter);
            currentTryCharacter = GameInfoParser.instance.nextNotBoughtCharacter();
        }
        else
        {
            currentTryCharacter = GameStats.tryCharacter;
        }

        if(GameStats.tryGame == BalancerManager.Instance.currentNumberOfGame())
        {
            Analytics.OpenTryCharacter(GameInfoParser.instance.GetCharacter()[currentTryCharacter].name, true);
        }
        else
        {
            Analytics.OpenTryCharacter(GameInfoParser.instance.GetCharacter()[currentTryCharacter].name, false);
        }
        CharacterReview(currentTryCharacter);

        // The previous scale is saved for OnHide; LoadLevel separately sets it to 1 before
        // loading.
        currentTimeScale = Time.timeScale;
        Time.timeScale = 0;

        Subscribe();

        // The plus animation on the respect counter runs only when the game is not paid.
        respectPanelInfo.plusAnim.SetBool("Active", !GameInfoParser.instance.gameInfo.paid);
    }

    public override void OnHide()
	{
		base.OnHide();
        Time.timeScale = currentTimeScale;

        Unsubscribe();
    }

	public override void Back()
	{
		base.Back();
		Close();
	}

	public void Close()
	{
		PlayTap();

        // The free-try check is taken before the show count grows and tryGame is cleared, so the
        // LoadLevel branch follows the mode the panel was shown in.
        bool freeTry = GameStats.tryGame == BalancerManager.Instance.currentNumberOfGame();

        // Closing without trying still counts as a shown offer and turns the try flag off.
        GameStats.tryCharacterActive = false;
        GameStats.AddShowTryCharacter();
        GameStats.tryGame = 0;

        if (freeTry)
        {
            Analytics.CloseTryCharacter(GameInfoParser.instance.GetCharacter()[currentTryCharacter].name, true);
            LoadLevel();
        }
        else
        {
            Analytics.CloseTryCharacter(GameInfoParser.instance.GetCharacter()[currentTryCharacter].name, false);
            PanelManager.instance.ClosePanel(PanelID.TryCharacterScreen);
        }
	}

	private void CharacterReview(int character)
	{
		// The native size is read only for its aspect ratio, then the width is set to 980, so a
		// 400 by 600 sprite ends at 980 by 1470.
		characterImage.sprite = GameInfoParser.instance.GetSkinIcon((Characters)character, Skins.Skin1);
        characterImage.SetNativeSize();
        Vector2 originalSize = characterImage.gameObject.GetComponent<RectTransform>().sizeDelta;
        characterImage.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(1, originalSize.y / originalSize.x) * 980;

        characterPanelInfo.name.text = GameInfoParser.instance.GetCharacterName(character);
		characterPanelInfo.characteristicName.text = Localizator.Localize("[Characteristics]");
		// Old rows are destroyed first, so reopening does not stack a second set.
		characterPanelInfo.dataInfoPool.DestroyAllBars();
        if (GameStats.tryGame == BalancerManager.Instance.currentNumberOfGame())
        {
            tryText.text = Localizator.Localize("[TryFree]");
            mainButtonText.text = Localizator.Localize("[TryItOut]").ToUpper();
        }
        else
        {
            string tryForSoft = Localizator.Localize("[TryPaid]");
            // "respect" in the price text becomes "#", then the price text replaces "#" in the
            // localized line. A price of "500 respect" in "Try for #" gives "Try for 500 #".
            string characterCostString = GameInfoParser.instance.GetCharacterStringPrice(character) + string.Empty;
            characterCostString = characterCostString.Replace("respect", "#");
            tryForSoft = tryForSoft.Replace("#", characterCostString);
            tryText.text = tryForSoft;
            mainButtonText.text = Localizator.Localize("[ss_purchase]").ToUpper();
        }
        // One row per dataInfo entry; each CreateBar is followed by ShowInfoPanel with that
        // entry's type.
        for (int i = 0; i < GameInfoParser.instance.gameInfo.dataInfo.Count; i++)
		{
			characterPanelInfo.dataInfoPool.CreateBar(0, dataPrefab);
			characterPanelInfo.dataInfoPool.ShowInfoPanel(character, GameInfoParser.instance.gameInfo.dataInfo[i].type);
		}
	}

	/// <summary>
	/// The free path marks the try active, records the chosen character and loads the level. The
	/// paid path clears tryGame before the price check, so it is cleared even when the player
	/// cannot pay.
	/// </summary>
	public void TryCharacter()
	{
        if(GameStats.tryGame == BalancerManager.Instance.currentNumberOfGame())
        {
            Analytics.BuyTryCharacter(GameInfoParser.instance.GetCharacter()[currentTryCharacter].name, true);
            GameStats.tryCharacterActive = true;
            GameStats.tryCharacter = currentTryCharacter;
            LoadLevel();
        }
        else
        {
            Analytics.BuyTryCharacter(GameInfoParser.instance.GetCharacter()[currentTryCharacter].name, false);
            GameStats.tryGame = 0;
            // The price is looked up by GameStats.tryCharacter, which is what OnShow showed in
            // paid mode. With 1200 respect and a price of 1000, 200 is left and RespectReview
            // receives -1000.
            if(GameStats.GetRespect() >= GameInfoParser.instance.GetCharacterPrice(GameStats.tryCharacter))
            {
                GameStats.SetRespect(GameStats.GetRespect() - GameInfoParser.instance.GetCharacterPrice(GameStats.tryCharacter));
                GameStats.RespectReview(-GameInfoParser.instance.GetCharacterPrice(GameStats.tryCharacter));
                // The bought character also becomes the current and selected one, and the offer
                // counts as shown.
                GameStats.SetBoughtCharacter(GameStats.tryCharacter, true);
                GameStats.SetCharacter(GameStats.tryCharacter);
                GameStats.SetSelectCharacter(GameStats.tryCharacter);

                GameStats.tryCharacterActive = false;
                GameStats.AddShowTryCharacter();

                PanelManager.instance.ClosePanel(PanelID.TryCharacterScreen);
            }
            else if (!GameInfoParser.instance.gameInfo.paid)
            {
                Analytics.Menu_Shop();
                // Menu_Shop is logged before the store check, so it is also sent on the
                // no-internet path.
                if (StoreManager.Instance.isInitialized)
                {
                    ShopSuccess();
                }
                else
                {
                    InternetFail();
                }
            }
        }
    }

    private void ShopSuccess()
    {
        PanelManager.instance.OpenCooperativePanel(PanelID.ShopScreen);
        if (BalancerManager.Instance.adsSettings.autoInappCall)
        {
            StoreManager.Instance.Buy(GameStats.large_gold_packID, "TryCharacter");
        }
    }

    private void InternetFail()
    {
        PanelManager.instance.OpenCooperativePanel(PanelID.NoInternetScreen);
    }


    private void LoadLevel()
	{
		Time.timeScale = 1;
        // The time scale goes back to 1 before the loading screen, since OnShow had set it to 0.
        GameStats.fullLoading = false;
        PanelManager.instance.OpenPanel(PanelID.LoadingScreen);
	}

    /// <summary>
    /// Opens the shop without starting a purchase. Open_Shop is logged whatever the store state,
    /// but only in an unpaid game.
    /// </summary>
    public void OpenShopScreen()
    {
        if (!GameInfoParser.instance.gameInfo.paid)
        {
            PlayTap();
            if (StoreManager.Instance.isInitialized)
            {
                ShopSuccessWithouBuy();
            }
            else
            {
                InternetFail();
            }
            Analytics.Open_Shop("TryCharacterPanel");
        }
    }

    private void ShopSuccessWithouBuy()
    {
        PanelManager.instance.OpenCooperativePanel(PanelID.ShopScreen);
    }

    private void RespectReview()
    {
        // The custom format zero-pads to at least eight digits, so 1234 becomes "00001234".
        string string0 = GameStats.GetRespect().ToString("00000000");

        respectPanelInfo.respectCount.text = GameStats.RescpectTextFormat(string0);
        respectPanelInfo.alert.SetActive(false);
    }

    private void RespectEvent(int money)
    {
        // Gains get a plus sign; losses already carry the minus from the int, so -50 shows "-50"
        // and 0 shows "0".
        if(money>0)
        {
            respectPanelInfo.bonusRespectCount.text = "+" + money;
        }
        else
        {
            respectPanelInfo.bonusRespectCount.text = string.Empty + money;
        }
        respectPanelInfo.anim.SetTrigger("Active");
        RespectReview();
    }
    #endregion

    #region EVENT

    private void Subscribe()
    {
        // Subscribed in OnShow and removed in OnHide, so updates arrive only between the two.
        RespectInAppHandler.ReviewRespectInformationEvent += RespectEvent;
    }

    private void Unsubscribe()
    {
        RespectInAppHandler.ReviewRespectInformationEvent -= RespectEvent;
    }

    #endregion
}



/// <summary>
/// Serializable so that its fields can be assigned inside TryCharacterPanel in the Unity inspector.
/// </summary>
[System.Serializable]
public class TryCharacterPanelInfo
{
    public Text name;

    public Text characteristicName;

    public DataInfoPool dataInfoPool;
}
