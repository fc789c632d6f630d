/*
 * Describes a raid to start on a relic: cost, relic id, alliance id, relic type and level, all
 * fixed by the constructor.
 */
using System;
using CommonData.EntityCommons;
using CommonData.TypeEnums;

namespace LpClient.GameEvents.InheritedGameEvents.AllianceStationEvents
{
    public class RelicStartRaidEvent : NetworkHandlingGenericEvent
    {
        public Guid RelicId { get; private set; }

        public Guid AllianceId { get; private set; }

        public RelicType RelicType { get; private set; }

        public int Level { get; private set; }

        /// <summary>
        /// The only member settable from outside. Because Events.Fire calls listeners
        /// synchronously, a listener can store the raid record here and the sender can read it once
        /// Fire returns.
        /// </summary>
        public AllianceRaidCommon callBackRaidCommon { get; set; }

        public int AllianceCreditCost { get; private set; }

        public RelicStartRaidEvent(int allianceCreditCost, Guid relicId, Guid allianceId, RelicType relicType, int level)
        {
            AllianceCreditCost = allianceCreditCost;
            RelicId = relicId;
            AllianceId = allianceId;
            RelicType = relicType;
            Level = level;
        }
    }
}
