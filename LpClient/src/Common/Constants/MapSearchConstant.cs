/*
 * Configuration limits for map searches. Holds the maximum result counts and search radii for
 * alliance, alliance seed and event radar lookups, with a separate radius for the tutorial event
 * radar.
 */
using System.Xml.Serialization;
using SubServerCommon.Utilities;

namespace Common.Constants
{
    public class MapSearchConstant : ConfigBase
    {
        public MapSearchConstant() { }

        public int AllianceSearchMaxResult { get; set; }

        public int AllianceSearchMaxRadius { get; set; }

        public int AllianceSeedSearchMaxResult { get; set; }

        public int AllianceSeedSearchMaxRadius { get; set; }

        public int EventRadarSearchMaxResult { get; set; }

        public int TutorialEventRadarSearchMaxRadius { get; set; }
    }
}
