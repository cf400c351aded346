/*
 * Holds platform details for the rest of the game. It keeps a static instance while enabled and
 * derives the platform from the build's innerID. It also has helpers for resolution, cursor lock
 * and a game-screen-only check. Start selects the Mobile control scheme for player one and keeps
 * the object alive across scene loads.
 */
using Luminosity.IO;
using UnityEngine;
using AMConfigsParser;

public class DesktopManager : MonoBehaviour
{
    [SerializeField]
    private Texture2D cursorTexture;

    [SerializeField]
    private Vector2 cursorHotspot = new Vector2();

    private int width = 1920;
    private int height = 1080;

    private void OnEnable()
    {
        // VirtualCameraManager reads this instance, so it is null before OnEnable and again after
        // OnDisable.
        instance = this;
    }

    private void OnDisable()
    {
        instance = null;
    }

    private void Start()
    {
        InputManager.SetControlScheme("Mobile", PlayerID.One);

        DontDestroyOnLoad(gameObject);
    }

    public bool IsMobile
    {
        get
        {
            // Each deviceType call reads the build parameters again, so one read of this property
            // can make up to four calls.
            return deviceType() == "amazon" || deviceType() == "ios" ||
                   deviceType() == "google play" || deviceType() == "windows store phone";
        }
    }

    public bool IsWindowsMobile
    {
        get
        {
            return false;
        } 
    }

    public string deviceType()
    {
        AMBuildParams buildParams = AMParseJsonConfig.GetAMBuildParams();

        string innerID = string.Empty;

        // Without build parameters innerID stays empty, no branch matches and the result is
        // "unknown".
        if(buildParams != null)
        {
            innerID = buildParams.innerID;
        }

        // Substrings are tested in this order and the first match wins, so an innerID containing
        // both "google" and "mac" returns "google play".
        if (innerID.Contains("amazon"))
        {
            return "amazon";
        }
        else if (innerID.Contains("ios"))
        {
            return "ios";
        }
        else if (innerID.Contains("google"))
        {
            return "google play";
        }
        else if (innerID.Contains("windows"))
        {
            bool mobile = false;

            mobile = false;

            // mobile is false at this point, so a windows innerID reports "windows store desktop".
            if (mobile)
            {
                return "windows store phone";
            }

            return "windows store desktop";
        }
        else if (innerID.Contains("mac"))
        {
            return "mac";
        }

        return "unknown";
    }

    private void ResizeResolution()
    {
        Screen.SetResolution(width, height, true);

        Screen.fullScreen = true;
    }

    private void CursorActive()
    {
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }

    private void CursorDeactive()
    {
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    private bool GameOnly()
    {
        // True only when the game screen is open and is the only entry in the current panel list.
        if(PanelManager.instance != null && PanelManager.instance.containPanelID(PanelID.GameScreen) && PanelManager.instance.currentPanel.Count == 1)
        {
            return true;
        }

        return false;
    }

    public static DesktopManager instance;
}
