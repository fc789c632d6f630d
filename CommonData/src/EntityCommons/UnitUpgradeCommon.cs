/*
 * Serializable upgrade state for one unit type: its level, start time and whether an upgrade is
 * running, following IUnitUpgradeData.
 */
using System;
using ProtoBuf;

namespace CommonData.EntityCommons
{
    [Serializable]
    [ProtoContract]
    public class UnitUpgradeCommon : IUnitUpgradeData
    {
        [ProtoMember(1)]
        public int UnitType { get; set; }

        [ProtoMember(2)]
        public int Level { get; set; }

        [ProtoMember(3)]
        public DateTime StartTime { get; set; }

        [ProtoMember(4)]
        public bool IsUpgrading { get; set; }
    }
}
