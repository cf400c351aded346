/*
 * Checks for a working internet connection before running a caller's callback. InternetRequest
 * stores the success and fail actions, sets progress and shows the waiting screen. It fails at
 * once when Unity reports no network; otherwise it starts a coroutine that fetches a page. The
 * connection counts as working only when that request has no error, no 400 or 502 code and a
 * non-empty body. The matching callback then runs once and the waiting screen is hidden.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class InternetManager : GenericSingletonClass<InternetManager> {

    public bool internetTest;
    private event System.Action OnSuccess;
    private event System.Action OnFail;


    public string jalroLiaURL = "https://connection-check.example/admin/files/check_connection.html";
    bool isConnected;

    public delegate void WaitingDelegate(bool value);
    public static event WaitingDelegate WaitingEvent;

    /// <summary>
    /// Shows the waiting panel for true and closes it for false; with no PanelManager instance the
    /// call does nothing.
    /// </summary>
    public static void Waiting(bool value)
    {
        if (PanelManager.instance != null)
        {
            if (value)
            {
                PanelManager.instance.OpenCooperativePanel(PanelID.WaitingScreen);
            }
            else
            {
                PanelManager.instance.ClosePanel(PanelID.WaitingScreen);
            }
        }
    }

    public static InternetManager instance;
    private void OnEnable()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void OnDisable()
    {
        instance = null;
    }
    public bool progress;

    public int maxLoadTime = 10;

    /// <summary>
    /// Only a LAN/Wi-Fi or carrier data connection counts as possible; NotReachable returns false,
    /// so no web request is made.
    /// </summary>
    private bool InternetPossible()
    {
        switch (Application.internetReachability)
        {
            case NetworkReachability.ReachableViaLocalAreaNetwork:
                return true;
            case NetworkReachability.ReachableViaCarrierDataNetwork:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Both callbacks are assigned, not added, so a second call before the first finishes replaces
    /// the earlier pair.
    /// </summary>
    public void InternetRequest(System.Action Success, System.Action Fail)
    {
        OnSuccess = Success;
        OnFail = Fail;
        progress = true;
        InternetManager.Waiting(true);
        if (InternetPossible())
        {
            CheckInternetConnection();
        }
        else
        {
            InternetIsNotAvailable();
        }
    }


    void InternetIsNotAvailable()
    {
        // The callback is cleared after running, so it fires at most once per request.
        if (OnFail!=null)
        {
            OnFail();
            OnFail = null;
        }
        progress = false;
        InternetManager.Waiting(false);
    }

    void InternetAvailable()
    {
        if (OnSuccess != null)
        {
            OnSuccess();
            OnSuccess = null;
        }
        progress = false;
        InternetManager.Waiting(false);
    }


    public void CheckInternetConnection()
    {
        StartCoroutine(ProcessCheckInternetConnection());
    }
    public IEnumerator ProcessCheckInternetConnection()
    {
        // Waits for the request coroutine so that isConnected holds this check's result before
        // branching.
        yield return StartCoroutine(RequestInternetConnection());
        if (isConnected)
            InternetAvailable();
        else
            InternetIsNotAvailable();
    }

    public IEnumerator RequestInternetConnection()
    {
        internetTest = true;

        using (UnityWebRequest www = UnityWebRequest.Get(jalroLiaURL))
        {
            // Timeout is in seconds; a timed-out request sets an error and so counts as offline.
            www.timeout = maxLoadTime;
            yield return www.Send();
            if (!string.IsNullOrEmpty(www.error) || www.responseCode == 400 || www.responseCode == 502)
            {
                isConnected = false;
            }
            else if (string.IsNullOrEmpty(www.downloadHandler.text)) {
                isConnected = false;
            }
            else
            {
                isConnected = true;
            }
        }

        internetTest = false;
    }
}
