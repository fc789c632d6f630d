/*
 * Serializable connection data: a player id and a ValidateExtensively flag.
 */
using System;
using ProtoBuf;

namespace CommonData
{
    [Serializable]
    [ProtoContract]
    public class PeerConnectionData
    {
        [ProtoMember(1)]
        public Guid PlayerId { get; set; }

        [ProtoMember(2)]
        public bool ValidateExtensively { get; set; }
    }
}
