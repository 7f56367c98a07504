// Stand-in for Unity: analytics events, written to the log.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        /// <summary>
        /// Only logs the event and always returns Ok; Unity sends it to its analytics service.
        /// </summary>
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            return Write(customEventName, eventData);
        }

        internal static AnalyticsResult Write(string eventName, IEnumerable<KeyValuePair<string, object>> eventData)
        {
            var line = new StringBuilder("[analytics] ").Append(eventName);
            string separator = " ";
            if (eventData != null)
            {
                foreach (var pair in eventData)
                {
                    line.Append(separator).Append(pair.Key).Append('=').Append(Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
                    separator = ", ";
                }
            }

            EngineLog.Line(line.ToString());
            return AnalyticsResult.Ok;
        }
    }
}
