/*
 * Routes in-app purchase requests, ownership checks and price lookups from game code to the
 * UnityIAPShop singleton. It also turns the shop's success and failure callbacks into saved
 * PlayerPrefs rewards and this class's own static events. Awake sets up the persistent singleton
 * and copies coin amounts from CustomeBalance, and Start then resolves a country group once. When
 * Geolocation is true, non-consumable id 0 maps to shop id 0 for group 1 countries and to shop id
 * 12 otherwise, the same way for buying, ownership and prices. RestorePurchasingPrefs replays
 * owned non-consumables through the same save path and raises Restore events with game-side ids.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using System;

public class CustomeIAP : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to reach Awake; any later copy destroys its own GameObject
    /// instead.
    /// </summary>
    public static CustomeIAP instance;
    /// <summary>
    /// Turns on the country-based remap of non-consumable id 0; Awake sets it to false, so the
    /// remap applies only if something sets it to true afterwards.
    /// </summary>
    public bool Geolocation;
    public delegate void ResultEvent(int id, bool isConsumable);
    /// <summary>
    /// Each event starts with an empty handler, so raising it needs no null check even when nobody
    /// has subscribed.
    /// </summary>
    public static event ResultEvent SuccessPurchase = (a, b) => { return; };
    public static event ResultEvent FailPurchase = (a, b) => { return; };
    public static event ResultEvent FinishedPurchase = (a, b) => { return; };
    public static event ResultEvent Restore = (a, b) => { return; };

    /// <summary>
    /// 1 for a country listed in Group and 3 for any other code; it is assigned in Start, so it
    /// holds 0 until then.
    /// </summary>
    private int IAPGroup;
    /// <summary>
    /// Country codes as returned by MADLocale.GetCountryCode that put the player in group 1; the
    /// lookup uses the default comparer, so it is exact and case-sensitive.
    /// </summary>
    private static Dictionary<string, int> Group = new Dictionary<string, int>()
    {
        { "US", 1 },
        { "CA", 1 },
        { "JP", 1 },
        { "IT", 1 },
        { "BR", 1 },
        { "DK", 1 },
        { "NO", 1 },
        { "AE", 1 },
        { "RU", 1 },
        { "CN", 1 },
        { "SE", 1 },
        { "SZ", 1 },
        { "GB", 1 },
        { "DE", 1 },
        { "AU", 1 }
    };

    /// <summary>
    /// Coin amounts granted for consumables 0, 1 and 2; they stay 0 if CustomeBalance has no
    /// instance when Awake runs.
    /// </summary>
    private int scoreLittleCoins;
    private int scoreMediumCoins;
    private int scoreManyCoins;

    private void Awake()
    {
        // A duplicate still runs every step here, because Destroy is deferred to the end of the
        // frame; its OnDestroy then removes the handlers it added.
        InitGeoLocation();
        InitBalance();
        DontDestroy();
        Subscribe();
    }

    void Start()
    {
        // Until Start runs, IAPGroup is 0, which the remap treats like any group other than 1.
        IAPGroup = GetIAPGroup();
    }

    private void OnDestroy()
    {
        // Pairs with Subscribe, so a destroyed instance, including a destroyed duplicate, stops
        // receiving shop callbacks.
        UnSubscribe();
    }

    void Subscribe()
    {
        // Shop callbacks arrive here first; GetSuccess and GetFail save rewards and forward them
        // to this class's static events.
        UnityIAPShop.BuyInapp += GetSuccess;
        UnityIAPShop.FailInapp += GetFail;
    }

    void UnSubscribe()
    {
        UnityIAPShop.BuyInapp -= GetSuccess;
        UnityIAPShop.FailInapp -= GetFail;
    }

    void DontDestroy()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }

    }

    void InitBalance()
    {
        if (CustomeBalance.instance)
        {
            scoreLittleCoins = CustomeBalance.scoreLittleCoins;
            scoreMediumCoins = CustomeBalance.scoreMediumCoins;
            scoreManyCoins = CustomeBalance.scoreManyCoins;
        }
    }

    void InitGeoLocation()
    {
        Geolocation = false;
    }

    /// <summary>
    /// place is passed to the shop unchanged. Example with Geolocation true: a non-consumable
    /// request for id 0 buys shop id 0 when IAPGroup is 1 and shop id 12 when it is 3. Consumable
    /// ids are never remapped. If the shop instance is missing, it logs an error and buys nothing.
    /// </summary>
    public void BuyRequest(int id, bool Consumable, string place)
    {
        if (UnityIAPShop.Instance)
        {
            if (Geolocation)
            {
                if (Consumable)
                {
                    BuyConsumable(id, place);
                }
                else
                {
                    switch (id)
                    {
                        case 0:
                            if (IAPGroup == 1)
                            {
                                BuyNonConsumable(0, place);
                            }
                            else
                            {
                                BuyNonConsumable(12, place);
                            }
                            break;
                        default:
                            BuyNonConsumable(id, place);
                            break;
                    }
                }
            }
            else
            {
                if (Consumable)
                {
                    BuyConsumable(id, place);
                }
                else
                {
                    BuyNonConsumable(id, place);
                }
            }
        }
        else
        {
            Debug.LogError("UnityIAPShop not Instance!");
        }
    }

    /// <summary>
    /// Returns false until the shop reports it is initialized. It uses the same id 0 remap as
    /// BuyRequest, so the answer matches the product that would be bought.
    /// </summary>
    public bool IsNonConsumablePurchased(int id)
    {
        if (!UnityIAPShop.Instance.IsInitialized())
        {
            return false;
        }

        if (UnityIAPShop.Instance)
        {
            if (Geolocation)
            {
                switch (id)
                {
                    case 0:
                        if (IAPGroup == 1)
                        {
                            return UnityIAPShop.Instance.IsNonConsumablePurchased(0);
                        }
                        else
                        {
                            return UnityIAPShop.Instance.IsNonConsumablePurchased(12);
                        }
                    default:
                        return UnityIAPShop.Instance.IsNonConsumablePurchased(id);
                }
            }
            else
            {
                return UnityIAPShop.Instance.IsNonConsumablePurchased(id);
            }
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Returns "..." while the shop is not initialized and a localized no-connection text when the
    /// shop instance is missing; otherwise it returns the store's localized price for the remapped
    /// product.
    /// </summary>
    public string GetLocalizedPriceString(int id, bool Consumable)
    {
        if (UnityIAPShop.Instance)
        {
            if (Geolocation)
            {
                if (Consumable)
                {
                    return GetConsumableDataPrice(id);
                }
                else
                {
                    switch (id)
                    {
                        case 0:
                            if (IAPGroup == 1)
                            {
                                return GetNonConsumableDataPrice(0);
                            }
                            else
                            {
                                return GetNonConsumableDataPrice(12);
                            }
                        default:
                            return GetNonConsumableDataPrice(id);
                    }
                }
            }
            else
            {
                if (Consumable)
                {
                    return GetConsumableDataPrice(id);
                }
                else
                {
                    return GetNonConsumableDataPrice(id);
                }
            }
        }
        else
        {
            return Localizator.Localize("[No_internet_connection]");
        }
    }

    void GetSuccess(int id, bool isConsumable)
    {
        // Rewards are written before listeners are notified, so SuccessPurchase handlers already
        // see the updated prefs.
        SavePurchasingPrefs(id, isConsumable);
        SuccessPurchase(id, isConsumable);
        PanelManager.instance.ClosePanel(PanelID.BeggarScreen);
    }

    void GetFail(int id, bool isConsumable)
    {
        // A failed purchase shows a regular ad before notifying listeners; the success and failure
        // paths both close the BeggarScreen panel.
        AdsManager.instance.ShowUsualAds();
        FailPurchase(id, isConsumable);
        PanelManager.instance.ClosePanel(PanelID.BeggarScreen);
    }

    /// <summary>
    /// Consumables add to running totals on every call. Non-consumables set flags behind guards, so
    /// repeating a grant, as a restore does, leaves the stored values as they were. Example:
    /// consumable 1 with PayScores at 100 and scoreMediumCoins at 50 stores 150.
    /// </summary>
    void SavePurchasingPrefs(int id, bool isConsumable)
    {
        if (isConsumable)
        {
            switch (id)
            {
                case 0:
                    PlayerPrefsHelper.SetInt("PayScores", PlayerPrefsHelper.GetInt("PayScores", 0) + scoreLittleCoins);
                    break;
                case 1:
                    PlayerPrefsHelper.SetInt("PayScores", PlayerPrefsHelper.GetInt("PayScores", 0) + scoreMediumCoins);
                    break;
                case 2:
                    PlayerPrefsHelper.SetInt("PayScores", PlayerPrefsHelper.GetInt("PayScores", 0) + scoreManyCoins);
                    break;
                case 3:
                    // Consumable 3 adds a fixed 5 to ExperiencePointForInapp instead of a value
                    // from the balance.
                    PlayerPrefsHelper.SetInt("ExperiencePointForInapp", PlayerPrefsHelper.GetInt("ExperiencePointForInapp", 0) + 5);
                    break;
                default:
                    Debug.LogError("CustomeIAP: SavePurchasingPrefs - Incorrect Consumable Index");
                    break;
            }
        }
        else
        {
            switch (id)
            {
                case 0:
                    if (PlayerPrefsHelper.GetInt("NoAds", 0) == 0)
                    {
                        AMEvents.Ad.Banner.DisableAd();
                        PlayerPrefsHelper.SetInt("NoAds", 1);
                    }
                    break;
                case 1:
                    if (PlayerPrefsHelper.GetInt("EnergyBought", 0) == 0)
                    {
                        // Energy is reset to 0 only on the first grant, while the EnergyBought
                        // flag is still 0.
                        PlayerPrefsHelper.SetInt("Energy", 0);
                        PlayerPrefsHelper.SetInt("EnergyBought", 1);
                    }
                    break;
                case 2:
                    // The full pack grants the energy unlock and ad removal in one step, guarded
                    // by its own FullPack flag.
                    if (PlayerPrefsHelper.GetInt("FullPack", 0) == 0)
                    {
                        PlayerPrefsHelper.SetInt("Energy", 0);
                        PlayerPrefsHelper.SetInt("EnergyBought", 1);
                        AMEvents.Ad.Banner.DisableAd();
                        PlayerPrefsHelper.SetInt("NoAds", 1);
                        PlayerPrefsHelper.SetInt("FullPack", 1);
                    }
                    break;
                case 3:
                    if (PlayerPrefsHelper.GetInt("Character1Bought", 0) == 0)
                    {
                        PlayerPrefsHelper.SetInt("Character1Bought", 1);
                    }
                    break;
                case 4:
                    if (PlayerPrefsHelper.GetInt("Character2Bought", 0) == 0)
                    {
                        PlayerPrefsHelper.SetInt("Character2Bought", 1);
                    }
                    break;
                case 5:
                    if (PlayerPrefsHelper.GetInt("Character3Bought", 0) == 0)
                    {
                        PlayerPrefsHelper.SetInt("Character3Bought", 1);
                    }
                    break;
                case 6:
                    if (PlayerPrefsHelper.GetInt("Character4Bought", 0) == 0)
                    {
                        PlayerPrefsHelper.SetInt("Character4Bought", 1);
                    }
                    break;
                case 7:
                    if (PlayerPrefsHelper.GetInt("Character5Bought", 0) == 0)
                    {
                        PlayerPrefsHelper.SetInt("Character5Bought", 1);
                    }
                    break;
                case 8:
                    // Bundle 8 sets Character1Bought through Character4Bought (i runs 1 to 4),
                    // unlocks every pair of 3 locations and 5 modes, marks skins bought and
                    // removes ads.
                    for (int i = 1; i < 5; i++)
                    {
                        if (PlayerPrefsHelper.GetInt("Character" + i + "Bought", 0) == 0)
                        {
                            PlayerPrefsHelper.SetInt("Character" + i + "Bought", 1);
                        }
                    }
                    for (int i = 0; i < 3; i++)
                    {
                        for (int j = 0; j < 5; j++)
                        {
                            PlayerPrefsHelper.SetBool("ChosenLocation_" + i + "_ChosenMode_" + j + "_UnLocked", true);
                        }
                    }
                    PlayerPrefsHelper.SetInt("Skins_Bought", 1);
                    if (PlayerPrefsHelper.GetInt("NoAds", 0) == 0)
                    {
                        PlayerPrefsHelper.SetInt("NoAds", 1);
                        AMEvents.Ad.Banner.DisableAd();
                    }
                    break;
                case 9:
                    if (PlayerPrefsHelper.GetInt("Skins_Bought", 0) == 0)
                    {
                        PlayerPrefsHelper.SetInt("Skins_Bought", 1);
                    }
                    break;
                case 10:
                    // Sets the multiplier to 2; the check skips the write when it is already 2.
                    if (PlayerPrefsHelper.GetInt("factorExperienceInapp", 0) != 2)
                    {
                        PlayerPrefsHelper.SetInt("factorExperienceInapp", 2);
                    }
                    break;
                case 11:
                    if (PlayerPrefsHelper.GetInt("factorMoneyInapp", 0) != 2)
                    {
                        PlayerPrefsHelper.SetInt("factorMoneyInapp", 2);
                    }
                    break;
                default:
                    Debug.LogError("CustomeIAP: SavePurchasingPrefs - Incorrect NonConsumable Index");
                    break;
            }
        }
    }

    public void RestorePurchasing()
    {
        if (!UnityIAPShop.Instance.IsInitialized())
        {
            return;
        }

        // Works at store level only; the game prefs are reapplied separately by
        // RestorePurchasingPrefs.
        UnityIAPShop.Instance.RestorePurchases();
    }

    public void RestorePurchasingPrefs()
    {
        if (!UnityIAPShop.Instance.IsInitialized()) { return; }

        if (UnityIAPShop.Instance)
        {
            // The whole restore is skipped when the device reports no network.
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                // Checks each shop non-consumable index through IsNonConsumablePurchased, so with
                // Geolocation true index 0 is checked through its remapped product.
                for (int i = 0; i < UnityIAPShop.idNonConsumable.Length; i++)
                {
                    if (IsNonConsumablePurchased(i))
                    {
                        SavePurchasingPrefs(i, false);
                        // Turns shop indices into ids for Restore listeners: 3 to 7 become 1 to 5,
                        // 8 raises 9 and then 1 to 4, and 9 to 11 pass through unchanged; 0 to 2
                        // raise nothing. Example: i = 5 raises Restore(3, false).
                        if (i >= 3 && i <= 7)
                        {
                            Restore(i - 2, false);
                        }
                        else if (i == 8)
                        {
                            Restore(9, false);
                            for (int j = 1; j < 5; j++)
                            {
                                Restore(j, false);
                            }
                        }
                        else if (i >= 9 && i <= 11)
                        {
                            Restore(i, false);
                        }
                    }
                }
            }
        }
    }

    int GetIAPGroup()
    {
        // Group 3 is the result for any country code missing from Group.
        int index = 3;
        string token = MADLocale.GetCountryCode();
        if (Group.ContainsKey(token))
        {
            index = Group[token];
        }
        return index;
    }

    void BuyNonConsumable(int id, string place)
    {
        // Logs an error when the shop is not initialized; BuyConsumable does nothing and logs
        // nothing in the same case.
        if (UnityIAPShop.Instance.IsInitialized())
        {
            UnityIAPShop.Instance.BuyNonConsumable(id, place);
        }
        else
        {
            Debug.LogError("UnityIAPShop not Init");
        }
    }

    void BuyConsumable(int id, string place)
    {
        if (UnityIAPShop.Instance.IsInitialized())
        {
            UnityIAPShop.Instance.BuyConsumable(id, place);
        }
    }

    string GetConsumableDataPrice(int id)
    {
        if (!UnityIAPShop.Instance.IsInitialized())
        {
            return "...";
        }
        else
        {
            return UnityIAPShop.Instance.GetConsumableData(id).metadata.localizedPriceString;
        }
    }

    string GetNonConsumableDataPrice(int id)
    {
        if (!UnityIAPShop.Instance.IsInitialized())
        {
            return "...";
        }
        else
        {
            return UnityIAPShop.Instance.GetNonConsumableData(id).metadata.localizedPriceString;
        }
    }
}
