/*
 * Classifies the screen by aspect ratio into one of three device kinds, then uses that on Awake to
 * set the CanvasScaler match value on the same object. The static properties form a chain:
 * IsPortrait reads Screen.width and Screen.height into static fields, ResolutionScreen divides the
 * long side by the short side using those fields, and CurrentDevice buckets that ratio. Each read
 * recomputes from the current screen, so the cached fields only carry values between the calls in
 * that chain.
 */
using UnityEngine;
using UnityEngine.UI;

public class Aspects : MonoBehaviour
{
    /// <summary>
    /// These statics act as scratch values shared by the property getters. ResolutionScreen relies
    /// on IsPortrait having just refreshed width and height.
    /// </summary>
    private static bool isPortrait = true;
    private static float width;
    private static float height;
    private static float resolutionScreen;
    private static typeDevice currentDevice;

    public static bool IsPortrait
    {
        get
        {
            width = Screen.width;
            height = Screen.height;

            // Only a screen strictly wider than tall counts as landscape, so a square screen is
            // treated as portrait.
            if (height < width)
            {
                isPortrait = false;
            }
            else
            {
                isPortrait = true;
            }

            return isPortrait;
        }
    }

    public static float ResolutionScreen
    {
        get
        {
            if (IsPortrait)
            {
                // The ratio is always long side over short side, so it is at least 1. For example,
                // 1080x1920 gives 1.777.
                resolutionScreen = height/width;
            }
            else
            {
                resolutionScreen = width/height;
            }

            return resolutionScreen;
        }
    }

    public static typeDevice CurrentDevice
    {
        get
        {
            //Iphone 5 => 1.77f
            //Iphone X => 2.16f

            //Iphone 3GS => 1.50f
            //Ipad mini Gen 2 => 1.33f
            if (ResolutionScreen > 2.15f && ResolutionScreen < 2.18f)
            {
                // Ratios strictly between 2.15 and 2.18 land here. For example, 1125x2436 gives
                // about 2.165.
                currentDevice = typeDevice.iphoneX;
            }
            else if (ResolutionScreen > 1.32f && ResolutionScreen < 1.34f)
            {
                // Ratios strictly between 1.32 and 1.34 land here. For example, 1536x2048 gives
                // 1.333.
                currentDevice = typeDevice.ipad;
            }
            else
            {
                // Every other ratio falls here, including 1.777 and 1.5.
                currentDevice = typeDevice.iphone;
            }

            return currentDevice;
        }
    }

    
    void Awake()
    {
        // matchWidthOrHeight 0 matches width, 1 matches height, and 0.5 blends both. The ipad and
        // iphoneX choices swap between portrait and landscape. This needs a CanvasScaler on the
        // same GameObject.
        if (IsPortrait)
        {
            switch (CurrentDevice)
            {
                case typeDevice.ipad:
                    gameObject.GetComponent<CanvasScaler>().matchWidthOrHeight = 1.0f;
                    break;

                case typeDevice.iphone:
                    gameObject.GetComponent<CanvasScaler>().matchWidthOrHeight = 0.5f;
                    break;

                case typeDevice.iphoneX:
                    gameObject.GetComponent<CanvasScaler>().matchWidthOrHeight = 0.0f;
                    break;
            }
        }
        else
        {
            switch (CurrentDevice)
            {
                case typeDevice.ipad:
                    gameObject.GetComponent<CanvasScaler>().matchWidthOrHeight = 0.0f;
                    break;

                case typeDevice.iphone:
                    gameObject.GetComponent<CanvasScaler>().matchWidthOrHeight = 0.5f;
                    break;

                case typeDevice.iphoneX:
                    gameObject.GetComponent<CanvasScaler>().matchWidthOrHeight = 1.0f;
                    break;
            }
        }
    }
}
