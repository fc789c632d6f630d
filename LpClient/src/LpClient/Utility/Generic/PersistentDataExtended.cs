/*
 * Adds DateTime support on top of PersistentData by storing it as a string made by
 * DateTimeToStringConverter. SaveData ignores every other type. Load returns the given default
 * when T isn't DateTime or the stored string is missing or empty.
 */
using Common.Logic;
using System;
using System.Text;

namespace LpClient.Utility.Generic
{
    /// <summary>
    /// This class provides functionality beyond Load PersistentData.
    /// </summary>
    public class PersistentDataExtended
    {
        public static void SaveData(string key, object o)
        {
            if (o is DateTime)
            {
                PersistentData.SaveData(key, DateTimeToStringConverter.GetString((DateTime)o));
            }

        }

        public static T Load<T>(string key, T defaultT)
        {
            if (typeof(T) == typeof(DateTime))
            {
                var strOfTime = PersistentData.LoadData<string>(key);
                if (!string.IsNullOrEmpty(strOfTime))
                {
                    var value = DateTimeToStringConverter.GetDateTime(strOfTime);
                    // The value is already a DateTime, so ChangeType just boxes it back as T.
                    return (T)Convert.ChangeType(value, typeof(T));
                }
            }

            return defaultT;
        }


        public static T Load<T>(string key)
        {
            // For DateTime the fallback is default(DateTime).
            return Load(key, default(T));
        }
    }
}
