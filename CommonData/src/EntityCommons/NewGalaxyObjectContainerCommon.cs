/*
 * Places one NewGalaxyObjectCommon into a byte slot (0 to 255). AsReference keeps an object shared
 * by several containers as one instance after deserialization.
 */
using CommonData.EntityCommons;
using ProtoBuf;
using System;
namespace CommonData.EntityCommons
{
    [ProtoContract]
    [Serializable]
    public class NewGalaxyObjectContainerCommon
    {
        [ProtoMember(1)]
        public byte Slot { get; set; }

        [ProtoMember(2, AsReference = true)]
        public NewGalaxyObjectCommon GalaxyObjectCommon { get; set; }
    }
}
