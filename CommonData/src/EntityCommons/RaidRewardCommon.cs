/*
 * Serializable record of one raid's reward: the raid, the target alliance and target, whether the
 * raid was won and when it ended, whether the reward has been redeemed, and the chest, alliance
 * points and alliance credit it carries.
 */
using ProtoBuf;
using System;

namespace CommonData.EntityCommons
{
    [Serializable]
    [ProtoContract]
    public class RaidRewardCommon
    {
        [ProtoMember(1)]
        public Guid RaidId { get; set; }

        [ProtoMember(2)]
        public string TargetAllianceName { get; set; }

        [ProtoMember(3)]
        public int TargetAllianceLevel { get; set; }

        [ProtoMember(4)]
        public int TargetSubType { get; set; }

        [ProtoMember(5)]
        public bool Won { get; set; }

        [ProtoMember(6)]
        public DateTime RaidEndTime { get; set; }

        /// <summary>
        /// Protobuf tags jump from 6 to 10, and 7 to 9 are not assigned here; existing tags must
        /// keep their numbers so that stored or sent data still decodes.
        /// </summary>
        [ProtoMember(10)]
        public bool IsRedeemed { get; set; }

        [ProtoMember(11)]
        public Guid ChestId { get; set; }

        [ProtoMember(12)]
        public int AlliancePoints { get; set; }

        [ProtoMember(13)]
        public int AllianceCredit { get; set; }

        [ProtoMember(14)]
        public int PlanetLevel { get; set; }

        [ProtoMember(15)]
        public int TargetType { get; set; }
    }
}
