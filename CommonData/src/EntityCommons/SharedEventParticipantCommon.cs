/*
 * Serializable summary of one event participant: player id, name, level and achievement points,
 * under tags 1 to 4.
 */
using ProtoBuf;
using System;

namespace CommonData.EntityCommons
{
    [Serializable]
    [ProtoContract]
    public class SharedEventParticipantCommon
    {
        [ProtoMember(1)]
        public Guid PlayerId { get; set; }

        [ProtoMember(2)]
        public string PlayerName { get; set; }

        [ProtoMember(3)]
        public int Level { get; set; }

        [ProtoMember(4)]
        public int AchievementPoints { get; set; }
    }
}
