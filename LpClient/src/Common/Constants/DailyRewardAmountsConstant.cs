using SubServerCommon.Utilities;
using Common.Constants;
using System.Xml.Serialization;

namespace Common.Constants
{
    /// <summary>
    /// Reward amounts of one daily reward period.
    /// </summary>
    public class DailyRewardAmountsConstant : ConfigBase
    {
        /// <summary>
        /// Holds the reward list for one entry of DailyRewardConstant.RewardAmounts.
        /// </summary>
        public DailyRewardAmountsConstant()
        {
        }

        /// <summary>
        /// Reward amounts.
        /// </summary>
        public RewardTypeConstant[] RewardAmounts { get; set; }
    }
}
