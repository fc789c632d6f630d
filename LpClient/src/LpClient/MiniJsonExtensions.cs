using System.Collections.Generic;
using MiniJSON;

namespace LpClient
{
    /// <summary>
    /// Parses JSON text into the dictionaries MiniJSON builds.
    /// </summary>
    public static class MiniJsonExtensions
    {
        public static Dictionary<string, object> dictionaryFromJson(this string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }
            return Json.Deserialize(json) as Dictionary<string, object>;
        }

        /// <summary>
        /// Push payloads may carry the object as an escaped JSON string; such a string is unwrapped
        /// and parsed again.
        /// </summary>
        public static Dictionary<string, object> dictionaryFromEscapedJson(this string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }
            var parsed = Json.Deserialize(json);
            var inner = parsed as string;
            if (inner != null)
            {
                parsed = Json.Deserialize(inner);
            }
            return parsed as Dictionary<string, object>;
        }
    }
}
