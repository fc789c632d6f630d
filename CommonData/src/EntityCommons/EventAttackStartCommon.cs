/*
 * Protobuf message for the start of an event attack. It carries Guids for the attack and the
 * instance, a content key string, a planet level, an EventSubType enum value and an array of
 * per-building damage states.
 */
using System;
using CommonData.TypeEnums.Events;
using ProtoBuf;
namespace CommonData.EntityCommons
{
    [ProtoContract]
    [System.Serializable]
    public class EventAttackStartCommon
    {
        [ProtoMember(1)]
        public Guid AttackId { get; set; }

        [ProtoMember(2)]
        public string ContentId { get; set; }
        
        /// <summary>
        /// Each entry pairs a building Guid with its damage. A null array and an empty array both
        /// write nothing for tag 3, so they cannot be told apart on the wire.
        /// </summary>
        [ProtoMember(3)]
        public EventBuildingDamageStateCommon[] DamageStates { get; set; }
       
        [ProtoMember(4)]
        public Guid InstanceId { get; set; }

        [ProtoMember(5)]
        public int PlanetLevel { get; set; }

        [ProtoMember(6)]
        public EventSubType EventSubType { get; set; }
    }
}
