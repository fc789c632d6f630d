/*
 * Pairs an action button type with the text shown on that button.
 */
using System;
using Common.Enum;

namespace Common.Localization
{
    public class ActionButtonLocalizationData
    {
        public  ActionButtonType Type { get; set; }
        public string ButtonText { get; set; }
    }    
}
