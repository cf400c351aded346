using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the score of the trick just made before the session adds it to the total.
/// </summary>
public class ScoreAnimation : MonoBehaviour
{
    public static ScoreAnimation instance;
    public Text scoreText;

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this) instance = null;
    }

    void OnEnable()
    {
        FREERUN_GAME.ScoreCheck += Show;
    }

    void OnDisable()
    {
        FREERUN_GAME.ScoreCheck -= Show;
    }

    void Show(float score)
    {
        scoreText.text = "+" + (int)score;
    }
}
