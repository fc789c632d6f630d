/*
 * Protobuf message pairing a one-byte type tag with a raw byte payload that is not interpreted
 * here.
 */
using System;
using ProtoBuf;

namespace CommonData
{
    [ProtoContract]
    public class AllianceActivityEntry
    {
        [ProtoMember(1)]
        public Byte Type { get; set; }

        [ProtoMember(2)]
        public Byte[] Content { get; set; }
    }
}
