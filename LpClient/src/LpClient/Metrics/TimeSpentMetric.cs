/*
 * Measures the minutes between a recorded access time and a later log call, keyed by an event id.
 * The ids live in a static dictionary shared by all callers. SetAccessDate must be called for an
 * id before any Log… call for it, because GetTimeSpent indexes the dictionary directly and throws
 * KeyNotFoundException otherwise.
 */
using System;
using System.Collections.Generic;

namespace LpClient.Metrics
{
    public class TimeSpentMetric
    {
        private static readonly Dictionary<string, DateTime> AccessDates = new Dictionary<string, DateTime>();

        public static void SetAccessDate(string eventId)
        {
            // A repeated id overwrites the start time, so only the latest access is measured.
            if (AccessDates.ContainsKey(eventId))
            {
                AccessDates[eventId] = DateTime.UtcNow;
            }
            else
            {
                AccessDates.Add(eventId, DateTime.UtcNow);
            }
        }

        public static void LogGeneralTimeSpent(string eventId)
        {
            MetricsWrapper.LogMetrics(eventId, (float)GetTimeSpent(eventId).TotalMinutes);
        }

        public static void LogAllianceTimeSpent(string eventId)
        {
            // The lookup uses the raw id, while the prefixed string is what gets logged. For
            // example, "chat" set 90 seconds earlier logs "alliance:timeAction:chat" with 1.5.
            string metricsEventId = "alliance:timeAction:" + eventId;
            MetricsWrapper.LogMetrics(metricsEventId, (float)GetTimeSpent(eventId).TotalMinutes);
        }

        public static void LogStationTimeSpent(string eventId)
        {
            string metricsEventId = "station:timeAction:" + eventId;
            MetricsWrapper.LogMetrics(metricsEventId, (float)GetTimeSpent(eventId).TotalMinutes);
        }

        public static void LogUiTimeSpent(string eventId)
        {
            MetricsWrapper.LogUiMetrics("timeSpent" + ":" + eventId,
                (float)GetTimeSpent(eventId).TotalMinutes);
        }

        private static TimeSpan GetTimeSpent(string eventId)
        {
            return DateTime.UtcNow - AccessDates[eventId];
        }
    }
}
