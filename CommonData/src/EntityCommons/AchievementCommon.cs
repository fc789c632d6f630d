using System;
using System.Linq;
using CommonData.TypeEnums;
using ProtoBuf;

namespace CommonData.EntityCommons
{
    /// <summary>
    /// Tracks progress toward an achievement and which of its tiers have been claimed. Tag numbers
    /// are part of the wire format.
    /// </summary>
    [ProtoContract]
    public class AchievementCommon
    {
        [ProtoMember(1)]
        public AchievementType Type { get; set; }

        [ProtoMember(2)]
        public Int32 Progress { get; set; }

        /// <summary>
        /// Each bit indicates a tier's claim status.
        /// 0 is not claimed 1 is claimed.
        /// They should always be in order starting from less significant bit 0 being tier 0 1 being tier 1
        /// Little endian. Tier 0 is the smallest bit.
        /// </summary>
        [ProtoMember(3)]
        public AchievementClaimStatus ClaimedTiers { get; set; }
    }
}
