using SubServerCommon.Utilities;
using Common.Constants;
using System.Xml.Serialization;

namespace Common.Constants
{
    /// <summary>
    /// Minimum and maximum multiplier of a daily reward tier.
    /// </summary>
    public class DailyRewardMultiplierConstant : ConfigBase
    {
        /// <summary>
        /// One entry per tier in DailyRewardConstant.Multipliers; the shown code does not enforce
        /// that Min is no greater than Max.
        /// </summary>
        public DailyRewardMultiplierConstant()
        {
        }

        public float MultiplierMin { get; set; }

        public float MultiplierMax { get; set; }
    }
}
