/*
 * Protobuf record of how an attack was played, as checked by daily tasks. It holds flags about
 * modifier, healer, squad and waypoint use, and counts of each unit kind used.
 */
using System;
using Common.EntityCommons;
using ProtoBuf;

namespace CommonData.EntityCommons
{
    [Serializable]
    [ProtoContract]
    public class AttackDailyTasksCommon
    {
        /// <summary>
        /// UseAllModifiers and DoNotUseModifiers are independent booleans; nothing here stops both
        /// from being true at once.
        /// </summary>
        [ProtoMember(1)]
        public bool UseAllModifiers { get; set; }
        [ProtoMember(2)]
        public bool DoNotUseModifiers { get; set; }
        [ProtoMember(3)]
        public bool DoNotUseHealers { get; set; }

        /// <summary>
        /// Per-unit usage counts use members 4 to 9 in a fixed order; the odd casing of
        /// AntiShieldsUSed is part of the property name that callers must use.
        /// </summary>
        [ProtoMember(4)]
        public int FightersUsed { get; set; }
        [ProtoMember(5)]
        public int TanksUsed { get; set; }
        [ProtoMember(6)]
        public int SnipersUsed { get; set; }
        [ProtoMember(7)]
        public int FixbotsUsed { get; set; }
        [ProtoMember(8)]
        public int TeslasUsed { get; set; }
        [ProtoMember(9)]
        public int AntiShieldsUSed { get; set; }

        [ProtoMember(10)]
        public bool UseOnlyOneSquad { get; set; }

        [ProtoMember(11)]
        public bool DoNotDoInvalidWaypoints { get; set; }
    }
}
