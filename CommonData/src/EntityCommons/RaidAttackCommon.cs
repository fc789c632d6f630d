/*
 * Raid attack record carrying only a start DateTime under tag 1.
 */
using ProtoBuf;
using System;
namespace CommonData.EntityCommons
{
    [ProtoContract]
    [Serializable]
    public class RaidAttackCommon
    {
        [ProtoMember(1)]
        public DateTime StartTime { get; set; }
    }
}
