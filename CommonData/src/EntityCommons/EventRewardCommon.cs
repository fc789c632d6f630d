/*
 * One event reward: a chest, the event subtype enum and an event name string.
 */
using CommonData.TypeEnums.Events;
using ProtoBuf;
using System;
namespace CommonData.EntityCommons
{
    [ProtoContract]
    [Serializable]
    public class EventRewardCommon
    {
        /// <summary>
        /// With AsReference, a ChestCommon referenced by several rewards in one graph comes back as
        /// one shared object.
        /// </summary>
        [ProtoMember(1, AsReference =true)]
        public ChestCommon ChestCommon { get; set; }
        
        [ProtoMember(2)]
        public EventSubType EventSubType { get; set; }

        [ProtoMember(3)]
        public string EventName { get; set; }
    }
}
