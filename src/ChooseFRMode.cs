/*
 * Drives one mode-selection button. Its price is looked up per location, and its unlocked flag is
 * stored in PlayerPrefs under a key built from the chosen location index and this button's index.
 * Each time the button is enabled, it refreshes the price, the lock overlay and the hint tweens.
 * ChooseMode either opens the character screen, buys the mode with stored scores, or opens a
 * money-pack panel. A purchase marks the mode unlocked and raises a static event, so every button
 * checks again whether it is still affordable.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Упровление кнопкой выбора (открытие, предупредение, анимация, выбор)
/// </summary>
public class ChooseFRMode : MonoBehaviour
{
    /// <summary>
    /// Open makes the mode available whatever its price or stored flag.
    /// </summary>
    private enum lockState
    {
        Open,
        Lock

    }
    /// <summary>
    /// Текущий индекс
    /// </summary>
    int index;

    /// <summary>
    /// Состояние открытия
    /// </summary>
    [SerializeField] lockState locked = lockState.Lock;

    /// <summary>
    /// Проигрывать анимацию рекламы
    /// </summary>
    [SerializeField] bool isAnimimation = false;

    /// <summary>
    /// Цена
    /// </summary>
    [SerializeField] int price;

    /// <summary>
    /// Объект замка который отображает что данный режим закрыт 
    /// </summary>
    public GameObject lockedObject;

    /// <summary>
    /// Тект для цены
    /// </summary>
    public Text priceText;

    /// <summary>
    /// Tween для Lock Icon при "не хватает денег купить режим"
    /// </summary>
    public TweenScale tweenScaleLockIcon;
    /// <summary>
    /// Tween для Lock Icon при "не хватает денег купить режим"
    /// </summary>
    TweenColorCanvas tweenColorLockIcon;
    /// <summary>
    /// Цвет для анимации
    /// </summary>
    public Color colorLock;
    /// <summary>
    /// Список элементов анимацией
    /// </summary>
    List<TweenAlphaCanvas> tweenAlphaLockElements = new List<TweenAlphaCanvas>();

    #region Event
    public delegate void PurchaseModeEvent();
    /// <summary>
    /// One static event is shared by all buttons. Starting it with an empty delegate means raising
    /// it with no subscribers does not throw.
    /// </summary>
    public static event PurchaseModeEvent PurchaseModeCheck = delegate { }; 
    #endregion



    #region UnityMetods
    private void Awake()
    {
        Subscribe();
       // This runs in Awake, before OnEnable, so InitBalance and the PlayerPrefs keys see the
       // right index.
       GetIndex();

    }

    private void Start()
    {
    }

    private void OnEnable()
    {
        InitBalance();
        Init();
        InitAnimation();
    }

    /// <summary>
    /// Начальные данные об 
    /// </summary>
    private void InitBalance() {
        if (CustomeBalance.instance) {

            // The location index is read with a default of 0. Locations 0 and 1 map button indices
            // 0 to 3 onto balance costs. Any other location or index, or a missing CustomeBalance
            // instance, keeps the price set in the inspector.
            switch (PlayerPrefsHelper.GetInt(Location.ChosenLocation.ToString(), 0)) {
                case 0:
                    switch (index) {
                        case 0:
                            price = CustomeBalance.CostMode_FindCheckPoints;
                            break;
                        case 1:
                            price = CustomeBalance.CostMode_ForScores;
                            break;
                        case 2:
                            price = CustomeBalance.CostMode_CheckpointsForCombos;
                            break;
                        case 3:
                            price = CustomeBalance.CostMode_CheckpointsForOneCombo;
                            break;

                    }
                    break;
                case 1:
                    switch (index) {
                        case 0:
                            price = CustomeBalance.CostMode_FindCheckPoints2;
                            break;
                        case 1:
                            price = CustomeBalance.CostMode_ForScores2;
                            break;
                        case 2:
                            price = CustomeBalance.CostMode_CheckpointsForCombos2;
                            break;
                        case 3:
                            price = CustomeBalance.CostMode_CheckpointsForOneCombo2;
                            break;

                    }
                    break;
                case 2:
                    break;
                    
            }
        }

    }

    private void OnDestroy()
    {
        UnSubscribe();
    }
    #endregion

    #region Methods
    void Subscribe()
    {
        // Handlers are attached in Awake and detached only in OnDestroy, so buttons that are
        // currently disabled still react to these events.
        PurchaseModeCheck += Init2;
        GetCoinsElement.RewardDone += Init;
        CustomeIAP.SuccessPurchase += SuccessPurchase;
    }
    void UnSubscribe()
    {
        PurchaseModeCheck -= Init2;
        GetCoinsElement.RewardDone -= Init;
        CustomeIAP.SuccessPurchase -= SuccessPurchase;

    }

    private void SuccessPurchase(int id, bool isConsumable)
    {

        // Only a non-consumable purchase with id 8 counts, and every subscribed button then
        // unlocks its own mode through Success.
        if (id == 8)
        {
            if (!isConsumable)
                Success();
        }
    }
    /// <summary>
    /// Метоод для события инита кнопки вид режимов 
    /// </summary>
    void Init() {
        InitCommon();
    }

    /// <summary>
    /// Метоод для события инита кнопки вид режимов 
    /// </summary>
    void Init(int empty)
    {
        Debug.LogError("InitForReward");
        InitCommon();
    }

    void InitCommon() {
        // The color tween must sit on the same object as the scale tween. The icon is reset to
        // white and unit scale before the lock state is decided.
        tweenColorLockIcon = tweenScaleLockIcon.gameObject.GetComponent<TweenColorCanvas>();
        tweenColorLockIcon.GetComponent<Image>().color = Color.white;
        tweenScaleLockIcon.transform.localScale = Vector3.one;

        /// Если цена вфекта 0 значит значит по любой выбор должна открыt
        if (locked == lockState.Open || price == 0)
            PlayerPrefsHelper.SetBool
                ("ChosenLocation_" + PlayerPrefsHelper.GetInt(Location.ChosenLocation.ToString(),0)
                + "_ChosenMode_" + index + "_UnLocked",
                true);

        // The mode is still locked here, so the overlay and price are shown and each alpha tween
        // is stopped and rewound.
        if (!PlayerPrefsHelper.GetBool
            ("ChosenLocation_" + PlayerPrefsHelper.GetInt(Location.ChosenLocation.ToString(), 0)
            + "_ChosenMode_" + index + "_UnLocked"))
        {
            lockedObject.SetActive(true);
            lockedObject.GetComponent<Image>().color = new Color32(154, 154, 154, 240);
            priceText.text = price.ToString();
            tweenAlphaLockElements.AddRange(GetComponentsInChildren<TweenAlphaCanvas>());
            for (int i = 0; i < tweenAlphaLockElements.Count; i++) {
                if (tweenAlphaLockElements[i].GetComponent<Image>()) {
                    tweenAlphaLockElements[i].GetComponent<Image>().color = new Color(
                      tweenAlphaLockElements[i].GetComponent<Image>().color.r,
                      tweenAlphaLockElements[i].GetComponent<Image>().color.g,
                       tweenAlphaLockElements[i].GetComponent<Image>().color.b,
                        255
                  );

                }

                tweenAlphaLockElements[i].enabled = false;
                tweenAlphaLockElements[i].ResetToBeginning();

            }
        }
        // Open or free modes had their flag written just above, so this hides the overlay for
        // those as well as for bought modes.
        if (locked == lockState.Open || price == 0 ||  PlayerPrefsHelper.GetBool("ChosenLocation_" + PlayerPrefsHelper.GetInt(Location.ChosenLocation.ToString(), 0)
                 + "_ChosenMode_" + index + "_UnLocked"))
            lockedObject.SetActive(false);

        // The mode is locked but affordable, so the icon tweens play as a hint; for example, a
        // price of 500 with 600 stored scores plays them.
        if (PlayerPrefsHelper.GetBool("ChosenLocation_" + PlayerPrefsHelper.GetInt(Location.ChosenLocation.ToString(), 0)
               + "_ChosenMode_" + index + "_UnLocked") == false
            && PlayerPrefsHelper.GetInt(UserDate.PayScores.ToString(), 0) >= price)
        {

            tweenScaleLockIcon.ResetToBeginning();
            tweenColorLockIcon.ResetToBeginning();
            tweenScaleLockIcon.PlayForward();
            tweenColorLockIcon.PlayForward();

        }

    }
    /// <summary>
    /// Метоод для события не хватает денег
    /// </summary>
    void Init2()
    {
        // Every button runs this after any purchase. A locked button whose price now exceeds the
        // remaining scores stops its hint; for example, buying a 500 mode with 600 scores leaves
        // 100, so a locked 300 button stops.
        if (PlayerPrefsHelper.GetBool("ChosenLocation_" + PlayerPrefsHelper.GetInt(Location.ChosenLocation.ToString(), 0)
             + "_ChosenMode_" + index + "_UnLocked") == false
          && PlayerPrefsHelper.GetInt(UserDate.PayScores.ToString(), 0) < price)

        {

            tweenColorLockIcon.enabled = false;
            tweenColorLockIcon.GetComponent<Image>().color = Color.white;
            tweenScaleLockIcon.enabled = false;
            tweenScaleLockIcon.GetComponent<Transform>().localScale = Vector3.one;

        }
    }

    void InitAnimation()
    {
        // Needs a TweenColorCanvas on this object. It is switched on only when isAnimimation is
        // set and the FirstStart flag for this mode is false.
        GetComponent<TweenColorCanvas>().enabled = false;

        if (isAnimimation && (PlayerPrefsHelper.GetBool("ChosenLocation_" + PlayerPrefsHelper.GetInt(Location.ChosenLocation.ToString(), 0)
            + "_ChosenMode_" + index + "_FirstStart") == false))
        {
            GetComponent<TweenColorCanvas>().enabled = true;
        }
    }

    void GetIndex()
    {
        // The GameObject name must be an integer string: "2" gives index 2, while any other name
        // makes int.Parse throw.
        index = int.Parse(name);
    }

    public void ChooseMode()
    {
        // A zero price is not tested here because InitCommon already stored the unlocked flag for
        // free modes when the button was enabled.
        if (locked == lockState.Open || PlayerPrefsHelper.GetBool("ChosenLocation_" + PlayerPrefsHelper.GetInt(Location.ChosenLocation.ToString(), 0)
             + "_ChosenMode_" + index + "_UnLocked") == true)
        {
            CanvasController.instance.ShowFreerunCharacters();
            PlayerPrefsHelper.SetInt(Data.ChosenMode.ToString(), index);

            SoundPlayer.Instance.PlayClick();

            Analytics.Menu_Choose_Mode("open");

        }
        else if (PlayerPrefsHelper.GetInt(UserDate.PayScores.ToString(), 0) >= price)
        {
            // Scores are deducted before Success writes the unlocked flag.
            PlayerPrefsHelper.SetInt(UserDate.PayScores.ToString(), PlayerPrefsHelper.GetInt(UserDate.PayScores.ToString(), 0) - price);
            Success();

            Analytics.Menu_Choose_Mode("buy");
            SoundPlayer.Instance.Play("menu_buy", 1);
        }
        else
        {
            Analytics.Menu_Choose_Mode("no_money");
            PanelManager.instance.OpenPanel(PanelID.BigPackMoneyScreen);
            SoundPlayer.Instance.PlayFail();

        }

    }

    private void Success()
    {
        // The flag is written before the event is raised, so this button's own Init2 sees the mode
        // as unlocked and leaves it alone.
        PlayerPrefsHelper.SetBool("ChosenLocation_" + PlayerPrefsHelper.GetInt(Location.ChosenLocation.ToString(), 0)
           + "_ChosenMode_" + index + "_UnLocked", true);
        tweenColorLockIcon.enabled = false;
        PurchaseModeCheck();
        
        // These are the alpha tweens collected by InitCommon while the mode was locked.
        for (int i = 0; i < tweenAlphaLockElements.Count; i++)
        {
            tweenAlphaLockElements[i].enabled = true;
        }

    }

    #endregion

}
