/*
 * Display-name record pairing a player Guid with a name and an integer suffix, the same two name
 * parts PlayerCommon stores.
 */
using System;
using ProtoBuf;
namespace CommonData.EntityCommons
{
    [ProtoContract]
    [Serializable]
    public class PlayerNameCommon
    {
        [ProtoMember(1)]
        public Guid PlayerId { get; set; }
        
        [ProtoMember(2)]
        public string Name { get; set; }
        
        [ProtoMember(3)]
        public int NameSuffix { get; set; }
    }
}
