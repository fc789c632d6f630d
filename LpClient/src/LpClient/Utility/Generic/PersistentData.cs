/*
 * Thin wrapper over Unity PlayerPrefs that separates environments by key prefix. Initialize picks
 * "dev:" for the Dev storage environment and no prefix otherwise. Every keyed call then passes
 * through PrefixKey, so Dev data never collides with other data. It should run before any other
 * call, or those keys go unprefixed. Only float, int, string and bool are stored, with bool kept
 * as 0/1. Loading picks the getter by T and returns default when the key or type isn't handled.
 */
using System;
using System.Text;
using UnityEngine;

namespace LpClient.Utility.Generic
{
    /*
        Requirements
        [✔] Keys are shared globally no matter what scene we are at
        [✔] Data is stored between sessions (unless the user wipes phone)
        [✔] Data can only be loaded. We don't want to load to check whether it exists or not
        [✔] Data can be deleted in bulk
        * Game settings should not be stored in this utility
        * The caller of this utility is responsible for caching the result
        * Additional types support can be added in the future

        我想把他變成是可以區分不同遊戲環境 or ServerTarget，免得有測試用的東西永久留在user的手機上
    */
    public class PersistentData
    {
        /// <summary>
        /// Static and shared by every caller. Empty until Initialize sets it.
        /// </summary>
        private static string _keyPrefix = string.Empty;
        
        
        public static void Initialize(TableStorageAccess.StorageEnvironmentType environment)
        {
            if (environment == TableStorageAccess.StorageEnvironmentType.Dev)
                _keyPrefix = "dev:";
            else
                _keyPrefix = string.Empty;
        }

        private static string PrefixKey(string key)
        {
            return _keyPrefix + key;
        }

        public static bool HasKey(string key)
        {
            key = PrefixKey(key);
            return PlayerPrefs.HasKey(key);
        }

        public static void DeleteKey(string key)
        {
            key = PrefixKey(key);
            PlayerPrefs.DeleteKey(key);
        }

        /// <summary>
        /// Not prefixed: this wipes every environment's keys and everything else in PlayerPrefs.
        /// </summary>
        public static void DeleteAll()
        {
            PlayerPrefs.DeleteAll();
        }

        public static void SaveData(string key, object o)
        {
            key = PrefixKey(key);
            // Matches the exact boxed type, so a double or long fits no branch and nothing is
            // written.
            if (o is float)
            {
                PlayerPrefs.SetFloat(key, (float) o);
            }
            else if (o is int)
            {
                PlayerPrefs.SetInt(key, (int) o);
            }
            else if (o is string)
            {
                PlayerPrefs.SetString(key, (string) o);
            }
            else if (o is bool)
            {
                // Stored as an int: true is 1, false is 0.
                PlayerPrefs.SetInt(key, (bool) o ? 1 : 0);
            }
        }

        public static T LoadData<T>(string key)
        {
            key = PrefixKey(key);
            if (PlayerPrefs.HasKey(key))
            {
                if (typeof (T) == typeof (float))
                {
                    return (T) System.Convert.ChangeType(PlayerPrefs.GetFloat(key), typeof (T));
                }
                else if (typeof (T) == typeof (int))
                {
                    return (T) System.Convert.ChangeType(PlayerPrefs.GetInt(key), typeof (T));
                }
                else if (typeof (T) == typeof (string))
                {
                    return (T) System.Convert.ChangeType(PlayerPrefs.GetString(key), typeof (T));
                }
                else if (typeof (T) == typeof (bool))
                {
                    // ChangeType maps any non-zero int to true. Example: a stored 1 comes back as
                    // true.
                    return (T) System.Convert.ChangeType(PlayerPrefs.GetInt(key), typeof (T));
                }
            }

            // A missing key or an unsupported T both give default(T), e.g. 0, null or false, which
            // looks the same as a stored default.
            return default(T);
        }

        /// <summary>
        /// Similar to LoadData excepts giving you additional information of whether the key exists
        /// or if it could throw an exception
        /// </summary>
        public static bool TryLoadData<T>(string key, out T value)
        {
            key = PrefixKey(key);
            // Returns false both when the key is missing and when T is not one of the four handled
            // types.
            value = default(T);
            if (PlayerPrefs.HasKey(key))
            {
                if (typeof (T) == typeof (float))
                {
                    value = (T) System.Convert.ChangeType(PlayerPrefs.GetFloat(key), typeof (T));
                    return true;
                }
                else if (typeof (T) == typeof (int))
                {
                    value = (T) System.Convert.ChangeType(PlayerPrefs.GetInt(key), typeof (T));
                    return true;
                }
                else if (typeof (T) == typeof (string))
                {
                    value = (T) System.Convert.ChangeType(PlayerPrefs.GetString(key), typeof (T));
                    return true;
                }
                else if (typeof (T) == typeof (bool))
                {
                    value = (T) System.Convert.ChangeType(PlayerPrefs.GetInt(key), typeof (T));
                    return true;
                }
            }

            return false;
        }

        public static void SaveDataChanges()
        {
            // Forces pending PlayerPrefs changes to disk now instead of waiting for Unity to write
            // them.
            PlayerPrefs.Save();
        }
    }
}
