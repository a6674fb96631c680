/*
 * Logs a named analytics event with a parameter dictionary.
 */
using System.Collections.Generic;

namespace PluginWrappers.Analytics.Interface
{
    public interface IAnalytics
    {
        void Log(string eventName, Dictionary<string, object> parameters);
    }
}
