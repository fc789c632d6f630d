/*
 * Protobuf record of the damage one building has taken, keyed by building id, with a destroyed
 * flag kept apart from the damage amount.
 */
using System;
using CommonData.SharedDataInterfaces;
using ProtoBuf;

namespace CommonData.EntityCommons
{
    [Serializable]
    [ProtoContract]
    public class BuildingDamageStateCommon
    {
        [ProtoMember(1)]
        public Guid Id { get; set; }
        [ProtoMember(2)]
        public int Damage { get; set; }
        [ProtoMember(3)]
        public bool IsDestroyed { get; set; }
    }
}
