// Stand-in for Unity Analytics (UnityEngine.Analytics): there is no analytics service here, so each custom event
// is written with Debug.Log as "[Analytics] name {parameters as JSON}".
using System.Collections.Generic;
using Newtonsoft.Json;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        /// <summary>
        /// Unity's version returns an AnalyticsResult; this one returns nothing.
        /// </summary>
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Debug.Log($"[Analytics] {customEventName} {JsonConvert.SerializeObject(eventData ?? new Dictionary<string, object>())}");
        }
    }
}
