/*
 * Copies every Unity log message into the Text on this object, prefixed with seconds since startup
 * and the log type, until Clear empties it. The handler is detached on destroy.
 */
using UnityEngine;

public class logger : MonoBehaviour {

    UnityEngine.UI.Text t;

    void Awake() {
        t = GetComponent<UnityEngine.UI.Text>();
        Application.logMessageReceived += Application_logMessageReceived;
    }

    void OnDestroy() {
        Application.logMessageReceived -= Application_logMessageReceived;
    }

    void Application_logMessageReceived(string condition, string stackTrace, LogType type) {
        t.text += "[" + Time.realtimeSinceStartup + "][" + type + "]: " + condition + "\n";
    }

    public void Clear() {
        t.text = string.Empty;
    }
}
