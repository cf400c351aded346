/*
 * When enabled, shows either the normal or the Halloween content child, depending on the saved
 * ChosenLocation. It then makes that child the content of the ScrollRect on the parent object.
 */
using UnityEngine.UI;
using UnityEngine;

public class HalloweenSwitcherCharacterContent : MonoBehaviour {
    private GameObject ContentNormal;
    private GameObject ContentHalloween;

    private void Awake() {
        Cache();
    }

    private void OnEnable() {
        // The parent must carry a ScrollRect. Cache runs in Awake, before the first OnEnable, so
        // both children are found by then.
        transform.parent.GetComponent<ScrollRect>().content = GetActiveContentObject();
    }

    private void Cache() {
        ContentNormal          = transform.Find("Content")          .gameObject;
        ContentHalloween       = transform.Find("ContentHalloween") .gameObject;
    }

    private RectTransform GetActiveContentObject() {
        if (PlayerPrefsHelper.GetInt("ChosenLocation", 0) == (int)RoadType.HALLOWEEN) {
            ContentHalloween.SetActive(true);
            ContentNormal   .SetActive(false);
        }
        else {
            ContentHalloween.SetActive(false);
            ContentNormal   .SetActive(true);
        }

        // Reads the preference a second time with the same test, so the returned transform matches
        // the child just activated.
        return PlayerPrefsHelper.GetInt("ChosenLocation", 0) == (int)RoadType.HALLOWEEN ? ContentHalloween.GetComponent<RectTransform>() : ContentNormal.GetComponent<RectTransform>();
    }
}
