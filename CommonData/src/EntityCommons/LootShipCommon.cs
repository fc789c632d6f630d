/*
 * Loot ship state for ILootShipData: an integer ship type and the DateTime of its last delivery.
 */
using CommonData.SharedDataInterfaces;
using ProtoBuf;
using System;
namespace CommonData.EntityCommons
{
    [ProtoContract]
    [Serializable]
    public class LootShipCommon: ILootShipData
    {
        [ProtoMember(1)]
        public int LootShipType { get; set; }
        
        [ProtoMember(2)]
        public DateTime LastDelivered { get; set; }
    }
}
