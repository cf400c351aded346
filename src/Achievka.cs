/*
 * At start, shows lockTex unless the saved value keyed by this object's name equals 1.
 */
using UnityEngine;

public class Achievka : MonoBehaviour 
{
    public Texture lockTex;
    private string str;


    void Start()
    {

        str = gameObject.name;

        if (PlayerPrefs.GetInt(str) != 1)
        {
            gameObject.GetComponent<UITexture>().mainTexture = lockTex;
        }
    }



}
