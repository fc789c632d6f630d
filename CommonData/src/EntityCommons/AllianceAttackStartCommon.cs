/*
 * Attack-start variant carrying the target station's buildings and their health states, a relic
 * flag, the linked raid, a relic boost value, and the target's subtype and level. The base
 * contract writes it under subtype tag 52.
 */
using System;
using Common.EntityCommons;
using ProtoBuf;

namespace CommonData.EntityCommons
{
    [Serializable]
    [ProtoContract]
    public class AllianceAttackStartCommon : AttackStartCommon
    {
        [ProtoMember(1)]
        public BuildingCommon[] StationBuildings { get; set; }
        
        [ProtoMember(2)]
        public Boolean IsRelic { get; set; }

        [ProtoMember(3)]
        public BuildingHealthStateCommon[] HealthStates { get; set; }

        /// <summary>
        /// With AsReference, protobuf-net writes a raid object once and restores repeated
        /// references to it as a single shared instance.
        /// </summary>
        [ProtoMember(4, AsReference=true)]
        public AllianceRaidCommon Raid { get; set; }

        [ProtoMember(5)]
        public int AlienRelicBoost { get; set; }
        [ProtoMember(6)]
        public int TargetSubType { get; set; }
        [ProtoMember(7)]
        public int TargetLevel { get; set; }
    }
}
