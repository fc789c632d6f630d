/*
 * Protobuf container holding three separate arrays: player captures, bot captures and loot ships.
 */
using System;
using ProtoBuf;

namespace CommonData.EntityCommons
{
    [Serializable]
    [ProtoContract]
    public class CapturedDataCommon
    {
        [ProtoMember(1)]
        public PlayerCapturedCommon[] PlayerCaptureds { get; set; }
        [ProtoMember(2)]
        public BotsCapturedCommon[] BotsCaptureds { get; set; }
        [ProtoMember(3)]
        public LootShipCommon[] LootShips { get; set; }
    }
}
