/*
 * Adds an array of buildings and a one-byte boon level to the members inherited from
 * AttackStartCommon.
 */
using CommonData.SharedDataInterfaces;
using ProtoBuf;
using System;
namespace CommonData.EntityCommons
{
    [ProtoContract]
    [Serializable]
    public class PlayerAttackStartCommon : AttackStartCommon
    {
        [ProtoMember(1)]
        public BuildingCommon[] BuildingCommons { get; set; }

        [ProtoMember(2)]
        public byte BoonLevel { get; set; }
    }
}
