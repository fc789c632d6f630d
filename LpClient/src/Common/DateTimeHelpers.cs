/*
 * Converts timestamps to and from fixed-width tick strings counted down from DateTime.MaxValue, so
 * later times produce smaller values.
 */
using System;

namespace Common
{
    public static class DateTimeHelpers
    {
        public static string GetTicksFromMaxValue(DateTime timestamp)
        {
            // D19 pads to nineteen digits, so text order matches numeric order and newer
            // timestamps sort first.
            return string.Format("{0:D19}", DateTime.MaxValue.Ticks - timestamp.Ticks);
        }

        public static DateTime DateTimeFromTicksString(string ticksString)
        {
            long ticks = Int64.Parse(ticksString);
            // This is the inverse of GetTicksFromMaxValue. Int64.Parse throws on non-numeric text.
            return new DateTime(DateTime.MaxValue.Ticks - ticks);
        }


        /// <summary>
        /// Minimum safe datetime where timezone step-changing calculations do not produce overflow.
        /// </summary>
        public static DateTime GetMinDatetime()
        {
            return new DateTime(2000, 1, 1);
        }
    }
}
