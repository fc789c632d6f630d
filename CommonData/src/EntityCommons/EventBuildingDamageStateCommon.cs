/*
 * One building's damage entry, keyed by Guid; instances of this class fill the DamageStates array
 * of EventAttackStartCommon.
 */
using System;
using ProtoBuf;
namespace CommonData.EntityCommons
{
    [ProtoContract]
    [Serializable]
    public class EventBuildingDamageStateCommon
    {
        [ProtoMember(1)]
        public Guid Id { get; set; }
        [ProtoMember(2)]
        public int Damage { get; set; }
    }
}
