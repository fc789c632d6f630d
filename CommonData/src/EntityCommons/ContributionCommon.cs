/*
 * Protobuf record holding only the time of the last contribution.
 */
using System;
using ProtoBuf;

namespace CommonData.EntityCommons
{
    [Serializable]
    [ProtoContract]
    public class ContributionCommon
    {
        [ProtoMember(1)]
        public DateTime LastContributed { get; set; }
    }
}
