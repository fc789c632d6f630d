/*
 * Holds the localized texts for one building type: its name and its build-button, info and upgrade
 * descriptions.
 */
using System;
using CommonData.TypeEnums;

namespace Common.Localization
{
    public class BuildingLocalizationData
    {
        public BuildingType Type { get; set; }

        public string BuildingName { get; set; }

        public string BuildButtonDescription { get; set; }

        public string InfoDescription { get; set; }

        public string UpgradeDescription { get; set; }
    }
}
