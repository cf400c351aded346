/*
 * Controls one character card in the selection menu, identified by its GameObject name parsed as
 * an integer. In Awake the card decides whether the character is locked: character 0 and all
 * characters in a "pro" build are marked bought, and otherwise the character unlocks once enough
 * reward videos have been watched. A locked card shows its unlock buttons and checks every second
 * whether ads and purchases are available. An unlocked card shows its level and starts a free run.
 * Reward views and purchases are counted in preferences under keys built from the index. Reaching
 * the view count or receiving a matching non-consumable purchase unlocks the card and raises
 * OpenCharacter.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterChoose : MonoBehaviour
{
    public delegate void _showRewardinEditor(int temp);

    public static event _showRewardinEditor showRewardinEditor = (temp) => { };
    public delegate void OpenCharacterEvent();
    public static event OpenCharacterEvent OpenCharacter = () => { };

    int index;
    bool locked;

    /// <summary>
    /// Divisor for the level bar: level 5 fills 5/15 of it.
    /// </summary>
    private int maxLevel = 15;

    [Header("For new menu")]
    public bool isNew;


    [Header("Buttons Group")]
    [SerializeField]
    GameObject buttonsGroupForOpenChar;
    [SerializeField]
    GameObject buttonsGroupForCloseChar;

    [Header("Reward Button")]
    [SerializeField]
    GameObject buttonReward;

    [Header("INAPP Button")]
    [SerializeField]
    GameObject buttonInapp;
    [Header("INAPP id")]
    [SerializeField]
    int inappId;

    [Header("RewardVideo Count to Unlock")]
    [SerializeField]
    int rewardCount;

    [SerializeField]
    Text rewardCountLabel;

    [Header("Hint Preferences")]
    [SerializeField]
    bool hint;
    [SerializeField]
    GameObject hintObject;
    [SerializeField]
    Text hintText;
    [Header("Level Preferences")]
    [SerializeField]
    GameObject levelPanel;
    [SerializeField]
    Image levelFill;
    [SerializeField]
    Text levelText;

    Color alphaColor;
    TweenScale RewardTween;
    TweenScale InappTween;

    private void Subscribe()
    {
        AdsManager.RewardReadyEvent += InitButtonsActivation;
        CustomeIAP.SuccessPurchase += InappBought;
        CustomeIAP.Restore += AfterRestore;
    }

    private void UnSubscribe()
    {
        AdsManager.RewardReadyEvent -= InitButtonsActivation;
        CustomeIAP.SuccessPurchase -= InappBought;
        CustomeIAP.Restore -= AfterRestore;
    }

    private void OnEnable()
    {
        Subscribe();
    }

    private void OnDisable()
    {
        UnSubscribe();
    }

    void Awake()
    {
        // Must come first, since every preference key below is built from index.
        GetIndex();
        InitLocked();
        InitButtonsGroup();

        Buffer();
    }

    void Start()
    {
        InitHint();
        
    }

    private void OnDestroy()
    {
        if (IsInvoking("InitButtonsActivation"))
        {
            CancelInvoke("InitButtonsActivation");
        }
    }

    /// <summary>
    /// Fully transparent white is used to hide a button while it stays in place.
    /// </summary>
    void Buffer()
    {
        alphaColor = Color.white;
        alphaColor.a = 0f;

        RewardTween = buttonReward.GetComponent<TweenScale>();
        InappTween = buttonInapp.GetComponent<TweenScale>();
    }

    void InitButtonsActivation()
    {
        if (AdsManager.instance.IsRewardReady())
        {
            // The reward button is visible only while an ad is ready.
            buttonReward.GetComponent<Image>().color = Color.white;
        }
        else
        {
            buttonReward.GetComponent<Image>().color = alphaColor;
        }

        if (CustomeIAP.instance)
        {
            // The purchase button is visible only when the purchase service exists and the device
            // reports carrier or local network reachability.
            if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork || Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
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

    void GetIndex()
    {
        // Throws if the GameObject's name is not an integer.
        index = int.Parse(gameObject.name);
    }

    void InitLocked()
    {
        if(CustomeBalance.instance)
        {
            // Balance settings, when present, replace the inspector's view count.
            rewardCount = CustomeBalance.RewardMaxCountForCharacter;
        }
        // Character 0 is marked bought on every card's Awake, so it can never be locked.
        PlayerPrefsHelper.SetInt("Character0Bought", 1);

        if (AMConfigsParser.AMBuildParamsInside.payment == "pro")
        {
            PlayerPrefsHelper.SetInt("Character" + index + "Bought", 1);
        }

        if (PlayerPrefsHelper.GetInt("Character" + index + "Bought" , 0) == 0)
        {
            // Unbought characters are locked until the stored view count reaches rewardCount. With
            // rewardCount 3, three views unlock the character.
            locked = CheckRewardUnlockStatus();
        }
        else
        {
            locked = false;
        }
        
        SetRewardCountLabel();
    }

    void InitLevelPanel()
    {
        if (locked)
        {
            levelPanel.SetActive(false);
        }
        else
        {
            // Stored levels count from zero and are shown from one, so a stored 4 appears as level
            // 5.
            int iLevel = PlayerPrefsHelper.GetInt("tempCurrentLevel_Character" + index, 0) + 1;
            levelPanel.SetActive(true);
            levelFill.fillAmount = (float)iLevel / (float)maxLevel;
            levelText.text = Localizator.Localize("[Level]") + " " + iLevel.ToString();
        }
    }

    void InitButtonsGroup()
    {
        InitLevelPanel();

        if (!locked)
        {
            buttonsGroupForOpenChar.SetActive(true);
            buttonsGroupForCloseChar.SetActive(false);
        }
        else
        {
            buttonsGroupForOpenChar.SetActive(false);
            buttonsGroupForCloseChar.SetActive(true);
            InitButtonsActivation();

            // The guard stops a second repeating call from being scheduled when this runs again
            // after an unlock event. OnDestroy cancels the repeat.
            if (!IsInvoking("InitButtonsActivation"))
            {
                InvokeRepeating("InitButtonsActivation", 1f, 1f);
            }
        }
    }


    //--------------------------------------------------------------------------------
    #region BUTTONS
    //--------------------------------------------------------------------------------
    public void StartFreerun()
    {
        string locationName = string.Empty;

        PlayerPrefsHelper.SetInt("ChosenCharacter", index);
        PlayerPrefsHelper.SetInt("GameType", 0);
        PlayerPrefsHelper.SetString("GameMode", "FreeRun");

        // Only locations 0 and 1 load a scene. Any other value saves the choices but stays in the
        // menu.
        switch (PlayerPrefsHelper.GetInt("ChosenLocation", 0))
        {
            case 0:
                CustomLevelLoader.LoadLevel("FREERUN_GAME");
                break;
            case 1:
                CustomLevelLoader.LoadLevel("hangar_location");
                break;
        }
    }


    public void ShowReward()
    {
        if (AdsManager.instance.IsRewardReady())
        {
            // Records which card asked for the ad, so RewardVideoShown counts the view only for
            // that card.
            PlayerPrefsHelper.SetInt("RewardForCharacter", index);

            DeActivateRewardButton();
            // AdsManager receives three callbacks: hide the button, count the view, and refresh
            // the buttons.
            AdsManager.instance.ShowReward(new System.Action(DeActivateRewardButton), new System.Action(RewardVideoShown), new System.Action(InitButtonsActivation));
            SoundPlayer.Instance.PlayClick();
        }
        else
        {
            SoundPlayer.Instance.PlayFail();
        }
    }

    void RewardVideoShown()
    {
        if (PlayerPrefsHelper.GetInt("RewardForCharacter", 0) == index)
        {
            // A view finished while this card was inactive is not counted.
            if (this.isActiveAndEnabled)
            {
                IncrementRewardWatchCounter();
            }

        }

        InitButtonsActivation();
    }

    public void BuyInapp()
    {
        if (CustomeIAP.instance)
        {
            InternetManager.instance.InternetRequest(CallPurchase, CallNoInternet);
        }
        else
        {
            SoundPlayer.Instance.PlayFail();
        }
    }

    private void CallPurchase()
    {
        CustomeIAP.instance.BuyRequest(inappId, false, "character");
        SoundPlayer.Instance.PlayClick();
    }

    private void CallNoInternet()
    {
        PanelManager.instance.OpenCooperativePanel(PanelID.NoInternetScreen);
        SoundPlayer.Instance.PlayFail();
    }


    public void InappBought(int id, bool isConsumable)
    {
        if (isConsumable == false)
        {
            // Unlocks on this card's own product or on product 8. Consumable purchases are
            // ignored.
            if (id == inappId || id == 8)
            {
                locked = false;
                InitButtonsGroup();

                OpenCharacter();
            }
        }
    }

    void AfterRestore(int id, bool isConsumable)
    {
        // Restored purchases are always treated as non-consumable.
        InappBought(id, false);
    }




    public void BigButtonClick()
    {
        if (!locked)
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
        TweenScale rewardTween = button.GetComponent<TweenScale>();
        rewardTween.ResetToBeginning();

        rewardTween.enabled = true;
        rewardTween.PlayForward();
    }

    #endregion

    bool CheckRewardUnlockStatus()
    {
        if (PlayerPrefsHelper.GetInt("Character" + index + "RewardWatched", 0) >= rewardCount)
        {
            return false;          
        }
        return true;
    }

    void SetRewardCountLabel()
    {
        if (!locked)
        {
            rewardCountLabel.text = string.Empty;
        }
        else
        {
            rewardCountLabel.text = PlayerPrefsHelper.GetInt("Character" + index + "RewardWatched", 0) + "/" + rewardCount.ToString();
        }
    }

    void IncrementRewardWatchCounter()
    {
        PlayerPrefsHelper.SetInt("LastRewardOnCharacter", index);
        // Read, incremented and written back. With rewardCount 3, a stored 2 becomes 3 and unlocks
        // the card through InappBought.
        PlayerPrefsHelper.SetInt("Character" + index + "RewardWatched", PlayerPrefsHelper.GetInt("Character" + index + "RewardWatched", 0) + 1);

        if (PlayerPrefsHelper.GetInt("Character" + index + "RewardWatched", 0) >= rewardCount)
        {
            InappBought(inappId, false);
            // Set only when an unlock comes from views.
            PlayerPrefsHelper.SetInt("StopOpenCharacters", 1);
        }
        SetRewardCountLabel();
    }

    [ContextMenu("Clear Prefs")]
    public void ClearPrefs()
    {
        PlayerPrefsHelper.SetInt("LastRewardOnCharacter", 0);
        PlayerPrefsHelper.SetInt("Character" + index + "RewardWatched", 0);
        PlayerPrefsHelper.SetInt("Character" + index + "Bought", 0);
    }

    void InitHint()
    {
        CheckLastWatchedReward();

        if (!hint)
        {
            Destroy(hintObject);
        }
        else
        {
            if (PlayerPrefsHelper.GetInt("Character" + index + "Bought", 0) == 1)
            {
                Destroy(hintObject);
            }
            else
            {
                // The localized text is a format string filled with the views still needed:
                // rewardCount 3 with 1 watched shows 2.
                hintText.text = string.Format(Localizator.Localize(hintText.text), rewardCount - PlayerPrefsHelper.GetInt("Character" + index + "RewardWatched", 0));
            }
        }
    }

    void CheckLastWatchedReward()
    {
        ProtectedInt result = PlayerPrefsHelper.GetInt("LastRewardOnCharacter", 0);

        // Zero means no record, so a record also naming card 0 leaves the inspector's hint setting
        // unchanged. Otherwise only the card that last received a counted view shows its hint.
        if(result != 0)
        {
            if(index == result)
            {
                hint = true;
            }
            else
            {
                hint = false;
            }
            
        }
    }
}
