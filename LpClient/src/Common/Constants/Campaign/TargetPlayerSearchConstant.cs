/*
 * Search parameters for suggesting target players: level difference preferences, a starting area
 * radius and preference index, the increments for each, and how many hours suggestions last.
 */
using SubServerCommon.Utilities;
using System.Xml.Serialization;

namespace Common.Constants.Campaign
{
    public class TargetPlayerSearchConstant : ConfigBase
    {
        public TargetPlayerSearchConstant()
        { }

        public int[] LevelDiffPreferences { get; set; }

        public int AreaRadiusIncrement { get; set; }

        public int NextMaxPrefIncrement { get; set; }

        public int StartingMaxAreaRadius { get; set; }

        public int StartingNextMaxPrefIndex { get; set; }

        public int PlayerSuggestionExpirationTimeHours { get; set; }
    }
}
