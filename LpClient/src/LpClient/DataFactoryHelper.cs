/*
 * The three getters share one guard: a null dictionary, an absent key or a null value gives the
 * default before any conversion. Conversion always uses the invariant culture, so results do not
 * depend on the device's locale. GetDictionaryGuid reuses GetDictonaryValue and turns any text
 * that Guid.TryParse rejects into Guid.Empty.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace LpClient
{
    /// <summary>
    /// Typed reads of values from a dictionary parsed out of a JSON payload; a missing or unreadable
    /// value gives the default.
    /// </summary>
    public static class DataFactoryHelper
    {
        public static string GetDictonaryValue(Dictionary<string, object> dictionary, string key, string defaultValue)
        {
            object value;
            if (dictionary == null || !dictionary.TryGetValue(key, out value) || value == null)
            {
                return defaultValue;
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public static int GetDictonaryInt(Dictionary<string, object> dictionary, string key, int defaultValue)
        {
            object value;
            if (dictionary == null || !dictionary.TryGetValue(key, out value) || value == null)
            {
                return defaultValue;
            }
            // Text is parsed, so "abc" or "12.5" gives the default instead of throwing. A boxed
            // double instead goes through Convert.ToInt32, which rounds half to even, so 12.5
            // becomes 12.
            var text = value as string;
            if (text != null)
            {
                int parsed;
                return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out parsed) ? parsed : defaultValue;
            }
            try
            {
                return Convert.ToInt32(value, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        public static Guid GetDictionaryGuid(Dictionary<string, object> dictionary, string key)
        {
            Guid parsed;
            return Guid.TryParse(GetDictonaryValue(dictionary, key, string.Empty), out parsed) ? parsed : Guid.Empty;
        }
    }
}
