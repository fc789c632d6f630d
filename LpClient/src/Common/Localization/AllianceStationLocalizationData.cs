/*
 * Holds the localized texts for one alliance station type: its name, its build-button, info and
 * upgrade descriptions, and a short bonus description.
 */
using System;
using CommonData.TypeEnums;

namespace Common.Localization
{
    public class AllianceStationLocalizationData
    {
        public AllianceStationType Type { get; set; }

        public string StationName { get; set; }

        public string BuildButtonDescription { get; set; }

        public string InfoDescription { get; set; }

        public string UpgradeDescription { get; set; }

        public string ShortBonusDescription { get; set; }
    }
}
