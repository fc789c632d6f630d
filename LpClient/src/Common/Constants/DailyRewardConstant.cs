using SubServerCommon.Utilities;
using Common.Constants;
using System.Xml.Serialization;
using CommonData.TypeEnums;
using Common.Logic;
using CommonData.TypeEnums.DailyTasks;

namespace Common.Constants
{
    /// <summary>
    /// Constants
    /// </summary>
    public class DailyRewardConstant : ConfigBase
    {
        /// <summary>
        /// The tier-indexed arrays Chests and Multipliers are read by tier index, so they must be
        /// kept the same length and order.
        /// </summary>
        public DailyRewardConstant()
        {
        }

        /// <summary>
        /// Specifies amount of each reward types on each day. First index is weeks, second days, multiplier index is tiers
        /// </summary>
        public DailyRewardAmountsConstant[] RewardAmounts { get; set; }

        /// <summary>
        /// Chest type of each tier, tier limits
        /// </summary>
        public ChestType[] Chests { get; set; }

        /// <summary>
        /// Chances to win multipliers
        /// </summary>
        public RewardTypeConstant[] RewardChances { get; set; }

        /// <summary>
        /// Maximum and minimum amounts of multipliers for each tier.
        /// </summary>
        public DailyRewardMultiplierConstant[] Multipliers { get; set; }
    }
}
