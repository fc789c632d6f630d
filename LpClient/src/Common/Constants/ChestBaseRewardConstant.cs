/*
 * Reward types with amounts plus a float multiplier; ChestConstant keeps an array of these as its
 * base rewards.
 */
using CommonData.TypeEnums;
using SubServerCommon.Utilities;

namespace Common.Constants
{
    public class ChestBaseRewardConstant : ConfigBase
    {
        public ChestBaseRewardConstant()
        { }
        
        public RewardTypeConstant[] BaseRewardTypes { get; set; }
        public float Multiplier { get; set; }
    }
}
