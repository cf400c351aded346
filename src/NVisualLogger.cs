using UnityEngine;

/// <summary>
/// Log lines of the loading and free-run code, passed to Debug.
/// </summary>
public static class NVisualLogger
{
    public static void Log(string message)
    {
        Debug.Log(message);
    }
}
