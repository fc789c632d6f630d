using SubServerCommon.Utilities;

using Common.Constants;
using System.Xml.Serialization;
using Common.Enum;

namespace Common.Constants
{
    /// <summary>
    /// Constants
    /// </summary>
    public class LocalizationConstant : ConfigBase
    {
        /// <summary>
        /// Give the supported languages in order of priority.
        /// E.g. First is the default language, if something is broken in the native language, go to second and so on.
        /// </summary>
        public LocalizationConstant()
        {
        }

        /// <summary>
        /// Ordered by priority; the first entry is the default language.
        /// </summary>
        public Language[] SupportedLanguages { get; set; }
    }
}
