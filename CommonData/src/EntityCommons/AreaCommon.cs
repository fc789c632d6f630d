/*
 * Two protobuf contracts: an area, made of a one-byte id and a raw byte blob of galaxy objects,
 * and a container that holds an array of areas together with an integer cluster hash.
 */
using System;
using ProtoBuf;

namespace CommonData.EntityCommons
{
    [Serializable]
    [ProtoContract]
    public class AreaCommon
    {
        /// <summary>
        /// A byte here, unlike the int AreaId in the alliance records, so only ids 0–255 fit.
        /// </summary>
        [ProtoMember(1)]
        public byte AreaId { get; set; }

        [ProtoMember(2)]
        public Byte[] GalaxyObjectBytes { get; set; }
    }

    [Serializable]
    [ProtoContract]
    public class AreaContainerCommon
    {
        [ProtoMember(1)]
        public AreaCommon[] AreaCommons { get; set; }

        [ProtoMember(2)]
        public int ClusterHash { get; set; }

       
    }
}
