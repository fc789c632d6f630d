using SubServerCommon.Utilities;
using Common.Constants;
using System.Xml.Serialization;
using CommonData.TypeEnums.Events;

namespace Common.Constants.Event
{
    /// <summary>
    /// EventSubTypeConstant constant.
    /// </summary>
    public class EventSubTypeConstant : ConfigBase
    {
        /// <summary>
        /// Per sub-type event rules; fetched through GetEventSubTypeConstant, which throws if a
        /// sub-type is missing.
        /// </summary>
        public EventSubTypeConstant()
        {
        }

        /// <summary>
        /// The event sub-type.
        /// </summary>
        public EventSubType EventSubType { get; set; }

        /// <summary>
        /// How long does a player need to stay on the map before receiving his chests if he is still there at the end of the event.
        /// </summary>
        public int EventStayingOnMapTimeSeconds { get; set; }

        /// <summary>
        /// Chest constant for different participant counts.
        /// </summary>
        public EventChestConstant[] EventChests { get; set; }

        /// <summary>
        /// Chance for an alliance event to drop a relic. Depends on the alliance event layout.
        /// </summary>
        [XmlComment(Value = "Chance for an alliance event to drop a relic. Depends on the alliance event layout.")]
        public RelicDropChanceConstant[] RelicDropChances { get; set; }

        /// <summary>
        /// Content variants for this sub-type, each referring to layouts by id.
        /// </summary>
        public EventContentConstant[] EventContents { get; set; }

        /// <summary>
        /// Event length in seconds.
        /// </summary>
        public int EventLengthSeconds { get; set; }

        /// <summary>
        /// Max player cap for BigEvent instance / Ffa event. Does not affect alliance event.
        /// </summary>
        [XmlComment(Value = "Max player cap for BigEvent instance / Ffa event. Does not affect alliance event.")]
        public int InstanceMaxPlayerCount { get; set; }

        /// <summary>
        /// How much damage does big event instance to the event. Does not affect other event types.
        /// </summary>
        [XmlComment(Value = "How much damage does big event instance to the event. Does not affect other event types.")]
        public int DamageToEventPerInstance { get; set; }

        /// <summary>
        /// Big event instances do damage to the event. Does not affect other event types.
        /// </summary>
        [XmlComment(Value = "Big event instances do damage to the event. Does not affect other event types.")]
        public int EventHealth { get; set; }

        /// <summary>
        /// Radar level required before this event can be joined.
        /// </summary>
        public int RadarLevelNeeded { get; set; }
    }
}
