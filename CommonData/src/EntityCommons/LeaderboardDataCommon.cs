/*
 * Leaderboard view: a rank integer, a Top array and a SurroundingEntries array, both made of
 * LeaderboardEntryCommon rows.
 */
using System;
using ProtoBuf;
namespace CommonData.EntityCommons
{
    [ProtoContract]
    [Serializable]
    public class LeaderboardDataCommon
    {
        [ProtoMember(1)]
        public int Rank { get; set; }

        [ProtoMember(2)]
        public LeaderboardEntryCommon[] Top { get; set; }

        [ProtoMember(3)]
        public LeaderboardEntryCommon[] SurroundingEntries { get; set; }
    }
}
