/*
 * Flashes a UI Text to full opacity while the shared static isAction flag is set, then fades it
 * back to transparent. Any script can trigger the flash by setting isAction; a delayed ActionFalse
 * clears it about half a second later.
 */
using UnityEngine;
using UnityEngine.UI;

public class TempTweenAlpha : MonoBehaviour 
{
  public Text text;
  public static bool isAction;
  public static bool _isAction;
  public float speed;
  

  void Awake () 
  {
    // isAction is static, so this resets it for every instance.
    isAction = false;
    text = GetComponent<Text>();
    text.color = new Color(text.color.r, text.color.g, text.color.b, 0);
  }
	void Start () 
  {
	 
	}

	void Update() 
  {
    if(isAction)
    {
      // A new call is queued on each frame that isAction is true; the first one to run clears the
      // flag.
      Invoke("ActionFalse", 0.5f);
      text.color = new Color(text.color.r, text.color.g, text.color.b, 1);
    }


   if(!isAction)
      {
        if(text.color.a > 0)
          text.color = Color.Lerp(text.color, new Color(text.color.r, text.color.g, text.color.b, 0), speed);
      }
	}
  void ActionFalse()
  {
    isAction = false;
  }
}
