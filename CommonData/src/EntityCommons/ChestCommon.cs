/*
 * Protobuf record of one chest: its id, chest type, redeemed flag and planet level.
 */
using System;
using CommonData.TypeEnums;
using ProtoBuf;

namespace CommonData.EntityCommons
{
    [Serializable]
    [ProtoContract]
    public class ChestCommon
    {
        [ProtoMember(1)]
        public Guid ChestId { get; set; }

        /// <summary>
        /// Members 2 and 4 are unused. Wire numbers identify fields, so the gaps are harmless but
        /// should not be filled with new meanings.
        /// </summary>
        [ProtoMember(3)]
        public ChestType ChestType { get; set; }

        [ProtoMember(5)]
        public bool IsRedeemed { get; set; }

        [ProtoMember(6)]
        public int PlanetLevel { get; set; }
    }
}
