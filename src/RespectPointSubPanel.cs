/*
 * Shows the respect counter in the header, with a plus button that leads to the shop. ReviewPanel
 * redraws the count and sets the plus animation active only when gameInfo.paid is false and
 * IsLastPanels does not match panelsWithoutPlusButton. A shop-button tap repeats that same check
 * before doing anything. RespectInAppHandler's event shows the signed change, triggers the bonus
 * animation and redraws the count.
 */
using UnityEngine;
using UnityEngine.UI;
public class RespectPointSubPanel : UIManager.SubPanel 
{
    #region Type Fields
    /// <summary>
    /// When IsLastPanels matches these panel types, the plus animation is off and shop-button taps
    /// are ignored.
    /// </summary>
    [TypeReferences.ClassExtends(typeof(UIManager.Panel))]
    public TypeReferences.ClassTypeReference[] panelsWithoutPlusButton;
    #endregion
    #region SerializeFields
    [SerializeField]
	private Text respectCount;
	[SerializeField]
	private Text bonusRespectCount;
	[SerializeField]
	private Animator bonusAnim;
	[SerializeField]
    private Animator plusAnim;
    [SerializeField]
    private Button shopButton;
	#endregion
    #region Methods
    #region Private
	private void RespectReview()
	{
		// Padded to eight digits before RescpectTextFormat, so for example 1234 becomes "00001234".
		string respect = GameStats.GetRespect().ToString("00000000");
		if (respectCount != null)
		{
			respectCount.text = GameStats.RescpectTextFormat(respect);
		}
	}
	private void RespectEvent(int money)
	{
		if (bonusRespectCount != null)
		{
			// Positive changes get an explicit '+', so 50 shows '+50'. Zero shows '0', and
			// negatives keep their own minus sign, so -20 shows '-20'.
			if (money > 0)
			{
				bonusRespectCount.text = "+" +  money;
			}
			else
			{
				bonusRespectCount.text = string.Empty + money;
			}
		}
		if (bonusAnim != null)
		{
			bonusAnim.SetTrigger("Active");
		}
		RespectReview();
    }
    #endregion
    #region Override
    public override void ReviewPanel()
    {
        base.ReviewPanel();
        RespectReview();
        if (plusAnim != null)
        {
            bool isLast = false;
            isLast = UIManager.PanelManager.Instance.IsLastPanels(panelsWithoutPlusButton);

            plusAnim.SetBool("Active", !GameInfoParser.instance.gameInfo.paid && !isLast);
        }
    }
	protected override void SubscribePanel()
	{
		base.SubscribePanel();
		RespectInAppHandler.ReviewRespectInformationEvent += RespectEvent;
        if (shopButton != null)
        {
            shopButton.onClick.AddListener(OpenShopScreen);
        }
	}
	protected override void UnsubscribePanel()
	{
		base.UnsubscribePanel();
		RespectInAppHandler.ReviewRespectInformationEvent -= RespectEvent;
        if (shopButton != null)
        {
            shopButton.onClick.RemoveAllListeners();
        }
    }
    #endregion
    #endregion
    #region Calls
    /// <summary>
    /// The tap sound, the shop opening and the analytics all happen only when the check passes;
    /// otherwise the tap does nothing at all.
    /// </summary>
    void OpenShopScreen()
    {
        bool isLast = false;
        isLast = UIManager.PanelManager.Instance.IsLastPanels(panelsWithoutPlusButton);

        if (!GameInfoParser.instance.gameInfo.paid && !isLast)
        {
            AudioManager.Instance.PlayTap();
            
            // With an initialized store, NumberOfShopSubPanel is set to 1 and the shop opens;
            // otherwise the no-internet panel opens. Both branches log the open with the
            // PlusButton source.
            if (GenericSingletonClass<StoreManager>.Instance.isInitialized)
            {
                GameStats.NumberOfShopSubPanel = 1;
                ShopSuccess();
            }
            else
            {
                InternetFail();
            }
            Analytics.Open_Shop("PlusButton");

		}
	}
    void ShopSuccess()
    {
        Analytics.Menu_Shop();
        UIManager.PanelManager.Instance.OpenCooperativePanel(typeof(ShopPanel), UIManager.PanelPosition.Last);
    }
    void InternetFail()
    {
        UIManager.PanelManager.Instance.OpenCooperativePanel(typeof(NoInternetPanel), UIManager.PanelPosition.Last);
    }
    #endregion
}
