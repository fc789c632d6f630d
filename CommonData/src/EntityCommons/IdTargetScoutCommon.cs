/*
 * Scout record pairing a target Guid with the DateTime of the scout, under tags 1 and 2.
 */
using System;
using CommonData.SharedDataInterfaces;
using ProtoBuf;
using Common.EntityCommons;

namespace CommonData.EntityCommons
{
    [ProtoContract]
    [Serializable]
    public class IdTargetScoutCommon
    {
        [ProtoMember(1)]
        public Guid TargetId { get; set; }

        [ProtoMember(2)]
        public DateTime ScoutTime { get; set; }
    }
}
