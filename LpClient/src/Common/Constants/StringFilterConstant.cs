/*
 * Configuration for text filtering: reserved names, global profanities and per-language profanity
 * lists. It includes a lookup that never returns null.
 */
using System.Linq;
using Common.Enum;
using SubServerCommon.Utilities;

namespace Common.Constants
{
    public class StringFilterConstant : ConfigBase
    {
        public StringFilterConstant() { } 

        public string[] ReservedNames { get; set; }

        public string[] GlobalProfanities { get; set; }

        public LanguageFilterConstant[] LanguageFilterConstants { get; set; }

        public LanguageFilterConstant GetLanguageFilterConstant(Enum.Language lang)
        {
            if (LanguageFilterConstants != null)
            {
                // FirstOrDefault returns the first entry whose language matches, so any later
                // entries for the same language are ignored.
                var foundLanguageConstant = LanguageFilterConstants.FirstOrDefault(constant => constant.Language == lang);
                if (foundLanguageConstant != null)
                {
                    return foundLanguageConstant;
                }
            }
            // Used when the array is null or has no entry for the language. It returns a new
            // instance with an empty Profanities array, so callers can iterate without a null
            // check.
            return new LanguageFilterConstant() {Profanities = new string[0]};
        }
    }
}
