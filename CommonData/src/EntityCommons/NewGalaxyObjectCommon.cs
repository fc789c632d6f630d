/*
 * Galaxy object record implementing ICommon and IGalaxyObjectData. It holds a target Guid, a name
 * and four byte fields for type, subtype, level and a custom value. Because they are bytes, each
 * of the four is limited to 0 to 255.
 */
using System;
using CommonData.EntityCommons;
using Common.SharedDataInterfaces;
using ProtoBuf;
using Common.EntityCommons;
namespace CommonData.EntityCommons
{
    [ProtoContract]
    [Serializable]
    public class NewGalaxyObjectCommon: ICommon, IGalaxyObjectData
    {
        [ProtoMember(1)]
        public Guid TargetId { get; set; }

        [ProtoMember(2)]
        public string Name { get; set; }

        [ProtoMember(3)]
        public byte Type { get; set; }

        [ProtoMember(4)]
        public byte SubType { get; set; }

        [ProtoMember(5)]
        public byte Level { get; set; }

        [ProtoMember(6)]
        public byte Custom { get; set; }
    }
}
