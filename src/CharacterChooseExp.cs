/*
 * Drives the lock state and buttons of one character card in a selection menu, keyed by a
 * character index taken from PlayerPrefs or from the CharacterChange event. InitAll picks the
 * purchase id for that index. InitLocked then decides from the saved bought flag and reward-watch
 * counter whether the character is locked, and InitButtonsGroup shows either the open or the
 * closed button group. While the character is locked, InitButtonsActivation repeats every second
 * and fades the reward and purchase buttons by ad readiness and network reachability. A purchase
 * event or enough watched videos both end in InappBought, which unlocks the card and raises
 * OpenCharacter.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


public class CharacterChooseExp : MonoBehaviour
{
    [Header("Buttons Group")]
    [SerializeField] GameObject buttonsGroupForOpenChar;
    [SerializeField] GameObject buttonsGroupForCloseChar;

    [Header("Reward Button")]
    [SerializeField] GameObject buttonReward;

    [Header("INAPP Button")]
    [SerializeField] GameObject buttonInapp;
    [Header("INAPP id")]
    [SerializeField] int inappId;
    [Header("RewardVideo Count to Unlock")]
    [SerializeField] int rewardCount;
    [SerializeField] Text rewardCountLabel;
    [Header("Hint Preferences")]
    [SerializeField] bool hint = false;
    [SerializeField] GameObject hintObject;
    [SerializeField] Text hintText;
    TweenScale hintTweenScale;
    /// <summary>
    /// White with zero alpha, set in Buffer; assigning it to a button image hides the button
    /// visually without deactivating it.
    /// </summary>
    Color alphaColor;

    TweenScale RewardTween;
    TweenScale InappTween;

    /// <summary>
    /// Character currently shown; used to build PlayerPrefs keys such as Character{index}Bought and
    /// Character{index}RewardWatched.
    /// </summary>
    int index;
    bool locked;


    /// <summary>
    /// The empty default handlers let these events be raised without a null check even when nothing
    /// has subscribed.
    /// </summary>
    public static event _showRewardinEditor showRewardinEditor = (int a) =>
    {
        return;
    };

    public static event OpenCharacterEvent OpenCharacter = () =>
    {
        return;
    };
    public delegate void OpenCharacterEvent();


    public delegate void _showRewardinEditor(int temp);

    /// <summary>
    /// Purchase ids for characters 1 to 4 in order; InitAll reads entries 0 to 3, so those
    /// characters need at least that many entries.
    /// </summary>
    public List<int> inappsId = new List<int>();


  
    void Subscribe()
    {
        AdsManager.RewardReadyEvent += InitButtonsActivation;

        CustomeIAP.SuccessPurchase += InappBought;
        CustomeIAP.Restore += AfterRestore;

        // Handlers run in subscription order, so InitAll reloads rewardCount before InitHint uses
        // it for the remaining-views text.
        CharacterChange.NewCharacterCheck += InitAll;
        CharacterChange.NewCharacterCheck += InitHint;
    }

    void UnSubscribe()
    {
        AdsManager.RewardReadyEvent -= InitButtonsActivation;

        CustomeIAP.SuccessPurchase -= InappBought;
        CustomeIAP.Restore -= AfterRestore;

        CharacterChange.NewCharacterCheck -= InitAll;
        CharacterChange.NewCharacterCheck -= InitHint;
    }

    void OnEnable()
    {
        Subscribe();

        // ChosenCharacter defaults to 0; InitHint then receives the index that InitAll has just
        // stored.
        InitAll(PlayerPrefsHelper.GetInt("ChosenCharacter", 0));
		InitHint(index);
    }

    void OnDisable()
    {
        UnSubscribe();
    }

    void Awake()
    {
        Buffer();
    }

    void InitAll(int _currentPlayer)
    {
        // Character 0 keeps the serialized inappId; character 3, for example, takes inappsId[2].
        // Any other index only logs an error and keeps the previous inappId.
        switch (_currentPlayer)
        {
			case 0:
				break;
			case 1:
				inappId = inappsId[0];
				break;
			case 2:
				inappId = inappsId[1];
				break;
			case 3:
				inappId = inappsId[2];
				break;
			case 4:
				inappId = inappsId[3];
				break;
			default:
				Debug.LogError("в CharacterChooseExp нет inappID для этого перса");
				break;
        }
        // Order matters: InitLocked builds its PlayerPrefs keys from index, and InitButtonsGroup
        // reads the locked flag that InitLocked sets.
        GetIndex(_currentPlayer);
        InitLocked();
        InitButtonsGroup();
    }

    void OnDestroy()
    {
        // Cancels the repeating InitButtonsActivation that InitButtonsGroup starts while the
        // character is locked.
        if (IsInvoking("InitButtonsActivation"))
        {
            CancelInvoke("InitButtonsActivation");
        }
    }

    #region BufferMethods


    void Buffer()
    {
        alphaColor = Color.white; alphaColor.a = 0;
        RewardTween = buttonReward.GetComponent<TweenScale>();
        InappTween = buttonInapp.GetComponent<TweenScale>();
        // InitHint enables and resets this tween, so hintObject needs a TweenScale.
        hintTweenScale = hintObject.GetComponent<TweenScale>();
    }
    #endregion

    #region StatusLogicMethods

    void InitButtonsActivation()
    {
        // Called from RewardReadyEvent, from the repeating invoke and as an ad callback; it
        // changes only image alpha, never active state.
        if (AdsManager.instance.IsRewardReady() == true)
        {
				 buttonReward.GetComponent<Image>().color = Color.white;
        }
        else
        {
            buttonReward.GetComponent<Image>().color = alphaColor;
        }

        // The purchase button is visible only when the IAP instance exists and the device reports
        // carrier or LAN reachability.
        if (CustomeIAP.instance)
        {
            if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork
                 || Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
            {
                buttonInapp.GetComponent<Image>().color = Color.white;

            }
            else
            {
                buttonInapp.GetComponent<Image>().color = alphaColor;
            }
        
        }
		else
		{
			buttonInapp.GetComponent<Image>().color = alphaColor;
		}
    }

    void DeActivateRewardButton()
    {
		buttonReward.GetComponent<Image>().color = alphaColor;
    }

    void GetIndex(int _currentPlayer)
    {
        index = _currentPlayer;
    }

    void InitLocked()
    {
        // Starts locked and is recalculated below.
        locked = true;

        if (CustomeBalance.instance)
        {
            rewardCount = CustomeBalance.RewardMaxCountForCharacter;
        }

		// Character 0 is marked bought on every call, so the first character is never locked.
		PlayerPrefsHelper.SetInt("Character" + 0 + "Bought", 1);

		// When the build's payment parameter is pro, each character shown here is marked bought.
		if (AMConfigsParser.AMBuildParamsInside.payment == "pro")
		{
			PlayerPrefsHelper.SetInt("Character" + index + "Bought", 1);
		}


        // For a character not bought, CheckRewardUnlockStatus decides the lock; with rewardCount 3
        // and 2 views saved it returns true, so the character stays locked.
        if (PlayerPrefsHelper.GetInt("Character" + index + "Bought", 0) == 0)
        {
            locked = CheckRewardUnlockStatus();
        }
        else
        {
            locked = false;
        }
        SetRewardCountLabel();
       
    }

    void InitButtonsGroup()
    {

        if (locked == false)
        {
            buttonsGroupForOpenChar.SetActive(true);
            buttonsGroupForCloseChar.SetActive(false);

        }
        else
        {
            buttonsGroupForOpenChar.SetActive(false);
            buttonsGroupForCloseChar.SetActive(true);

            InitButtonsActivation();
            // The guard keeps a single repeating invoke: the first call comes after 1 second, then
            // one every second until OnDestroy cancels it.
            if (IsInvoking("InitButtonsActivation") == false)
            {
                InvokeRepeating("InitButtonsActivation", 1, 1);
            }
        }
    }


    #endregion

    #region ButtonMethods

    public void StartFreerun()
    {

        PlayerPrefsHelper.SetInt("ChosenCharacter", index);
        PlayerPrefsHelper.SetInt("GameType", 0);
        PlayerPrefsHelper.SetString("GameMode", "FreeRun");

        // ChosenLocation 0, 1 or 2 selects the scene; any other value loads nothing, though the
        // prefs above are already written.
        switch (PlayerPrefsHelper.GetInt("ChosenLocation", 0))
        {
            case 0:
                CustomLevelLoader.LoadLevel("FREERUN_GAME_UI");
                break;
            case 1:
                CustomLevelLoader.LoadLevel("hangar_location_UI");
                break;
            case 2:
                CustomLevelLoader.LoadLevel("depot_UI");
                break;
        }



    }

    public void ShowReward()
    {
        if (AdsManager.instance.IsRewardReady())
        {
            // Records which character the ad is for, then fades the button and hands
            // DeActivateRewardButton, RewardVideoShown and InitButtonsActivation to AdsManager,
            // which decides when each runs.
            PlayerPrefsHelper.SetInt("RewardForCharacter", index);
            DeActivateRewardButton();
            AdsManager.instance.ShowReward(DeActivateRewardButton, RewardVideoShown, InitButtonsActivation);
			SoundPlayer.Instance.PlayClick();
        }
        else
        {
            SoundPlayer.Instance.PlayFail();
        }

		// The hint is refreshed whether or not an ad was shown.
		InitHint(index);
    }

    void RewardVideoShown()
    {
        // The view is counted only while this card is active and enabled; the button fade is
        // refreshed either way.
        if(isActiveAndEnabled == true)
        {
            IncrementRewardWatchCounter();
        }

        InitButtonsActivation();
    }

    public void BuyInapp()
    {
        if (CustomeIAP.instance)
        {
            // InternetManager chooses which callback runs: CallPurchase sends the purchase
            // request, and CallNoInternet opens the no-internet panel.
            InternetManager.instance.InternetRequest(CallPurchase, CallNoInternet);
        }
        else
        {
            SoundPlayer.Instance.PlayFail();
        }

    }

    void CallPurchase()
    {
        // Uses inappId as last set by InitAll for the shown character.
        CustomeIAP.instance.BuyRequest(inappId, false, "character");
        SoundPlayer.Instance.PlayClick();
    }

    void CallNoInternet()
    {
        PanelManager.instance.OpenCooperativePanel(PanelID.NoInternetScreen);
        SoundPlayer.Instance.PlayFail();
    }

	public void InappBought(int id, bool isConsumable)
    {
		// Consumable purchases are ignored; id 8 unlocks the shown character as well as its own
		// inappId does. Only the in-memory locked flag is cleared before the buttons refresh and
		// OpenCharacter is raised.
		if (!isConsumable && (id == inappId || id == 8))
		{
            locked = false;
            InitButtonsGroup();
            OpenCharacter();
        }
    }

    void AfterRestore(int id, bool isConsumable)
    {
        // Restored items are always treated as non-consumable, so each restored id goes through
        // the same unlock check.
        InappBought (id, false);
    }

    public void BigButtonClick()
    {
        // Unlocked characters start a run; locked ones try a rewarded video.
        if (locked == false)
        {
            StartFreerun();
        }
        else
        {
            ShowReward();
        }
    }

    public void AnimationButtonClick(GameObject button)
    {

        TweenScale Tween = button.GetComponent<TweenScale>();
        // Resetting before playing makes a repeated click replay the scale tween from its start.
        Tween.ResetToBeginning();
        Tween.enabled = true;
        Tween.PlayForward();
    }

    #endregion

    #region RewardForBuy

    bool CheckRewardUnlockStatus()
    {
        // Returns true for locked: with rewardCount 3, the character unlocks at 3 or more saved
        // views, and a rewardCount of 0 unlocks at once.
        if (PlayerPrefsHelper.GetInt("Character" + index + "RewardWatched", 0) >= rewardCount)
        {
            return false;
        }

        return true;
    }

    void SetRewardCountLabel()
    {
        if (locked == false)
        {
            rewardCountLabel.text = string.Empty;
        }
        else
        {
            // Shows progress as watched/required, for example 1/3.
            rewardCountLabel.text = PlayerPrefsHelper.GetInt("Character" + index + "RewardWatched", 0).ToString() + "/" + rewardCount.ToString();
        }

    }

    void IncrementRewardWatchCounter()
    {
        PlayerPrefsHelper.SetInt("LastRewardOnCharacter", index);
        // Read-modify-write of the per-character counter, for example 2 becomes 3.
        PlayerPrefsHelper.SetInt("Character" + index + "RewardWatched", PlayerPrefsHelper.GetInt("Character" + index + "RewardWatched", 0) + 1);

        // Reaching rewardCount unlocks through the purchase path, passing the current inappId so
        // the id check in InappBought matches.
        if (PlayerPrefsHelper.GetInt("Character" + index + "RewardWatched", 0) >= rewardCount)
        {
			InappBought(inappId, false);
            PlayerPrefsHelper.SetInt("StopOpenCharacters", 1);
        }

        SetRewardCountLabel();
		// Logs the watch count after the increment, as a string.
		Analytics.Menu_Choose_Character_BuyForAds("true",PlayerPrefsHelper.GetInt("Character" + index + "RewardWatched", 0).ToString());
    }

    #endregion

    #region Hint

    void InitHint(int _currentPlayer)
    {
        // Also overwrites index, so the other methods then work with this character.
        index = _currentPlayer;
        if(hint == false)
        {
            hintObject.SetActive(false);
            return;
        }

        if (PlayerPrefsHelper.GetInt("Character" + _currentPlayer + "Bought", 0) == 1)
        {
            hintObject.SetActive(false);
        }
        else
        {
            hintObject.SetActive(true);
            // Remaining views are rewardCount minus watched views, for example 3 - 1 = 2, inserted
            // into the localized format string.
            hintText.text = string.Format (Localizator.Localize("[parkour_11]"), rewardCount - PlayerPrefsHelper.GetInt("Character" + _currentPlayer + "RewardWatched", 0));
            hintTweenScale.enabled = true;
            hintTweenScale.ResetToBeginning();
        }
    }

    void CheckLastWatchedReward()
    {            
        ProtectedInt LastIndex = PlayerPrefsHelper.GetInt("LastRewardOnCharacter", 0);
        if (LastIndex != 0)
        {
            hint = index == LastIndex;
        }
    }
    #endregion
}
