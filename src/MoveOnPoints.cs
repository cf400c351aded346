using UnityEngine;

/// <summary>
/// Moves its object (the camera) through the given points and then hands the camera back to
/// following the player.
/// </summary>
public class MoveOnPoints : MonoBehaviour
{
    public delegate void NoParameterEvent();
    public static event NoParameterEvent NormalChanged = delegate { };

    public Transform[] points;
    public float speed = 5f;
    int current;

    void Update()
    {
        if (current >= points.Length) return;
        transform.position = Vector3.MoveTowards(transform.position, points[current].position, speed * Time.deltaTime);
        if (transform.position == points[current].position && ++current == points.Length)
            NormalChanged();
    }
}
