/*
 * Hides the red alert on Awake and shows it five scaled-time seconds after Start through a
 * coroutine.
 */
using System.Collections;
using UnityEngine;

public class ShopButton : MonoBehaviour {
    [SerializeField] private GameObject redAlert;
    private void Awake() {
        this.redAlert.SetActive(false);
    }

    private void Start() {
        StartCoroutine(EnableRedAlert());
    }

    private IEnumerator EnableRedAlert() {
        yield return new WaitForSeconds(5);
        this.redAlert.SetActive(true);
    }
}
