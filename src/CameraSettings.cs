/*
 * Asset created from the editor menu that holds camera values: two turn speeds, speed,
 * obstacleSpeed, the boundY range and originalRotation, each with a default.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CameraSettings", menuName = "CameraSettings", order = 1)]
public class CameraSettings : ScriptableObject
{
    public float stationaryTurnSpeed = 0.5f;

    public float movingTurnSpeed = 0.5f;

    public float speed = 20f;

    public float obstacleSpeed = 1f;

    public Vector2 boundY = new Vector2(0f, 2f);

    public Vector3 originalRotation = new Vector3(0f, 2f, -3f);
}
