/*
 * Protobuf record of a capture of bots. It stores the capturing player, the battle, the time, the
 * loot amount and loot type, and the cluster, area and slot where the capture happened. It is
 * exposed through IBotsCapturedData and ICapturedData.
 */
using System;
using Common.EntityCommons;
using CommonData.SharedDataInterfaces;
using ProtoBuf;

namespace CommonData.EntityCommons
{
    [Serializable]
    [ProtoContract]
    public class BotsCapturedCommon : IBotsCapturedData, ICapturedData
    {
        [ProtoMember(1)]
        public Guid PlayerId { get; set; }
        [ProtoMember(2)]
        public Guid BattleId { get; set; }
        [ProtoMember(3)]
        public DateTime CaptureTime { get; set; }
        [ProtoMember(4)]
        public Int32 CaptureLoot { get; set; }


        /// <summary>
        /// The loot type is a raw Int32 code with no enum attached here.
        /// </summary>
        [ProtoMember(5)]
        public Int32 CaptureLootType { get; set; }

        [ProtoMember(6)]
        public Guid CapturedClusterId { get; set; }
        [ProtoMember(7)]
        public Int32 CapturedAreaId { get; set; }
        [ProtoMember(8)]
        public Int32 CapturedSlot { get; set; }
    }
}
