// Stand-in for the Unity engine: PlayerPrefs, kept in memory for the life of the process.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();

        public static void SetInt(string key, int value)
        {
            s_Values[key] = value;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object v;
            return s_Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            s_Values[key] = value;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            object v;
            return s_Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            s_Values[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object v;
            return s_Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return s_Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            s_Values.Remove(key);
        }

        public static void DeleteAll()
        {
            s_Values.Clear();
        }

        /// <summary>
        /// Nothing is written in this stub, so values last only as long as the process, unlike
        /// Unity, which writes the stored keys to disk.
        /// </summary>
        public static void Save()
        {
        }
    }
}
