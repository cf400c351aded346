/*
 * On Start, shrinks the object to 70% when the main camera's aspect is under 1.7. If flagged, it
 * also shifts the object along x by correctLength and hides santaIcon while the Santa preference
 * is 0, which includes when it is unset.
 */
using UnityEngine;

public class CorrectScale : MonoBehaviour {
    private Vector3 scale;
    private Vector3 pos;
    public bool isCorrectHeroesLine;
    public float correctLength;
    public GameObject santaIcon;

    void Start() {
        Correct();
        if (isCorrectHeroesLine) {
            CorrectHeroesLine();
        }
    }

    void Correct() {
        scale = transform.localScale;
        if (Camera.main.aspect < 1.7f) {
            transform.localScale = scale * 0.7f;
        }
    }

    void CorrectHeroesLine() {
        if (PlayerPrefs.GetInt("Santa") == 0) {
            pos = transform.position;
            pos.x += correctLength;
            transform.position = pos;
            santaIcon.SetActive(false);
        }
    }
}
