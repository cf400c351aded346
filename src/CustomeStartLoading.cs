/*
 * Drives a loading screen's progress bar and label, then hands off to the level loader. On enable
 * it resets the bar and fills it in timed steps. When the bar reaches 1 it sets
 * CustomLevelLoader.firstLoad and calls Load on the object tagged "loader". An interstitial Closed
 * event, or a 20-second timer, switches to ContinueLoad. ContinueLoad restarts the bar at 90% and
 * finishes the load the same way.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CustomeStartLoading : MonoBehaviour
{
    public Image progress;
    public Text mainText;
    public string mainTextLabel;
    public string continueTextLabel;

    public Text textProgress;
    bool shown = false;

    public string firstLoadText;

    void Start()
    {
        // ContinueLoad runs after 20 seconds even if no ad event has arrived.
        Invoke("ContinueLoad", 20);

       
    }
    [ContextMenu("Clear Prefs")]
    public void ClearPrefs()
    {
        PlayerPrefsHelper.DeleteAll();
    }
    void OnEnable()
    {
        mainText.text = firstLoadText;
        shown = false;        
        Subscribe();
        progress.fillAmount = 0;

       
        // The bar gains 0.02 every 0.1 s, so from 0 it reaches 1 after about 50 ticks, roughly 5
        // seconds.
        InvokeRepeating("WithoutInterstitial", 0, 0.1f);
    }

    void WithoutInterstitial()
    {
       
        progress.fillAmount += 0.02f;
        textProgress.text = "LOADING " + (int)(progress.fillAmount * 100) + "%";


        // Image clamps fillAmount to 0..1, so float rounding in the sum delays this check by at
        // most one extra tick.
        if (progress.fillAmount >= 1)
        {
            if (IsInvoking("WithoutInterstitial"))
            {
                CancelInvoke("WithoutInterstitial");
            }

            CustomLevelLoader.firstLoad = true;
            // FindGameObjectWithTag returns null when no object has the "loader" tag, and the
            // GetComponent call then throws.
            GameObject.FindGameObjectWithTag("loader").GetComponent<CustomLevelLoader>().Load();
        }
    }

    void LoadInterstitial()
    {
        progress.fillAmount += 0.005f;
        textProgress.text = "LOADING " + (int)(progress.fillAmount * 100) + "%";
        // At 0.5 the repeat stops and an interstitial is shown, unless the "NoAds" pref is 1.
        // GrowProgressFon then moves the bar.
        if (!shown)
        {
            if (progress.fillAmount >= 0.5f)
            {
                if (IsInvoking("LoadInterstitial"))
                {
                    CancelInvoke("LoadInterstitial");
                }
                if(PlayerPrefsHelper.GetInt("NoAds", 0) != 1)
                {
                    CustomeInterstitial.instance.Show();
                }
                
                StartCoroutine("GrowProgressFon");
            }
        }
        else
        {
            // From 0.9 at 0.005 per tick, the bar reaches 1 after about 20 ticks, roughly 2
            // seconds.
            if (progress.fillAmount >= 1)
            {
              

                if (IsInvoking("LoadInterstitial"))
                {
                    CancelInvoke("LoadInterstitial");
                }

                CustomLevelLoader.firstLoad = true;
                GameObject.FindGameObjectWithTag("loader").GetComponent<CustomLevelLoader>().Load();
            }
        }
     
    }

    void Subscribe()
    {
        AMEvents.Ad.Interstitial.Impression += GrowProgress;
        AMEvents.Ad.Interstitial.Closed += ContinueLoad;
    }
    void Unsubscribe()
    {
        AMEvents.Ad.Interstitial.Impression -= GrowProgress;
        AMEvents.Ad.Interstitial.Closed -= ContinueLoad;
    }
    void OnDisable()
    {
        // This matches the Subscribe call in OnEnable, so enabling the screen again does not stack
        // duplicate handlers.
        Unsubscribe();
    }
    void ContinueLoad()
    {
        NVisualLogger.Log("PRKR_ContinueLoad_start");
        if (PlayerPrefsHelper.GetInt("NoAds", 0) == 0)
        {
        mainText.text = continueTextLabel;

        }
        shown = true;

        // Unsubscribing stops a later Closed event from calling this again, which would reset the
        // bar and start a second LoadInterstitial repeat.
        Unsubscribe();

       


        progress.fillAmount = 0.9f;
        InvokeRepeating("LoadInterstitial", 0, 0.1f);

        NVisualLogger.Log("PRKR_ContinueLoad_end");
    }




    void GrowProgress()
    {
        progress.fillAmount = 0.9f;
        textProgress.text = "LOADING " + (int)(progress.fillAmount * 100) + "%";
    }
    IEnumerator GrowProgressFon()
    {
        // The bar gains 0.02 every 0.2 s; from 0.5 it takes about 20 steps, roughly 4 seconds, to
        // reach 0.9.
        while(progress.fillAmount < 0.9f)
        {
            progress.fillAmount += 0.02f;
            textProgress.text = "LOADING " + (int)(progress.fillAmount * 100) + "%";
            yield return new WaitForSeconds(0.2f);
        }
    }
    IEnumerator FinishProgressFon()
    {
        // From 0.9, steps of 0.02 every 2 s take about 5 steps, roughly 10 seconds.
        while (progress.fillAmount < 1)
        {
            progress.fillAmount += 0.02f;
            textProgress.text = "LOADING " + (int)(progress.fillAmount * 100) + "%";
            yield return new WaitForSeconds(2f);
        }
    }
}
