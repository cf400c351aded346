/*
 * Applies the saved touch-look sensitivity to a TouchPad, and makes sure this UI image does not
 * keep raycasting switched off after a drag. Each axis multiplies the saved value by the y of its
 * coefficient vector. Raycasting is switched off while dragging and restored at drag end, on focus
 * loss, when no touches remain, or five real seconds after the drag began.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Luminosity.IO.Examples;

public class ControlllerSettings : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
    public TouchPad touchPad;

    public Vector2 coefX = new Vector2(0.05f, 0.2f);
    public Vector2 coefY = new Vector2(0.05f, 0.2f);

    public static ControlllerSettings Instance;

    private void OnEnable()
    {
        Instance = this;
        // The saved X/Y values, set as the options sliders set them; with 0.5 and 0.2 it is (0.1, 0.1).
        SetSensitivityX(GameStats.GetSensitivityXVolume());
        SetSensitivityY(GameStats.GetSensitivityYVolume());
    }
    public void SetSensitivityX(float value)
    {
        touchPad.m_sensitivity.x = value * coefX.y;
    }
    public void SetSensitivityY(float value)
    {
        touchPad.m_sensitivity.y = value * coefY.y;
    }
    public void OnBeginDrag(PointerEventData eventData)
    {
        // With raycastTarget off, this image stops catching pointer events during the drag.
        GetComponent<UnityEngine.UI.Image>().raycastTarget = false;
        StartCoroutine(TestDrag(5f));
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        GetComponent<UnityEngine.UI.Image>().raycastTarget = true;
    }
    private IEnumerator TestDrag(float value)
    {
        yield return new WaitForSecondsRealtime(value);
        if (!GetComponent<UnityEngine.UI.Image>().raycastTarget)
        {
            GetComponent<UnityEngine.UI.Image>().raycastTarget = true;
        }
    }

    void OnApplicationFocus(bool status)
    {
        if (!status)
        {
            GetComponent<UnityEngine.UI.Image>().raycastTarget = true;
        }
    }

    void Update()
    {
        // Restores raycasting each frame once every finger has lifted, so a missed OnEndDrag
        // cannot leave it off.
        if (Input.touchCount == 0)
        {
            GetComponent<UnityEngine.UI.Image>().raycastTarget = true;
        }
    }
}
