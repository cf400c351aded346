/*
 * Sets the CanvasScaler's reference resolution, each time the object is enabled, from the screen's
 * width-to-height ratio.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasRedactor : MonoBehaviour
{
    private readonly Vector2 res4x3 = new Vector2(2048f, 1536f);
    private readonly Vector2 res16x10 = new Vector2(1920f, 1200f);
    private readonly Vector2 res16x9 = new Vector2(1920f, 1080f);
    private readonly Vector2 res3x2 = new Vector2(1920f, 1280f);

    //iphone X+
    private readonly Vector2 resX = new Vector2(2436f, 1125f);

    public CanvasScaler canvasScaler;

    private void OnEnable()
    {
        int width = Screen.width;
        int height = Screen.height;

        Vector2 temp = new Vector2(width, height);

        // The ratio bands are checked in order. For example, 2560x1600 (1.6) uses 16:10, 1920x1080
        // (about 1.78) uses 16:9, and 2436x1125 (about 2.17) falls through to the widest setting.
        // Portrait screens fall below 1.4 and use 4:3.
        if ((float)width / height <= 1.4f)
        {
            temp = res4x3;
        }
        else if ((float)width / height <= 1.5f)
        {
            temp = res3x2;
        }
        else if ((float)width / height <= 1.6f)
        {
            temp = res16x10;
        }
        else if ((float)width / height <= 1.8f)
        {
            temp = res16x9;
        }
        else
        {
            temp = resX;
        }

        canvasScaler.referenceResolution = temp;
    }
}
