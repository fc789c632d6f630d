/*
 * Lists reward types with amounts, plus one float multiplier for them; ChestBaseRewardConstant has
 * the same shape.
 */
using SubServerCommon.Utilities;

namespace Common.Constants
{
    public class BaseRewardConstant : ConfigBase
    {
        public BaseRewardConstant()
        { }

        public RewardTypeConstant[] BaseRewardTypes { get; set; }
        public float Multiplier { get; set; }
    }
}
