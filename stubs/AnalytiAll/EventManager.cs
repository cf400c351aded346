// Stand-in for the AnalytiAll analytics SDK: each event is logged with its parameters through Debug.Log.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace AnalytiAll
{
    public static class EventManager
    {
        public static void LogEvent(string eventName) => LogEvent(eventName, null);

        public static void LogEvent(string eventName, Dictionary<string, string> parameters)
        {
            string args = parameters == null || parameters.Count == 0 ? ""
                : " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}";
            Debug.Log("[Analytics] " + eventName + args);
        }
    }
}
