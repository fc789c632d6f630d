/*
 * Lower-cases only the first character, turning "PlanetLevel" into "planetLevel"; null or empty
 * input throws ArgumentException.
 */
using System;

namespace LpClient.Metrics
{
    public class MetricsHelpers
    {
        public static string ToLowerCaseFirstLetter(string enumString)
        {
            if (string.IsNullOrEmpty(enumString))
            {
                throw new ArgumentException("enumString");
            }

            return char.ToLower(enumString[0]) + enumString.Substring(1);
        }
    }
}
