/*
 * Passes each event name and parameter dictionary directly to Unity Analytics' CustomEvent, and
 * ignores its result.
 */
using System.Collections.Generic;
using PluginWrappers.Analytics.Interface;

namespace PluginWrappers.Analytics.UnityAnalytics
{
    public class UnityAnalyticsController : IAnalytics
    {
        public void Log(string eventName, Dictionary<string, object> parameters)
        {
            UnityEngine.Analytics.Analytics.CustomEvent(eventName, parameters);
        }
    }
}
