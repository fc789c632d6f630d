/*
 * Collects alliance settings into one configuration object. It covers join and contribution
 * limits, per-level arrays for orbits, relic slots, station slots and player slots, and orbit
 * radii. It also holds score and credit rules built from ChanceConstant, the stations an alliance
 * gets by default, and creation cost and starting credit. Nested settings such as ChanceConstant
 * and DefaultAllianceStationConstant are their own config entries, so the whole setting is a tree
 * of property objects. Nothing here checks that the per-level arrays have matching lengths.
 */
using System.Xml.Serialization;
using CommonData.TypeEnums;
using SubServerCommon.Utilities;

namespace Common.Constants
{
    public class AllianceConstant : ConfigBase
    {
        public AllianceConstant()
        { }

        public int MinRadarLevelToJoinAlliance { get; set; }
        /// <summary>
        /// The increment, minimum and maximum together bound one repair contribution; this type
        /// does not check that the minimum is at most the maximum.
        /// </summary>
        public int StationRepairContributionIncrement { get; set; }
        public int MinStationRepairContribution { get; set; }
        public int MaxStationRepairContribution { get; set; }

        /// <summary>
        /// Per-orbit caps for stations and players are single values shared by every orbit, unlike
        /// the per-level slot arrays below.
        /// </summary>
        public int MaxStationPerOrbit { get; set; }
        public int MaxPlayerPerOrbit { get; set; }

        [XmlComment(Value = "Maximum number of relics that an alliance can have in the inner ring. Player/station slots start after the last relic slot.")]
        public int MaxRelic { get; set; }

        [XmlComment(Value = "Number of orbits on each alliance level")]
        public int[] Orbits { get; set; }

        /// <summary>
        /// Radii are floats measured from the sun, one per orbit, next to the integer orbit counts.
        /// </summary>
        [XmlComment(Value = "Each orbit's radius with the sun at the center")]
        public float[] OrbitRadiuses { get; set; }

        [XmlComment(Value = "Number of relic slots on each alliance level")]
        public int[] RelicSlots { get; set; }

        [XmlComment(Value = "Max amount of stations on each alliance level")]
        public int[] StationSlots { get; set; }

        [XmlComment(Value = "Max amount of players on each alliance level")]
        public int[] PlayerSlots { get; set; }

        [XmlComment(Value = "Alliance receive score from events/raids. See the design document for details.")]
        public ChanceConstant AllianceScoreConstant { get; set; }

        [XmlComment(Value = "Alliance credit received from attack. Fixed on the player level.")]
        public int[] AllianceCreditFromAttack { get; set; }

        /// <summary>
        /// AllianceScoreConstant and this property both use ChanceConstant, so each keeps its own
        /// base percentage, reduction and renewal values.
        /// </summary>
        public ChanceConstant AllianceCreditFromAttackChance { get; set; }

        /// <summary>
        /// Each entry names a galaxy object type, station subtype, galaxy slot number and level.
        /// </summary>
        public DefaultAllianceStationConstant[] DefaultAllianceStations { get; set; }

        [XmlComment(Value = "Amount of credit that an alliance has when it is created.")]
        public int DefaultCredit { get; set; }

        [XmlComment(Value = "Cost for creating an alliance")]
        public ResourceGroupConstant ResourceCost { get; set; }

        [XmlComment(Value = "Defines how long player needs to wait before being able to contribute again")]
        public int StationUpgradeContributionDelayMinutes { get; set; }

        [XmlComment(Value = "Minimum radar level before alliance seed can be seen")]
        public int AllianceSeedMinimumRadarLevelRequirement { get; set; }

        public int BaseCapacityForStationUpgrade { get; set; }

        /// <summary>
        /// Left unset, this array is null rather than empty.
        /// </summary>
        public int[] AlliancePointsLostPerHour { get; set; }

    }
}
