/*
 * Formats a TimeSpan as a compact string of at most two units, using unit suffixes from the
 * current localization. All three public formatters share one static StringBuilder and clear it on
 * entry, so calls must not overlap. Each result is copied out with ToString before the next call
 * reuses the builder.
 */
using LpClient.Localization;

using System.Text;

namespace LpClient.Utility
{
    public class TimeFormatter
    {
        /// <summary>
        /// The initial capacity is read from the localization manager when the class is first used,
        /// so LocalizationManager.Instance must be ready by then.
        /// </summary>
        private static readonly StringBuilder StringBuilder = new StringBuilder(AMomentAgoString.Length + 10);

        public static string DAY_DISPLAY
        {
            get{ return LocalizationManager.Instance.TimeFormat.Day; }
        }
        public static string HOUR_DISPLAY
        {
            get { return LocalizationManager.Instance.TimeFormat.Hour; }
        }
        public static string MINUTE_DISPLAY
        {
            get { return LocalizationManager.Instance.TimeFormat.Minute; }
        }
        public static string SECOND_DISPLAY
        {
            get { return LocalizationManager.Instance.TimeFormat.Second; }
        }

        private static string AMomentAgoString
        {
            get { return LocalizationManager.Instance.TimeFormat.AMomentAgo; }
        }
        
        public static string ConvertTimeSpan(System.TimeSpan timeSpan)
        {
            StringBuilder.Length = 0;

            // Shows the largest nonzero unit and the next one down, and getDisplay drops the
            // second when it is zero. Example: 1 day, 0 hours and 5 minutes gives only the day
            // part, while 2 hours 30 minutes gives 2 and 30 with hour and minute suffixes. A span
            // under one second, or a negative one, yields an empty string.
            if (timeSpan.Days > 0)
            {
                StringBuilder.Append(getDisplay(timeSpan.Days, DAY_DISPLAY))
                    .Append(getDisplay(timeSpan.Hours, HOUR_DISPLAY));
            }
            else if (timeSpan.Hours > 0)
            {
                StringBuilder.Append(getDisplay(timeSpan.Hours, HOUR_DISPLAY))
                    .Append(getDisplay(timeSpan.Minutes, MINUTE_DISPLAY));
            }
            else if (timeSpan.Minutes > 0)
            {
                StringBuilder.Append(getDisplay(timeSpan.Minutes, MINUTE_DISPLAY))
                    .Append(getDisplay(timeSpan.Seconds, SECOND_DISPLAY));
            }
            else if (timeSpan.Seconds > 0)
            {
                StringBuilder.Append(getDisplay(timeSpan.Seconds, SECOND_DISPLAY));
            }

            return StringBuilder.ToString();
        }

        // Shows whole minutes only for spans of 5 to 59 minutes, ex: "5m". Needed for select game room screen countdown.
        public static string ConvertTimeSpan5Minute(System.TimeSpan timeSpan)
        {
            StringBuilder.Length = 0;

            // Under one hour, 5 to 59 minutes drop the seconds, and 1 to 4 minutes fall through to
            // ConvertTimeSpan and keep them. Example: 4m30s shows minutes and seconds, 12m30s only
            // minutes.
            if ((timeSpan.Days <= 0) && (timeSpan.Hours <= 0) && (timeSpan.Minutes > 0))
            {
                if (timeSpan.Minutes >= 5)
                {       
                    StringBuilder.Append(getDisplay(timeSpan.Minutes, MINUTE_DISPLAY));
                    return StringBuilder.ToString();
                }
                else
                {//return time Span
                    return ConvertTimeSpan(timeSpan);

                }
            }// return the time span
           return ConvertTimeSpan(timeSpan);
        }
        // used in club message board to show time
        public static string ConvertTimeSpanWithoutSeconds(System.TimeSpan timeSpan)
        {
            StringBuilder.Length = 0;

            // Spans of an hour or more defer to ConvertTimeSpan, so they still show two units.
            if (timeSpan.Days > 0 || timeSpan.Hours > 0)
            {
                return ConvertTimeSpan(timeSpan);
            }
            // The minutes branch drops the seconds. Spans under a minute, including zero and
            // negative ones, fall through to the moment-ago text.
            if (timeSpan.Minutes > 0)
            {   // I clean the string builder to reuse it.
                StringBuilder.Append(getDisplay(timeSpan.Minutes, MINUTE_DISPLAY));
                return StringBuilder.ToString();
            }
            // if deltatTime < 1 minute 
            StringBuilder.Append(AMomentAgoString);
            return StringBuilder.ToString();
        }


        /// <summary>
        /// Zero or negative counts give an empty string, so that unit disappears entirely. The
        /// number and unit are joined with no space.
        /// </summary>
        private static string getDisplay(int number, string unit)
        {
            if (number > 0)
            {
                return number + unit;
            }
            return string.Empty;
        }
    }
}
