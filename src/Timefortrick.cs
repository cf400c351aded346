using UnityEngine;

/// <summary>
/// Trick scoring: ScoreChange is raised for each trick; coefficient multiplies the trick score.
/// </summary>
public class Timefortrick : MonoBehaviour
{
    public delegate void ScoreUpEvent();
    public static event ScoreUpEvent ScoreChange = delegate { };

    public static float coefficient = 1f;
}
