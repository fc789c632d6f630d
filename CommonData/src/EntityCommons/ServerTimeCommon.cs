/*
 * Wraps a single server DateTime for protobuf transport.
 */
using System;
using ProtoBuf;

namespace CommonData.EntityCommons
{
    [Serializable]
    [ProtoContract]
    public class ServerTimeCommon
    {
        [ProtoMember(1)]
        public DateTime ServerTime { get; set; }
    }
}
