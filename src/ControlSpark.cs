/*
 * Counts lifetime down on each physics step and destroys its own GameObject once it reaches zero.
 */
using UnityEngine;

public class ControlSpark : MonoBehaviour {
    public float lifetime = 3f;

    void FixedUpdate() {
        lifetime -= Time.fixedDeltaTime;
        if (lifetime <= 0f) {
            Destroy(gameObject);
        }
    }
}
