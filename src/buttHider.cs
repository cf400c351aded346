/*
 * Hides the button object on Awake; HandleAction shows it again when passed true.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class buttHider : MonoBehaviour {

    public GameObject butt;

    void Awake() {
        butt.SetActive(false);
    }

    private void HandleAction(bool obj) {
        if (obj) {
            butt.SetActive(true);
        }
    }
}
