/*
 * Runs a two-reel roulette of respect rewards, one reel of gains and one of losses. Each time the
 * panel is shown, both reels are rebuilt with poolCount bars, and each bar gets a weighted random
 * outcome. Activate sets one shared step count, currentTime, and starts a coroutine per reel, plus
 * a sound coroutine for the gain reel. Each reel sets its finished flag when it stops, and the
 * result appears only once both flags are set. Collect adds the shown value to the player's
 * respect, clears the flags and closes the screen after a delay.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

/// <summary>
/// One gain outcome. probability is a weight relative to the other entries in the list, not a share
/// that must add up to 1.
/// </summary>
[Serializable]
public class BonusUpSettings
{
    public Sprite sign;
    public Sprite shining;
    public int value;
    public float probability;
}

/// <summary>
/// Bar x positions on the gain reel are startValue + slot * delay, where slot runs from 0 to
/// poolCount - 1.
/// </summary>
[Serializable]
public class CommonBonusUpSettings
{
    public RespectBonusUpInfoPool respectBonusInfoPool;
    public GameObject respectBonusPrefab;
    public float startValue;
    public float delay;
    public List<BonusUpSettings> bonusSettings = new List<BonusUpSettings>();
}

[Serializable]
public class BonusDownSettings
{
    public int value;
    public float probability;
}

[Serializable]
public class CommonBonusDownSettings
{
    public RespectBonusDownInfoPool respectBonusInfoPool;
    public GameObject respectBonusPrefab;
    public float startValue;
    public float delay;
    public List<BonusDownSettings> bonusSettings = new List<BonusDownSettings>();
}

/// <summary>
/// poolCount sets how many bars each reel has and is also the modulus that cycles bars through
/// their slots. Each spin lasts a random number of steps within rouletteTime, and speed times the
/// step index sets both that step's wait and its tween time.
/// </summary>
[Serializable]
public class CommonBonusSettings
{
    public GameObject rouletteButton;
    public GameObject rouletteText;
    public GameObject backButton;
    public GameObject collectButton;

    public Animator rouletteWin;
    public Vector2Int rouletteTime = new Vector2Int(20, 25);
    public float speed = 0.01f;

    public int poolCount = 9;

    public RespectBonusInfoPanel respectBonusInfoPanel;
}

public class BonusPanel : BasePanel
{
    public RespectPanelInfo respectPanelInfo;
    public CommonBonusSettings commonBonusSettings;
    public CommonBonusUpSettings commonBonusUpSettings;
    public CommonBonusDownSettings commonBonusDownSettings;

    /// <summary>
    /// Number of steps in the current spin. Activate sets it, and both reel coroutines and the
    /// sound coroutine read it.
    /// </summary>
    private int currentTime;
    /// <summary>
    /// Each flag is set true when its reel's coroutine finishes and cleared by OnShow and Collect.
    /// Activate restarts only the reels whose flag is false, and Back closes only while both are
    /// false.
    /// </summary>
    private bool activateDown = false;
    private bool activateUp = false;
    private bool activate = false;

    /// <summary>
    /// Overwritten by the bar found at the origin when the gain reel stops. If no bar is found
    /// there, it keeps its earlier value.
    /// </summary>
    private BonusUpSettings currentBonusUpSettings = new BonusUpSettings();
    private BonusDownSettings currentBonusDownSettings = new BonusDownSettings();

    /// <summary>
    /// Flags are reset before the pools are rebuilt, so each showing starts with freshly rolled
    /// reels and no pending result.
    /// </summary>
    public override void OnShow()
    {
        base.OnShow();
        Subscribe();

        currentTime = 0;
        activateDown = false;
        activateUp = false;

        OnReview();

        CreateUpPool();
        CreateDownPool();

        commonBonusSettings.backButton.SetActive(true);
        commonBonusSettings.rouletteButton.SetActive(true);
        commonBonusSettings.rouletteText.SetActive(true);
        commonBonusSettings.collectButton.SetActive(true);

        commonBonusSettings.rouletteWin.SetBool("Active", false);
    }

    public override void OnReview()
    {
        base.OnReview();
        RespectReview();
    }

    /// <summary>
    /// Removes the handler added in OnShow, so a hidden panel no longer reacts to respect events.
    /// </summary>
    public override void OnHide()
    {
        base.OnHide();
        Unsubscribe();

        commonBonusSettings.rouletteWin.SetBool("Active", false);
    }

    /// <summary>
    /// Closes only when neither reel holds a finished result. A result is cleared only by Collect.
    /// </summary>
    public override void Back()
    {
        base.Back();
        if (!activateUp && !activateDown)
        CloseRouletteScreen();
    }

    private void Subscribe()
    {
        RespectInAppHandler.ReviewRespectInformationEvent += RespectEvent;
    }

    private void Unsubscribe()
    {
        RespectInAppHandler.ReviewRespectInformationEvent -= RespectEvent;
    }

    #region Buttons

    public void CloseRouletteScreen()
    {
        PlayTap();
        PanelManager.instance.ClosePanel(PanelID.RouletteScreen);
    }

    /// <summary>
    /// Does nothing for paid users. Otherwise it opens the shop if the store has initialized, or
    /// the no-internet screen if it has not.
    /// </summary>
    public void OpenShopScreen()
    {
        if (!GameInfoParser.instance.gameInfo.paid)
        {
            PlayTap();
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
    }

    private void InternetFail()
    {
        PanelManager.instance.OpenCooperativePanel(PanelID.NoInternetScreen);
    }

    #endregion

    #region RespectInfo

    private void RespectReview()
    {
        // Pads to eight digits before formatting, for example 1234 becomes "00001234".
        string respect = GameStats.GetRespect().ToString("00000000");
        respectPanelInfo.respectCount.text = GameStats.RescpectTextFormat(respect);
        respectPanelInfo.alert.SetActive(false);
    }

    /// <summary>
    /// Positive amounts get a "+" prefix. Zero and negative amounts are shown as they are, so -20
    /// prints as "-20" and 50 prints as "+50".
    /// </summary>
    private void RespectEvent(int money)
    {
        if (money > 0)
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

    #region BonusPool

    //UP
    private void CreateUpPool()
    {
        // Old bars are destroyed first, so showing the panel again does not stack new bars on old
        // ones.
        commonBonusUpSettings.respectBonusInfoPool.DestroyAllBars();

        for (int i = 0; i < commonBonusSettings.poolCount; i++)
        {
            // Bar i is placed at startValue + i * delay, for example startValue -4, delay 1 and i
            // = 3 give x = -1. Each bar creation is followed by its own fresh weighted pick.
            commonBonusUpSettings.respectBonusInfoPool.CreateBar(commonBonusUpSettings.respectBonusPrefab, new Vector3(commonBonusUpSettings.startValue + i * commonBonusUpSettings.delay, 0));
            commonBonusUpSettings.respectBonusInfoPool.ShowInfoPanel(RandomUpProbability());
        }
    }

    private float TotalUpProbability()
    {
        float total = 0;

        for (int i = 0; i < commonBonusUpSettings.bonusSettings.Count; i++)
        {
            total += commonBonusUpSettings.bonusSettings[i].probability;
        }

        return total;
    }

    /// <summary>
    /// Weighted pick: entry i is returned when a draw in [0, total] falls at or under the running
    /// sum up to i. One draw is taken for the whole pick, so each entry comes up in proportion to
    /// its weight. Returns null when the list is empty or every weight is zero.
    /// </summary>
    private BonusUpSettings RandomUpProbability()
    {
        // The float overload of Random.Range can return both ends, 0 and the total.
        float weight = UnityEngine.Random.Range(0, TotalUpProbability());

        for (int i = 0; i < commonBonusUpSettings.bonusSettings.Count; i++)
        {
            if (weight <= summaUpProbability(i))
            {
                return commonBonusUpSettings.bonusSettings[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Sum of the weights at indices 0 through value. For weights 5, 3 and 2 with value 1, the sum
    /// is 8, so a draw of 6.5 from a total of 10 fails at index 0 (5) and picks index 1 (8).
    /// </summary>
    private float summaUpProbability(int value)
    {
        float summa = 0;

        for (int i = 0; i < commonBonusUpSettings.bonusSettings.Count; i++)
        {
            if (i <= value)
            {
                summa += commonBonusUpSettings.bonusSettings[i].probability;
            }
        }

        return summa;
    }

    //Down
    private void CreateDownPool()
    {
        // Same rebuild as the gain reel, using the loss settings' prefab, positions and pool.
        commonBonusDownSettings.respectBonusInfoPool.DestroyAllBars();

        for (int i = 0; i < commonBonusSettings.poolCount; i++)
        {
            commonBonusDownSettings.respectBonusInfoPool.CreateBar(commonBonusDownSettings.respectBonusPrefab, new Vector3(commonBonusDownSettings.startValue + i * commonBonusDownSettings.delay, 0));
            commonBonusDownSettings.respectBonusInfoPool.ShowInfoPanel(RandomDownProbability());
        }
    }

    private float TotalDownProbability()
    {
        float total = 0;

        for (int i = 0; i < commonBonusDownSettings.bonusSettings.Count; i++)
        {
            total += commonBonusDownSettings.bonusSettings[i].probability;
        }

        return total;
    }

    /// <summary>
    /// Same weighted pick as the gain side, drawn over the loss list with its running sums.
    /// </summary>
    private BonusDownSettings RandomDownProbability()
    {
        float weight = UnityEngine.Random.Range(0, TotalDownProbability());

        for (int i = 0; i < commonBonusDownSettings.bonusSettings.Count; i++)
        {

            if (weight <= summaDownProbability(i))
            {
                return commonBonusDownSettings.bonusSettings[i];
            }
        }
        return null;
    }

    private float summaDownProbability(int value)
    {
        float summa = 0;

        for (int i = 0; i < commonBonusDownSettings.bonusSettings.Count; i++)
        {
            if (i <= value)
            {
                summa += commonBonusDownSettings.bonusSettings[i].probability;
            }
        }

        return summa;
    }

    #endregion

    #region Roulette

    /// <summary>
    /// The integer Random.Range leaves out its maximum, so the default (20, 25) gives 20 to 24
    /// steps. Tick sounds play only when the gain reel spins. The back and spin buttons are hidden
    /// only when neither reel has a finished result.
    /// </summary>
    public void Activate()
    {
        PlayTap();

        currentTime = UnityEngine.Random.Range(commonBonusSettings.rouletteTime.x, commonBonusSettings.rouletteTime.y);

        if (!activateUp)
        {          
            StartCoroutine(respectUpTransform());
            StartCoroutine(respectSound());
        }

        if (!activateDown)
        {
            StartCoroutine(respectDownTransform());
        }

        if (!activateUp && !activateDown)
        {
            commonBonusSettings.backButton.SetActive(false);
            commonBonusSettings.rouletteButton.SetActive(false);
        }
    }

    /// <summary>
    /// Waits speed * i before each tick, matching the reel's per-step waits, so the ticks slow as
    /// the spin goes on. With speed 0.01 and 20 steps the ticks span 0.01 * 190 = 1.9 seconds, and
    /// then the drum roll plays.
    /// </summary>
    private IEnumerator respectSound()
    {
        for (int i = 0; i < currentTime; i++)
        {
            yield return new WaitForSecondsRealtime(commonBonusSettings.speed * i);
            AudioManager.Instance.PlayCounter();
        }

        AudioManager.Instance.PlayDrumAndRoll();
    }

    /// <summary>
    /// On step i, bar k moves to slot (k + 1 + i) % poolCount. A bar reaching slot 0 is placed
    /// there at once instead of tweening back across the reel. For example, with poolCount 9, bar 7
    /// at step 1 jumps to slot 0. Other bars tween over speed * i, the same time as the step's
    /// wait, so each tween ends as the next step begins.
    /// </summary>
    private IEnumerator respectUpTransform()
    {
        float temp = 0;

        for (int i = 0; i < currentTime; i++)
        {
            for (int j = 0; j < commonBonusUpSettings.respectBonusInfoPool.objectPools.Count; j++)
            {
                for (int k = 0; k < commonBonusUpSettings.respectBonusInfoPool.objectPools[j].BarObject.Count; k++)
                {
                    if ((k + 1 + i) % commonBonusSettings.poolCount == 0)
                    {
                        commonBonusUpSettings.respectBonusInfoPool.objectPools[j].BarObject[k].gameObject.transform.localPosition = new Vector3(commonBonusUpSettings.startValue + ((k + 1 + i) % commonBonusSettings.poolCount) * commonBonusUpSettings.delay, 0);
                    }
                    else
                    {
                        LeanTween.moveLocal(commonBonusUpSettings.respectBonusInfoPool.objectPools[j].BarObject[k].gameObject, new Vector3(commonBonusUpSettings.startValue + ((k + 1 + i) % commonBonusSettings.poolCount) * commonBonusUpSettings.delay, 0), commonBonusSettings.speed * i).setIgnoreTimeScale(true);
                    }                   
                }
            }

            temp += commonBonusSettings.speed * i;
            yield return new WaitForSecondsRealtime(commonBonusSettings.speed * i);
        }

        // After the last step, the bar within 0.1 of the local origin supplies the result. If
        // several bars match, the last one scanned wins.
        for (int j = 0; j < commonBonusUpSettings.respectBonusInfoPool.objectPools.Count; j++)
        {
            for (int k = 0; k < commonBonusUpSettings.respectBonusInfoPool.objectPools[j].BarObject.Count; k++)
            {
                if (Vector3.Distance(commonBonusUpSettings.respectBonusInfoPool.objectPools[j].BarObject[k].gameObject.transform.localPosition, Vector3.zero) < 0.1f)
                {
                    currentBonusUpSettings = commonBonusUpSettings.respectBonusInfoPool.objectPools[j].BarObject[k].GetComponent<RespectBonusUpInfoPanel>().GetBonusUpSettings();
                }
            }
        }

        // Both reels call UpdateInfo when they finish, and only the second call finds both flags
        // set.
        activateUp = true;
        UpdateInfo();
    }

    /// <summary>
    /// Mirrors the gain reel on the loss pool and reads its result from RespectBonusDownInfoPanel.
    /// </summary>
    private IEnumerator respectDownTransform()
    {
        float temp = 0;

        for (int i = 0; i < currentTime; i++)
        {
            for (int j = 0; j < commonBonusDownSettings.respectBonusInfoPool.objectPools.Count; j++)
            {
                for (int k = 0; k < commonBonusDownSettings.respectBonusInfoPool.objectPools[j].BarObject.Count; k++)
                {
                    if ((k + 1 + i) % commonBonusSettings.poolCount == 0)
                    {
                        commonBonusDownSettings.respectBonusInfoPool.objectPools[j].BarObject[k].gameObject.transform.localPosition = new Vector3(commonBonusDownSettings.startValue + ((k + 1 + i) % commonBonusSettings.poolCount) * commonBonusDownSettings.delay, 0);
                    }
                    else
                    {
                        LeanTween.moveLocal(commonBonusDownSettings.respectBonusInfoPool.objectPools[j].BarObject[k].gameObject, new Vector3(commonBonusDownSettings.startValue + ((k + 1 + i) % commonBonusSettings.poolCount) * commonBonusDownSettings.delay, 0), commonBonusSettings.speed * i).setIgnoreTimeScale(true);
                    }                    
                }
            }

            temp += commonBonusSettings.speed * i;
            // This wait ignores Time.timeScale, like the tweens and the gain reel, so the loss
            // reel keeps pace with its tweens whatever the time scale.
            yield return new WaitForSecondsRealtime(commonBonusSettings.speed * i);
        }

        for (int j = 0; j < commonBonusDownSettings.respectBonusInfoPool.objectPools.Count; j++)
        {
            for (int k = 0; k < commonBonusDownSettings.respectBonusInfoPool.objectPools[j].BarObject.Count; k++)
            {
                if (Vector3.Distance(commonBonusDownSettings.respectBonusInfoPool.objectPools[j].BarObject[k].gameObject.transform.localPosition, Vector3.zero) < 0.1f)
                {
                    currentBonusDownSettings = commonBonusDownSettings.respectBonusInfoPool.objectPools[j].BarObject[k].GetComponent<RespectBonusDownInfoPanel>().GetBonusDownSettings();
                }
            }
        }

        activateDown = true;
        UpdateInfo();
    }

    /// <summary>
    /// Shows the combined gain and loss result and plays the win animation, but only after both
    /// reels have stopped.
    /// </summary>
    private void UpdateInfo()
    {
        if (activateUp && activateDown)
        {
            commonBonusSettings.rouletteText.SetActive(false);
            commonBonusSettings.respectBonusInfoPanel.SetRespectValue(currentBonusUpSettings, currentBonusDownSettings);
            commonBonusSettings.rouletteWin.SetBool("Active", true);
        }
    }

    /// <summary>
    /// Clearing the flags lets Back close the screen again. The collect button is hidden so the
    /// reward is not added twice. The info panel's value is read twice: once to add it to the
    /// stored respect and once to report it.
    /// </summary>
    public void Collect()
    {
        PlayTap();
        activateUp = false;
        activateDown = false;

        commonBonusSettings.collectButton.SetActive(false);

        GameStats.SetRespect(GameStats.GetRespect() + commonBonusSettings.respectBonusInfoPanel.GetRespectValue());
        GameStats.RespectReview(commonBonusSettings.respectBonusInfoPanel.GetRespectValue());

        StartCoroutine(CloseDelay(1.5f));
    }

    /// <summary>
    /// Uses unscaled time, so the screen still closes when Time.timeScale is zero.
    /// </summary>
    private IEnumerator CloseDelay(float delay)
    {
        yield return new WaitForSecondsRealtime(delay);
        CloseRouletteScreen();
    }

    #endregion
}
