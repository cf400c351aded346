using UnityEngine;

/// <summary>
/// Counts the combo: every new trick made within comboTime of the last one raises the score
/// factor by one; a longer pause or a reset by the session sets it back to 0.
/// </summary>
public class BonusControllerFR : MonoBehaviour
{
    public delegate void FactorEvent(float factor);
    public static event FactorEvent factorCheck = delegate { };

    public float comboTime = 3f;
    float factor;
    float lastTrickTime;

    void OnEnable()
    {
        FREERUN_GAME.TrickCheck += AddTrick;
        FREERUN_GAME.ZeroComboCheck += ResetCombo;
    }

    void OnDisable()
    {
        FREERUN_GAME.TrickCheck -= AddTrick;
        FREERUN_GAME.ZeroComboCheck -= ResetCombo;
    }

    void AddTrick()
    {
        factor++;
        lastTrickTime = Time.time;
        factorCheck(factor);
    }

    void ResetCombo()
    {
        factor = 0;
        factorCheck(factor);
    }

    void Update()
    {
        if (factor > 0 && Time.time - lastTrickTime > comboTime) ResetCombo();
    }
}
