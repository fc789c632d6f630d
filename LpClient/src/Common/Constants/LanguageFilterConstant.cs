/*
 * Pairs a language with its list of profanities as one XML-serialized entry; both stay null or
 * default until the serializer sets them.
 */
using Common.Enum;
using System.Xml.Serialization;
using SubServerCommon.Utilities;

using Common.Constants;

namespace Common.Constants
{
    /// <summary>
    /// Constants
    /// </summary>
    public class LanguageFilterConstant : ConfigBase
    {
        public LanguageFilterConstant()
        {
        }

        /// <summary>Language enum</summary>
        public Language Language { get;set; }

        /// <summary>Contains list of profanities</summary>
        public string[] Profanities { get; set; }
    }
}
