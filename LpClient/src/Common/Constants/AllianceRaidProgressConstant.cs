/*
 * Weights used to score raid progress. Buildings fall into three sectors by radius, and each
 * sector has its own integer multiplier. Outposts and the station get separate multipliers on top
 * of that.
 */
using System.Xml.Serialization;
using SubServerCommon.Utilities;

namespace Common.Constants
{
    public class AllianceRaidProgressConstant : ConfigBase
    {
        public AllianceRaidProgressConstant()
        { }

        public int FirstSectorMultiplier { get; set; }
        /// <summary>
        /// FirstSectorRadius and SecondSectorRadius split buildings into sectors; nothing here
        /// orders the two radii.
        /// </summary>
        public float FirstSectorRadius { get; set; }

        [XmlComment(Value = "Custom multiplier for outposts since they are significant elements in the raid.")]
        public int OutpostMultiplier { get; set; }

        [XmlComment(Value = "Determines how often raid progress is updated. Raid progress is not calculated every time something happens since fetching the needed elements for the calculation is rather expensive.")]
        public int RaidProgressUpdateIntervalMinutes { get; set; }

        public int SecondSectorMultiplier { get; set; }

        [XmlComment(Value = "All buildings that are outside second sectore are part of the third sector")]
        public float SecondSectorRadius { get; set; }

        [XmlComment(Value = "Custom multiplier for station because it is the main target")]
        public int StationMultiplier { get; set; }

        /// <summary>
        /// The third sector has no radius of its own; it covers everything past SecondSectorRadius.
        /// </summary>
        public int ThirdSectorMultiplier { get; set; }
    }
}
