/*
 * Carries the numbers one build menu row needs, filled by BuildStationMenuDisplayer and read by
 * BuildStationMenuEntry. These are the per-type Count, Limit and MaxLimit, plus
 * CurrentTotalStations and its limits for all stations except the Headquarters.
 */
using Common.Constants;
using CommonData.TypeEnums;

namespace LpClient.UIRevamped.BuildStationMenu {
    public class BuildStationMenuEntryData {
        public AllianceStationType Type { get; set; }
        public string Name { get; set; }
        public int Count { get; set; }
        public int Limit { get; set; }
        public int CurrentTotalStations { get; set; }
        public int CurrentTotalStationsLimit { get; set; }
        public string ShortDescription { get; set; }
        public ResourceGroupConstant Cost { get; set; }
        public int AllianceLevelRequiredForMoreTotalStations { get; set; }
        public int MaxTotalStationsLimit { get; set; }
        public int MaxLimit { get; set; }
        public int AllianceLevelRequiredForMoreStations { get; set; }
    }
}
