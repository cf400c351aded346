/*
 * Holds inspector references to follow and look-at transforms and a minimap camera.
 */
using UnityEngine;

public class CameraLink : MonoBehaviour {
    public Transform follow;
    public Transform lookAt;
    public Camera miniMapCam;
}
