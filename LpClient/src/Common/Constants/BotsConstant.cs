/*
 * Root bot configuration. It holds a level window set by lower and upper limits, the list of bot
 * layouts, multipliers keyed by reward type and by difficulty, and base reward resource groups.
 */
using CommonData.TypeEnums;
using SubServerCommon.Utilities;
using Assets.UnityPackages.Common.TypeEnums;
using Assets.UnityPackages.Common.Logic;

namespace Common.Constants
{
    public class BotsConstant : ConfigBase
    {
        /// <summary>
        /// Nothing here enforces that the lower limit is at or below the upper limit.
        /// </summary>
        public int BotsUpperLevelLimit { get; set; }

        public int BotsLowerLevelLimit { get; set; }

        public BotsLayoutConstant[] BotsLayouts { get; set; }
        public BotsRewardPreferenceMultiplierConstant[] BotsRewardPreferenceMultipliers { get; set; }
        public BotsDifficultyMultiplier[] BotsDifficultyMultipliers { get; set; }
        public ResourceGroupConstant[] BaseRewards { get; set; }

    }
}
