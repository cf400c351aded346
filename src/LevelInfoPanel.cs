/*
 * Shows one level's card: mode name and colour, earned stars, large icon and the selector animator
 * flags. A tap on the card selects that level, buys its stage for respect, or opens the shop.
 * ShowLevel must run first, because it stores the stage and level that Review and Select act on.
 * Every enabled panel listens on one shared static event, so after a selection ReviewInfo
 * refreshes the Available and Select flags on all cards. The two pools' ReviewInfo calls then
 * refresh their own listeners.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelInfoPanel : MonoBehaviour
{
    #region FIELD
    public Image levelIcon;

    public Animator selector;

    public Text modeName;
    public Image modeNameBackgroundColor;

    /// <summary>
    /// These are zero until ShowLevel stores them. Review and Select pair them with
    /// GameStats.GetLocation(), not with the location ShowLevel was given.
    /// </summary>
    private int currentLevel, currentStage;

    /// <summary>
    /// Indexed from 0; ShowLevel lights the first N entries, where N is the level's star count.
    /// </summary>
    public GameObject[] star = new GameObject[3];
    #endregion

    #region EVENT MANAGER
    public delegate void ReviewInformationDelegate();
    /// <summary>
    /// Static, so one invocation reaches every enabled LevelInfoPanel.
    /// </summary>
    public static event ReviewInformationDelegate ReviewInformationEvent;

    /// <summary>
    /// The panel listens only while enabled, so a disabled card misses refreshes until ShowLevel
    /// recomputes its flags.
    /// </summary>
    private void OnEnable()
    {
        ReviewInformationEvent += Review;
    }

    private void OnDisable()
    {
        ReviewInformationEvent -= Review;
    }

    public static void ReviewInfo()
    {
        // Raising an event with no subscribers would throw, hence the null check.
        if (ReviewInformationEvent != null)
        {
            ReviewInformationEvent();
        }
    }
    #endregion

    #region EVENT LISTENER
    private void Review()
    {
        // Unlike ShowLevel, neither flag here consults selectableLocation.
        bool available = GameStats.GetBoughtStage(GameStats.GetLocation(), currentStage) && GameStats.GetAvailableLevel(GameStats.GetLocation(), currentStage, currentLevel);
        bool selected = GameStats.GetIsSelectedLevel(GameStats.GetLocation()) && GameStats.GetSelectLevel(GameStats.GetLocation()) == currentLevel && GameStats.GetSelectStage(GameStats.GetLocation()) == currentStage;

        selector.SetBool("Available", available);
        selector.SetBool("Select", selected);
    }
    #endregion

    public void ShowLevel(int location, int stage, int level)
    {
        modeName.text = GameInfoParser.instance.GetModeName(location, stage, level).ToUpper();
        modeNameBackgroundColor.color = GameInfoParser.instance.GetModeColor(location, stage, level);
        bool available = GameStats.GetBoughtStage(location, stage) && GameStats.GetAvailableLevel(location, stage, level);
        bool selected = GameInfoParser.instance.selectableLocation(location) && GameStats.GetIsSelectedLevel(location) && GameStats.GetSelectLevel(location) == level && GameStats.GetSelectStage(location) == stage;

        selector.SetBool("Available", available);
        selector.SetBool("Select", selected);


        // With 2 stars, indices 0 and 1 are active and index 2 is hidden.
        for (int i = 0; i < star.Length; i++)
        {
           star[i].SetActive(i<GameStats.GetStarForLevel(location, stage, level));
        }

        levelIcon.sprite = GameInfoParser.instance.GetModeBigIcon(location, stage, level);

        currentLevel = level;
        currentStage = stage;
    }

    /// <summary>
    /// There are four outcomes. An available level in a bought stage is selected. An unavailable
    /// level in a bought stage is selected without moving the current stage and level. An unbought
    /// stage is bought if respect covers its price. Otherwise the shop opens.
    /// </summary>
    public void Select()
    {
        if (AudioManager.Instance)
        {
            AudioManager.Instance.PlayTap();
        }
        if (GameStats.GetBoughtStage(GameStats.GetLocation(), currentStage))
        {
            if (GameStats.GetAvailableLevel(GameStats.GetLocation(), currentStage, currentLevel))
            {
                // Tapping the card that is already selected does nothing.
                if (GameStats.GetIsSelectedLevel(GameStats.GetLocation()) && GameStats.GetSelectLevel(GameStats.GetLocation()) == currentLevel && GameStats.GetSelectStage(GameStats.GetLocation()) == currentStage)
                {

                }
                else
                {
                    // Both the selection and the current stage and level move here, then all three
                    // listener groups refresh.
                    GameStats.SetSelectStage(GameStats.GetLocation(), currentStage);
                    GameStats.SetSelectLevel(GameStats.GetLocation(), currentLevel);
                    GameStats.SetStage(GameStats.GetLocation(), currentStage);
                    GameStats.SetLevel(GameStats.GetLocation(), currentLevel);
                    Analytics.Menu_Choose_Level();
                    GameStats.SetIsSelectedLevel(GameStats.GetLocation(), true);
                    ReviewInfo();
                    LevelInfoPool.ReviewInfo();
                    StageBigInfoPool.ReviewInfo();
                }
            }
            else
            {
                Debug.Log("Previous Level");
				// Only the selection changes on this path; SetStage and SetLevel are not called.
				if (!GameStats.GetIsSelectedLevel(GameStats.GetLocation()) || GameStats.GetSelectLevel(GameStats.GetLocation()) != currentLevel || GameStats.GetSelectStage(GameStats.GetLocation()) != currentStage)
				{
                    GameStats.SetSelectStage(GameStats.GetLocation(), currentStage);
					GameStats.SetSelectLevel(GameStats.GetLocation(), currentLevel);
					Analytics.Menu_Choose_Level();
					GameStats.SetIsSelectedLevel(GameStats.GetLocation(), true);
					ReviewInfo();
					LevelInfoPool.ReviewInfo();
					StageBigInfoPool.ReviewInfo();
				}
            }
        }
        else if (GameStats.GetRespect() >= GameInfoParser.instance.GetStagePrice(GameStats.GetLocation(), currentStage))
        {
            // Buying unlocks the stage but selects nothing. With 500 respect and a price of 300,
            // respect becomes 200 and RespectReview receives -300.
            GameStats.SetBoughtStage(GameStats.GetLocation(), currentStage, true);
            Analytics.Menu_Unlock_Stage(currentStage);
            GameStats.SetRespect(GameStats.GetRespect() - GameInfoParser.instance.GetStagePrice(GameStats.GetLocation(), currentStage));
            GameStats.RespectReview(-GameInfoParser.instance.GetStagePrice(GameStats.GetLocation(), currentStage));
            StageInfoPanel.ReviewInfo();
        }
        else
        {
            OpenShopScreen();
        }
    }

    /// <summary>
    /// Nothing happens in a paid game. Otherwise the shop opens when the store is initialized, and
    /// the no-internet panel opens when it is not.
    /// </summary>
    public void OpenShopScreen()
    {
        if(!GameInfoParser.instance.gameInfo.paid)
        {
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

    private void ShopSuccess()
    {
        Analytics.Menu_Shop();
        PanelManager.instance.OpenCooperativePanel(PanelID.ShopScreen);
        // When the balancer enables it, a large gold pack purchase starts at once, tagged "Stage".
        if (BalancerManager.Instance.adsSettings.autoInappCall)
        {
            StoreManager.Instance.Buy(GameStats.large_gold_packID, "Stage");
        }
    }

    private void InternetFail()
    {
        PanelManager.instance.OpenCooperativePanel(PanelID.NoInternetScreen);
    }

}
