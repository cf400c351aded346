/*
 * Component whose Start method is empty; it holds no state.
 */
using UnityEngine;

public class InputChanger : MonoBehaviour {
    private void Start() {
    }
}
