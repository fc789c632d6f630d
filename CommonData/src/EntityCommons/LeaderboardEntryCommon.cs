/*
 * One leaderboard row with a Guid id, score, level and name. A zero score or level is not written
 * to the wire but reads back as zero.
 */
using System;
using ProtoBuf;
using Common.EntityCommons;
namespace CommonData.EntityCommons
{
    [ProtoContract]
    [Serializable]
    public class LeaderboardEntryCommon: ICommon
    {
        [ProtoMember(1)]
        public Guid Id { get; set; }

        [ProtoMember(2)]
        public int Score { get; set; }

        [ProtoMember(3)]
        public int Level { get; set; }

        [ProtoMember(4)]
        public string Name { get; set; }
    }
}
