/*
 * Pairs a credit type with the display name shown for it.
 */
using System;
using Common.Enum;

namespace Common.Localization
{
    public class CreditLocalizationData
    {
        public CreditType Type { get; set; }
        public string Name { get; set; }
    }
}
