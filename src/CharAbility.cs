using UnityEngine;

/// <summary>
/// Base of the character's abilities: each reaches the runner's parts through the observer.
/// </summary>
public class CharAbility : MonoBehaviour
{
    public PlayerObjectObserver playerObjectObserver;
}
