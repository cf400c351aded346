/*
 * Shows one of the texts strings in this object's Text when it awakes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class TextLoading : MonoBehaviour
{
    Text thisText;

    public List<string> texts = new List<string>();

    public List<string> textsForTheFuture = new List<string>(); 


    private void Awake(){
        thisText = GetComponent<Text>();

        ViewText();
    }

    void ViewText(){
        // Until preference notFirst2 is nonzero the first entry is shown; after that any entry can
        // appear, since the max is exclusive.
        if(PlayerPrefsHelper.GetInt("notFirst2", 0) == 0){
            thisText.text = texts[0];
        } else {
            thisText.text = texts[Random.Range(0, texts.Count)];

        }
    }
}
