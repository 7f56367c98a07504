// Stand-in for Unity: the standard analytics events, written to the log.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public static class AnalyticsEvent
    {
        public static AnalyticsResult LevelComplete(int levelIndex, IDictionary<string, object> eventData = null)
        {
            return Analytics.Write("level_complete", WithLevel(levelIndex, eventData));
        }

        public static AnalyticsResult LevelFail(int levelIndex, IDictionary<string, object> eventData = null)
        {
            return Analytics.Write("level_fail", WithLevel(levelIndex, eventData));
        }

        public static AnalyticsResult Custom(string eventName, IDictionary<string, object> eventData = null)
        {
            return Analytics.Write(eventName, eventData);
        }

        private static IEnumerable<KeyValuePair<string, object>> WithLevel(int levelIndex, IDictionary<string, object> eventData)
        {
            yield return new KeyValuePair<string, object>("level_index", levelIndex);
            if (eventData == null)
            {
                yield break;
            }

            foreach (var pair in eventData)
            {
                yield return pair;
            }
        }
    }
}
