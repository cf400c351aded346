using UnityEngine;

/// <summary>
/// Level timer: timer holds the seconds left and runs down each frame.
/// </summary>
public class TimerController : MonoBehaviour
{
    public static TimerController instance;
    public float timer;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        timer -= Time.deltaTime;
    }
}
