// Stand-in for NGUI's widgets UIWidget, UILabel, UITexture, UISlider: values only, nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int depth;
    public float alpha { get => color.a; set => color.a = Mathf.Clamp01(value); }
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UISlider : MonoBehaviour
{
    float current;
    public float value { get => current; set => current = Mathf.Clamp01(value); }
    public void ForceUpdate() { }
}
