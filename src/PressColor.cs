/*
 * Tints a UI graphic and fades a CanvasGroup while the pointer is held down, restoring both on
 * release.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PressColor : MonoBehaviour, IPointerUpHandler, IPointerDownHandler
{
	private Image img;
    private Text txt;
    private RawImage tex;

    public GameObject go;

	/// <summary>
	/// Must be assigned, as both pointer handlers write its alpha.
	/// </summary>
	public CanvasGroup canvasGroup;

    public Color Normal = Color.white;
    public Color Pressed = new Color(1f, 0.8039216f, 0.0f, 1.0f);

	public float NormalAlpha = 1.0f;
	public float PressedAlpha = 0.2f;

    void Start()
	{
        // A graphic is looked up only when go is left unset, taking the first found of Image,
        // RawImage or Text. Otherwise no graphic is cached, and only the alpha changes.
        if (go == null)
        {
            go = gameObject;

            if (go.GetComponent<Image>())
                img = go.GetComponent<Image>();
            else
            if (go.GetComponent<RawImage>())
                tex = go.GetComponent<RawImage>();
            else
            if (go.GetComponent<Text>())
                txt = go.GetComponent<Text>();
        }
	}

	public void OnPointerUp(PointerEventData eventData)
	{
        ChangeColor(Normal);
		canvasGroup.alpha = NormalAlpha;
	}

	public void OnPointerDown(PointerEventData eventData)
	{
        ChangeColor(Pressed);
		canvasGroup.alpha = PressedAlpha;
	}

    void ChangeColor(Color col)
    {
        if(img)
        {
            img.color = col;
        }
        else
        if(tex)
        {
            tex.color = col;
        }
        else
        if(txt)
        {
            txt.color = col;
        }
    }
}
