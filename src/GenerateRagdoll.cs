using UnityEngine;

/// <summary>
/// Ragdoll mode: currentScore is the run's total, readyRespawn lets a tap respawn the hero.
/// </summary>
public class GenerateRagdoll : MonoBehaviour
{
    public static bool readyRespawn;
    public static int currentScore;
}
