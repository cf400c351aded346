using UnityEngine;

/// <summary>
/// Fall zone of level 2: HeroFall is raised when the hero enters it.
/// </summary>
public class fall_level_2 : MonoBehaviour
{
    public delegate void HeroFallEvent();
    public static event HeroFallEvent HeroFall = delegate { };

    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player")) HeroFall();
    }
}
