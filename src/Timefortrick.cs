using UnityEngine;

/// <summary>
/// Trick zone: ScoreChange is raised when the hero passes through it; coefficient multiplies the
/// trick score.
/// </summary>
public class Timefortrick : MonoBehaviour
{
    public delegate void ScoreUpEvent();
    public static event ScoreUpEvent ScoreChange = delegate { };

    public static float coefficient = 1f;

    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player")) ScoreChange();
    }
}
