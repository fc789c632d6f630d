/*
 * Protobuf record of one alliance member's role, earned credit, join time and last login time,
 * exposed through ICommon and IAllianceMemberData.
 */
using System;
using Common.EntityCommons;
using CommonData.SharedDataInterfaces;
using ProtoBuf;

namespace CommonData.EntityCommons
{
    [Serializable]
    [ProtoContract]
    public class AllianceMemberCommon : ICommon, IAllianceMemberData
    {
        [ProtoMember(1)]
        public Guid PlayerId { get; set; }
        /// <summary>
        /// The role is stored as a raw byte; this class gives its values no meaning.
        /// </summary>
        [ProtoMember(2)]
        public Byte RoleType { get; set; }
        [ProtoMember(3)]
        public int AllianceCreditEarned { get; set; }
        [ProtoMember(4)]
        public DateTime MemberJoinedTime { get; set; }
        [ProtoMember(5)]
        public DateTime LastLoginTime { get; set; }
    }
}
