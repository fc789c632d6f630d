/*
 * Keeps a clock corrected to the server's time by storing a millisecond offset from the device
 * clock. It exposes that clock both statically and through a TimeProvider instance.
 */
using SubServerCommon.Utilities;
using TimeProvider = SubServerCommon.Utilities.TimeProvider;
using System;

namespace LpClient.Network
{
    public class ServerTimeProvider : TimeProvider
    {
        public static TimeProvider Instance = new ServerTimeProvider();

        public override DateTime UtcNow
        {
            get { return ServerTime.UtcNow; }
        }
    }

    public static class ServerTime
    {
        public static TimeSpan ServerResettingTimeOffset = TimeSpan.Zero; // UTC-x
        private static double? _serverTimeOffsetMs;

        public static DateTime UtcNow
        {
            get
            {
                DateTime result;

                // Until Initialize has run, the device clock is returned unchanged.
                if (_serverTimeOffsetMs != null)
                {
                    result = DateTime.UtcNow.AddMilliseconds((double)_serverTimeOffsetMs);
                }
                else
                {
                    result = DateTime.UtcNow;
                }
                return result;
            }
        }

        public static int DayOfYear { get { return UtcNow.DayOfYear; } }

        public static void Initialize(DateTime serverTime, double roundTripMs)
        {
            // Half the round trip is added as the one-way delay. A server time of 12:00:00.000
            // with a 200 ms round trip becomes 12:00:00.100, and if the device then reads
            // 11:59:59.600 the stored offset is +500 ms.
            double estimatedMicrosecondsToServer = roundTripMs / 2.0;
            DateTime adjustedServerTime = serverTime.AddMilliseconds(estimatedMicrosecondsToServer);
            _serverTimeOffsetMs = (adjustedServerTime - DateTime.UtcNow).TotalMilliseconds;
        }

        public static DateTime GetNextReset()
        {
            // Takes midnight of the current server day, moves one day ahead, then shifts by
            // ServerResettingTimeOffset. With a five-hour offset, the next reset is 05:00 UTC on
            // the following day.
            DateTime nextReset = new DateTime(UtcNow.Year, UtcNow.Month, UtcNow.Day);
            nextReset = nextReset.AddDays(1);
            nextReset += ServerResettingTimeOffset;
            return nextReset;
        }
    }
}
