/*
 * Pairs a reward type with a float multiplier; BotsConstant keeps an array of these next to its
 * bot layouts.
 */
using SubServerCommon.Utilities;
using CommonData.TypeEnums;

namespace Assets.UnityPackages.Common.TypeEnums
{
    public class BotsRewardPreferenceMultiplierConstant : ConfigBase
    {
        public BotsRewardPreferenceMultiplierConstant()
        { }

        public RewardType RewardType { get; set; }
        public float Multiplier { get; set; }


    }
}
