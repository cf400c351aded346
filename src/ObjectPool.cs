using UnityEngine;

/// <summary>
/// Pool of the runner's objects; startupPoolMode says when it fills itself.
/// </summary>
public class ObjectPool : MonoBehaviour
{
    public enum StartupPoolMode
    {
        Awake
    }

    public StartupPoolMode startupPoolMode;
}
