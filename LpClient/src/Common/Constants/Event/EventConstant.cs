/*
 * Event settings read from the configuration XML as Configuration.EventConstant. Configuration
 * looks up EventLayouts by Id and EventSubTypes by sub-type. Callers read the other values
 * directly as plain numbers and arrays.
 */
using SubServerCommon.Utilities;
using Common.Constants;
using System.Xml.Serialization;
using CommonData.TypeEnums.Events;

namespace Common.Constants.Event
{
    /// <summary>
    /// Constants
    /// </summary>
    public class EventConstant : ConfigBase
	{
        /// <summary>
        /// Root of event settings; OrbitRadiuses is read per orbit, so its length limits the number
        /// of orbits.
        /// </summary>
        public EventConstant()
        {
        }

        /// <summary>
        /// Indexed by player level.
        /// </summary>
        public int[] AttackCostForPlayerLevel { get; set; }

        [XmlComment(Value = "Number of portals per orbit surrounding an event. The base value determines the number of portals on first orbit, which increase on subsequent orbits")]
        public int BasePortalsPerOrbit { get; set; }

        [XmlComment(Value = "Radius values for each orbit surrounding an event")]
        public float[] OrbitRadiuses { get; set; }

        [XmlComment(Value = "How many big event instances created when existing ones are full. Does not affect other event types.")]
        public int InstancesCreatedAtOnce { get; set; }

        [XmlComment(Value = "Big event instances get new slots to ease their completion. Does not affect other event types.")]
        public int NewSlotOpenIntervalMinutes { get; set; }

        [XmlComment(Value = "The final chest is already unlocked, more participant count pass this wont work")]
        public int MaxBigEventChestParticipantThreshold { get; set; }

        /// <summary>
        /// Configuration.GetEventLayoutConstant returns the first layout whose Id matches exactly,
        /// or null if none does.
        /// </summary>
        public EventLayoutConstant[] EventLayouts { get; set; }

        /// <summary>
        /// The EventContentConstant.UnitLayoutId and EventTutorialConstant.UnitLayoutId strings
        /// name entries of this array by their Id.
        /// </summary>
        public UnitLayoutConstant[] UnitLayouts { get; set; }

        public EventRewardConstant EventRewardConstant { get; set; }

        /// <summary>
        /// Both sub-type lookups in Configuration return the first entry with a matching
        /// EventSubType and throw NotImplementedException when none matches.
        /// </summary>
        public EventSubTypeConstant[] EventSubTypes { get; set; }
        /// <summary>
        /// Alliance event variants keyed by SubType.
        /// </summary>
        public CustomAllianceEventConstant[] CustomAllianceEvents { get; set; }
	}
}
