using System;
using System.Globalization;

namespace Common.Logic
{
    /// <summary>
    /// This is actually a logic which does data transfomation for sending data between servers
    /// </summary>
    public class DateTimeToStringConverter
    {
        /// <summary>
        /// Round-trip format keeps ticks and the DateTime kind, so parsing the string restores the
        /// same instant.
        /// </summary>
        private const string FMT = "O";

        public static string GetString(DateTime dateTime)
        {
            return dateTime.ToString(FMT, new CultureInfo("en-US"));
        }
        public static DateTime GetDateTime(string dateString)
        {
            // Offsets or a Z in the string are converted to UTC.
            return DateTime.ParseExact(dateString, FMT, new CultureInfo("en-US"), DateTimeStyles.AdjustToUniversal);
        }
    }
}
