/*
 * Creates a CultureInfo from the given culture name and returns it, with no caching or fallback.
 */
using System.Globalization;

namespace Common.Logic
{
    public static class LocaleLogic
    {
        public static CultureInfo FindCulture(string countryCode)
        {
            CultureInfo cultureInfo = new CultureInfo(countryCode);
            return cultureInfo;
        }
    }
}
