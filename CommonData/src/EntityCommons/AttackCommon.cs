/*
 * Protobuf record of one attack against a player. It stores who attacked and whether they won, the
 * loot taken for each resource, the attacker's experience, counts lost for each unit kind, the
 * replay version and the level difference. It implements ICommon and IAttackData, so code written
 * against those interfaces can read it.
 */
using System;
using CommonData.SharedDataInterfaces;
using Common.EntityCommons;
using ProtoBuf;

namespace CommonData.EntityCommons
{
    [Serializable]
    [ProtoContract]
    public class AttackCommon : ICommon, IAttackData
    {
        [ProtoMember(1)]
        public Guid PlayerId { get; set; }
        [ProtoMember(2)]
        public Guid AttackerId { get; set; }
        [ProtoMember(3)]
        public Guid BattleId { get; set; }
        [ProtoMember(4)]
        public String AttackerName { get; set; }
        [ProtoMember(5)]
        public Boolean AttackerWon { get; set; }
        [ProtoMember(6)]
        public DateTime AttackEntityUpdatedTime { get; set; }
        /// <summary>
        /// CreditLoot, AlloyLoot, PlasticLoot, ExoLoot and CaptureLoot are separate Int32 totals.
        /// The wire numbers 7, 10, 11, 12 and 13 interleave with other fields, so their order in
        /// the class is not their order on the wire.
        /// </summary>
        [ProtoMember(7)]
        public Int32 CreditLoot { get; set; }
        [ProtoMember(8)]
        public Boolean IsFriendDuel { get; set; }
        [ProtoMember(9)]
        public Int32 AttackerXp { get; set; }
        [ProtoMember(10)]
        public Int32 AlloyLoot { get; set; }
        [ProtoMember(11)]
        public Int32 PlasticLoot { get; set; }
        [ProtoMember(12)]
        public Int32 ExoLoot { get; set; }
        [ProtoMember(13)]
        public Int32 CaptureLoot { get; set; }
        /// <summary>
        /// The percentage is stored as a whole Int32; no range is enforced here.
        /// </summary>
        [ProtoMember(14)]
        public Int32 ReplicatorPercentage { get; set; }
        [ProtoMember(15)]
        public Boolean RevengeUsed { get; set; }

        /// <summary>
        /// The six counters ending in Lost use members 16 to 21 in this order. Renumbering any of
        /// them breaks reading of records that were already serialized.
        /// </summary>
        [ProtoMember(16)]
        public Int32 FightersLost { get; set; }

        [ProtoMember(17)]
        public Int32 TanksLost { get; set; }

        [ProtoMember(18)]
        public Int32 SnipersLost { get; set; }

        [ProtoMember(19)]
        public Int32 TeslaGuysLost { get; set; }

        [ProtoMember(20)]
        public Int32 FixBotsLost { get; set; }

        [ProtoMember(21)]
        public Int32 AntiShieldsLost { get; set; }

        /// <summary>
        /// Kept as a free-form string; nothing here parses or compares it.
        /// </summary>
        [ProtoMember(22)]
        public String ReplayVersion { get; set; }

        /// <summary>
        /// Signed, so either side may be the higher-level one.
        /// </summary>
        [ProtoMember(23)]
        public Int32 LevelDifference { get; set; }
    }
}
