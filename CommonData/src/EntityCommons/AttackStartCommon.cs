/*
 * Abstract protobuf base for attack-start messages. It holds the attack id, deployed units, troop
 * health and defence boost level arrays, and the planet level that the AI, player and alliance
 * variants share. The ProtoInclude attributes let protobuf-net write and read the concrete subtype
 * through this base type.
 */
using System;
using Common.EntityCommons;
using ProtoBuf;

namespace CommonData.EntityCommons
{
    [Serializable]
    [ProtoContract]
    [ProtoInclude(50, typeof(AiAttackStartCommon))]
    [ProtoInclude(51, typeof(PlayerAttackStartCommon))]
    [ProtoInclude(52, typeof(AllianceAttackStartCommon))]
    public abstract class AttackStartCommon
    {
        [ProtoMember(1)]
        public Guid AttackId { get; set; }
        [ProtoMember(2)]
        public UnitCommon[] Units { get; set; }
        [ProtoMember(3)]
        public int[] TroopHealthBoostLevels { get; set; }
        [ProtoMember(4)]
        public int[] DefenceBoostLevels { get; set; }

        [ProtoMember(5)]
        public int PlanetLevel { get; set; }
    }
}
