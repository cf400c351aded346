using UnityEngine;

/// <summary>
/// Log lines of the free-run controllers, passed to Debug.
/// </summary>
public static class CDebug
{
    public static void Log(string message)
    {
        Debug.Log(message);
    }

    public static void LogError(string message)
    {
        Debug.LogError(message);
    }
}
