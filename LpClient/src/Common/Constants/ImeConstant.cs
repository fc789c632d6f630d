/*
 * Holds day counts and per-level arrays for inactive players and alliances staying on the map and
 * for the timing of temporary alliance leaders, all filled from XML.
 */
using System;
using SubServerCommon.Utilities;
using Common.Constants;
using System.Xml.Serialization;

namespace Common.Constants
{
    public class ImeConstant : ConfigBase
    {
        public ImeConstant()
        {
        }

        /// <summary>
        /// Per its attribute, the index is player level, so entry [3] gives the days for a level 3
        /// player.
        /// </summary>
        [XmlComment(Value = "Index is player level")]
        public int[] InactivePlayerStaysOnMapDays { get; set; }

        [XmlComment(Value = "Index is player level, not implemented")]
        public int[] PlayerSpawnRecommendedMinRadiusClusters { get; set; }

        public int InactiveAllianceStaysOnMapDays { get; set; }

        public int TemporaryLeaderToBeElectedDays { get; set; }
        public int TemporaryLeaderToBecomeLeaderDays { get; set; }
        public int InactiveTemporaryLeaderToBeDemotedDays { get; set; }
        public int MaxInactiveForGettingPromotionDays { get; set; }
    }
}
