/*
 * Pairs a bot layout difficulty with a float multiplier as one configuration entry; BotsConstant
 * keeps an array of these.
 */
using CommonData.TypeEnums;
using SubServerCommon.Utilities;

namespace Assets.UnityPackages.Common.Logic
{
    public class BotsDifficultyMultiplier : ConfigBase
    {
        public BotsDifficultyMultiplier()
        { }

        public BotsLayoutDifficulty Difficulty { get; set; }
        public float Multiplier { get; set; }


    }
}
