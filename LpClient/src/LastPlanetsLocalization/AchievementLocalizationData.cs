/*
 * Holds the display strings for one achievement type as string arrays of names and descriptions.
 */
using Common.Localization.KeyValue;
using System;
using CommonData.TypeEnums;
using Common.Localization;

namespace LastPlanetsLocalization
{
    public class AchievementLocalizationData
    {
        public AchievementType Type { get; set; }
        public string[] Names { get; set; }
        public string[] Descriptions { get; set; }
    }
}
