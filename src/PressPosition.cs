/*
 * Shifts a UI element by delta while the pointer is held and puts it back on release.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PressPosition : MonoBehaviour, IPointerUpHandler, IPointerDownHandler
{
    private Vector3 Normal;
    public Vector3 delta;
    private Vector3 Pressed;

    public GameObject go;

    /// <summary>
    /// Stops a second down event before release from shifting the element again.
    /// </summary>
    bool ready;

    void OnEnable()
    {
        if(go == null)
        {
            go = gameObject; 
        }

        ready = false;
        Normal = go.GetComponent<RectTransform>().anchoredPosition3D;  
        Pressed = Normal - delta;       
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        ready = false;
        go.GetComponent<RectTransform>().anchoredPosition3D = Normal;      
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // The rest position is read again at each press, so moves since enabling are kept; e.g.
        // anchored (0,10,0) with delta (0,5,0) goes to (0,5,0), and release restores (0,10,0).
        if (!ready)
        {
            Normal = go.GetComponent<RectTransform>().anchoredPosition3D;
            Pressed = Normal - delta;
            go.GetComponent<RectTransform>().anchoredPosition3D = Pressed;
            ready = true;
        }
    }
}
