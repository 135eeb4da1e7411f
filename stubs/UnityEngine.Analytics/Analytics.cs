// Stand-in for Unity Analytics (UnityEngine.Analytics): records each custom event and prints it as
// one line, "[Analytics] name {key=value, ...}".
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok, NotInitialized, AnalyticsDisabled }

    public static class Analytics
    {
        public static bool enabled = true;
        public static bool deviceStatsEnabled;

        /// <summary>The events sent so far, in order.</summary>
        public static readonly List<(string name, IDictionary<string, object> data)> recordedEvents =
            new List<(string name, IDictionary<string, object> data)>();

        public static AnalyticsResult CustomEvent(string customEventName)
        {
            return CustomEvent(customEventName, new Dictionary<string, object>());
        }

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            if (!enabled)
                return AnalyticsResult.AnalyticsDisabled;
            // Unlike Unity, which refuses events with too many or too large parameters
            // (TooManyItems, SizeLimitReached), this stub records any event.
            recordedEvents.Add((customEventName, eventData));
            Console.WriteLine("[Analytics] " + customEventName + " {" +
                string.Join(", ", (eventData ?? new Dictionary<string, object>()).Select(p => p.Key + "=" + p.Value)) + "}");
            return AnalyticsResult.Ok;
        }
    }
}
